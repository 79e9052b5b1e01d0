/*
 * Runs a pooled collectible star that falls at the speed given to SetUp until the player catches
 * it, then flies it to the boost gauge. CollideWithPlayer disables the collider and calls
 * SetMoveToGauge, which parents the star to the camera and aims it at the gauge at its old speed.
 * Once the star passes the gauge, Update charges the player's boost. Despawning is deferred:
 * DespawnThis only sets a flag, and the next Update returns the star to the "Pool" pool.
 */
using UnityEngine;
using PathologicalGames;

public enum StarColorType { Yellow = 0 }

public class FallingStar : MonoBehaviour
{
	private Transform trans = null;
	private tk2dSpriteAnimator anim = null;
	private Collider col = null;
	
	private Vector3 vecMove = Vector3.zero;
	private Vector3 vecTemp = Vector3.zero;
	
	private bool bEaten = false;
	private int colorIndex = 0;
	private float spriteHalfHeight = 0;
	private float timerDespawn = 0;
	private bool bWaitDespawn = false;
	
	private int stateIndexMTG = 0;

	void Awake()
	{
		trans = transform;
		anim = GetComponent<tk2dSpriteAnimator>();
		col = collider;
	}
	
	public void OnSpawned()
	{
		bWaitDespawn = false;
		anim.Play();
	}
	public void OnDespawned()
	{
		trans.parent = null;
		anim.Stop();
	}
	
	private void DespawnThis()
	{
		bWaitDespawn = true;
		timerDespawn = 0;
	}
	
	public void SetUp(float _speedV)
	{
		bWaitDespawn = false;
		bEaten = false;
		col.enabled = true;
		renderer.enabled = true;
		vecMove.Set(0, _speedV, 0);
		spriteHalfHeight = anim.Sprite.GetBounds().extents.y;
	}
	
	public int CollideWithPlayer()
	{
		if (bEaten)
		{
			// A repeat call returns -1 so the caller can tell the star was already taken.
			return -1;
		}
		
		bEaten = true;
		col.enabled = false;
		
		SetMoveToGauge();
		
		return (int)StarColorType.Yellow;
	}
	
	public void SetMoveToGauge()
	{
		stateIndexMTG = 1;
		trans.parent = SystemManager.st.transMainCam;
		vecMove = (GaugeBoost.st.transform.position - trans.position).normalized * vecMove.magnitude;
	}

	void Update()
	{
		if (bWaitDespawn)
		{
			PoolManager.Pools["Pool"].Despawn(trans);
			return;
		}
		
		if (stateIndexMTG == 1)
		{
			trans.Translate(Time.deltaTime * vecMove, Space.World);
			vecTemp = GaugeBoost.st.transform.position - trans.position;
			// An angle over 90 degrees between the movement and the direction to the gauge means
			// the star has moved past it.
			if (Vector3.Angle(vecMove, vecTemp) > 90)
			{
				stateIndexMTG = 0;
				JumpPlayer.st.ChargeBoost();
				
				DespawnThis();
			}
		}
		else
		{
			trans.Translate(Time.deltaTime * vecMove, Space.World);
			
			if (trans.position.y < SystemManager.st.curDeadPosY + spriteHalfHeight)
			{
				DespawnThis();
			}
		}
	}
}
