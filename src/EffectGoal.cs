/*
 * Drives a pooled particle that jumps on a random arc, then drifts slowly downward while spinning.
 * Init draws all random parameters and runs both in Awake and on despawn, so each reuse starts
 * fresh. Update plays the arc in state 0, switches to a slow fall in state 1, and despawns the
 * object once it is a screen height below the camera.
 */
using UnityEngine;

public class EffectGoal : MonoBehaviour {
	#region Private
	Transform trans;

	public tk2dSpriteAnimator anim;
	

	[HideInInspector]
	public float jumpHeight;
	private float jumpUpTime = 0.7f;
	[HideInInspector]
	public float jumpVel;
	private float jumpAccY;
	

	public float MoveDirection = 1.0f;
	
	private float timer;


	private Vector3 vecMove = Vector3.zero;

	private int stateIndex;

	private float rotateSpeed;

	#endregion
	
	void Awake () {
		trans = transform;

		anim = GetComponent<tk2dSpriteAnimator>();
		
		anim.Play("EffectGoal" + Random.Range(0, 6));
		
		Init();
	}
	void Init()
	{
		stateIndex = 0;
		
		jumpHeight = Random.Range(0.5f, 3.0f);
		jumpUpTime = Random.Range(0.4f, 0.6f);
		// jumpAccY and jumpVel are chosen so the peak is reached after jumpUpTime at height
		// jumpHeight: with height 2 and time 0.5, acceleration is -16 and velocity is 4.
		jumpAccY = -jumpHeight * 2.0f / (jumpUpTime * jumpUpTime);
		jumpVel = Mathf.Sqrt(2.0f * Mathf.Abs(jumpAccY) * jumpHeight);
		
		vecMove.y = jumpVel;
		// MoveDirection sets the sign of the sideways speed, and SetDir multiplies it again.
		vecMove.x = Random.Range(0.3f, 3.5f) * MoveDirection;
		
		timer = 0.0f;
		
		rotateSpeed = Random.Range(180.0f, 360.0f);
		rotateSpeed *= Random.value <0.5f ? 1.0f : -1.0f;
		
		anim.PlayFrom(Random.Range(0.0f, 0.58f));
	}
	public void OnDespawned()
	{
		Init();
	}
	public void SetDir(float _dir)
	{
		vecMove.x *= _dir;
	}
	void Update () 
	{
		if( trans.position.y < SystemManager.st.transMainCam.position.y - SystemManager.winHeight )
		{
			PoolManager.Pools["Pool"].Despawn(trans);
			return;
		}
		if( stateIndex == 0 )
		{
			vecMove.y += Time.deltaTime * jumpAccY;
			trans.Translate(Time.deltaTime * vecMove, Space.World);
			
			// Once the fall passes 1 unit per second, gravity stops and the particle keeps a
			// fixed, slower descent with a tenth of its sideways speed.
			if( vecMove.y < -1.0f )
			{
				stateIndex = 1;
				
				vecMove.x *= 0.1f;
				vecMove.y = -Random.Range(1.5f, 2.0f);
			}
		}
		else if( stateIndex == 1 )
		{
			trans.Translate(Time.deltaTime * vecMove, Space.World);
		}
		
		trans.Rotate(Vector3.forward, Time.deltaTime * rotateSpeed, Space.World);
	}
}
