/*
 * Pooled background object that returns itself to PoolName once its world y drops below a limit
 * derived from the screen height. The check runs in Update but at most once every updateTime
 * seconds, measured with Time.time, and OnSpawned restarts that clock.
 */
using UnityEngine;

public class JG_BGObject : MonoBehaviour
{
	Transform trans;
	tk2dSprite sprite;

	// Spawnning Constants
	public string PoolName;
	public float OffsetY =0.4f;
	public string SpriteNamePrefix = string.Empty;
	public int MaxIndex;
	/// <summary>
	/// Static, so one value is shared by every instance.
	/// </summary>
	public static int lastIndex;

	// Relative Move
	float startPosY;
	float startCamPosY;
	public float RelativePosY;
	public float RelativeSpeed = 1f;
	
	Vector3 vecTemp = Vector3.zero;

	float lastUpdateTime;
	public float updateTime = 0.016f;
	
	float realDeltaTime;


	void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
	}

	void Start()
	{
		// Example: winHalfHeight 5 and OffsetY 0.4 give a limit of -15.4.
		OffsetY = -SystemManager.winHalfHeight * 3f - OffsetY;
	}

	void OnSpawned()
	{
		lastUpdateTime = Time.time;
	}

	void Update()
	{
		if(Time.time - lastUpdateTime < updateTime)
			return;

		realDeltaTime = Time.time - lastUpdateTime;
		lastUpdateTime = Time.time;

		if(trans.position.y < OffsetY)
		{
			PoolManager.Pools[PoolName].Despawn(trans);
			return;
		}
	}

	public void SetVariables(float rPosY)
	{
		RelativePosY = rPosY;
		
		// Relative Move
		startPosY = trans.localPosition.y;
		startCamPosY = Camera.main.transform.position.y;
	}

	public void SetRPosY(float rPosY)
	{
		RelativePosY = rPosY;
	}

	public void SetSpriteIndex(int idx)
	{
		sprite.spriteId = sprite.GetSpriteIdByName(SpriteNamePrefix + idx);
	}
}
