/*
 * Drives a pooled star that bursts outward with gravity and spin, then despawns after one second.
 * Init runs in Awake and on despawn, so every reuse gets a new direction, spin and size.
 */
using UnityEngine;

public class EffectSpreadStar : MonoBehaviour {
	Transform trans;

	tk2dSprite sprite;

	Vector3 vecMove = Vector3.zero;
	Vector3 vecTemp = Vector3.zero;

	float accY = -7.8f;

	float rotateSpeed;
	float scale;

	float timer;


	void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
		
		sprite.SetSprite("Star1_" + Random.Range(0, 4) + "_1");
		
		Init();
	}
	void Init()
	{
		// The launch is a random direction at 0.6 to 1.5 units per second, plus an upward bias of
		// 1.3.
		vecMove = Random.insideUnitCircle.normalized * Random.Range(0.6f, 1.5f);
		vecMove.y += 1.3f;

		rotateSpeed = Random.Range(360.0f, 1080.0f);
		rotateSpeed *= Random.value <0.5f ? 1.0f : -1.0f;
		
		scale = Random.Range(0.25f, 0.75f);
		// z scale stays at 1 so only the 2D size changes.
		vecTemp.Set(scale, scale, 1.0f);
		sprite.scale = vecTemp;
		
		timer = 1.0f;
	}
	public void OnDespawned()
	{
		Init();
	}
	void Update()
	{
		timer -= Time.deltaTime;
		if( timer < 0.0f )
		{
			PoolManager.Pools["Pool"].Despawn(trans);
		}
		
		vecMove.y += Time.deltaTime * accY;
		trans.Translate(Time.deltaTime * vecMove, Space.World);
		
		trans.Rotate(Vector3.forward, Time.deltaTime * rotateSpeed, Space.World);
	}
}
