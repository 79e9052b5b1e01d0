/*
 * Moves a pooled decorative particle whose sprite depends on the season at spawn time. It drifts
 * down while its horizontal velocity sways between -0.625 and 0.625. It spins only in season 2 and
 * despawns below y = -5.
 */
using UnityEngine;
using PathologicalGames;

public class Floating : MonoBehaviour
{
	private Transform trans = null;
	private tk2dSprite sprite = null;
	
	private float maxVelX = 0.625f;
	private float accX = 0.625f;
	
	private Vector3 vecTemp = Vector3.zero;
	private Vector3 vecMove = Vector3.zero;
	
	private float scale = 0;
	private float velDir = 0;
	private int seasonIndex = 0;
	private float rotateSpeed = 0;
	
	void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
	}
	
	public void OnSpawned()
	{
		// accX keeps its value between spawns, so each spawn randomly keeps or flips the previous
		// sway direction.
		accX *= Random.value < 0.5f ? 1 : -1;
		
		vecMove = Vector3.zero;
		vecMove.x = Random.Range(-1f, 1f) * maxVelX;
		vecMove.y = -Random.Range(0.3f, 0.9f);
		
		seasonIndex = DayManager.st.stateSeason;
		// Season 0 uses one sprite, scaled 0.7 to 1.2, and falls 20% slower. Season 2 picks one of
		// three sprites. Season 3 is scaled but never rotated. Any other season keeps the previous
		// sprite.
		if (seasonIndex == 0)
		{
			sprite.SetSprite("Floating0_0");
			sprite.scale = Vector3.one;
			scale = Random.Range(0.7f, 1.2f);
			vecTemp.Set(scale, scale, 1);
			sprite.scale = vecTemp;
			rotateSpeed = Random.Range(300f, 700f);
			rotateSpeed *= Random.value < 0.5f ? 1 : -1;
			vecMove.y *= 0.8f;
		}
		else if (seasonIndex == 2)
		{
			sprite.SetSprite("Floating2_" + Random.Range(0, 3));
			sprite.scale = Vector3.one;
			rotateSpeed = Random.Range(300f, 700f);
			rotateSpeed *= Random.value < 0.5f ? 1 : -1;
		}
		else if (seasonIndex == 3)
		{
			sprite.SetSprite("Floating3_0");
			scale = Random.Range(0.7f, 1.2f);
			vecTemp.Set(scale, scale, 1);
			sprite.scale = vecTemp;
		}
	}

	void Update()
	{
		if (trans.position.y < -5)
		{
			PoolManager.Pools["Pool"].Despawn(trans);
			return;
		}
		
		vecMove.x += Time.deltaTime * accX;
		// The acceleration reverses once the speed passes the limit in its current direction,
		// which produces the side-to-side sway.
		if ((vecMove.x > maxVelX && accX > 0) || (vecMove.x < -maxVelX && accX < 0))
		{
			accX *= -1;
		}
		
		trans.Translate(Time.deltaTime * vecMove, Space.World);
		
		if (seasonIndex == 2)
		{
			trans.Rotate(Vector3.forward, Time.deltaTime * rotateSpeed, Space.World);
		}
	}
}
