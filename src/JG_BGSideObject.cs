/*
 * Side object placed by JG_BgSideObjectSpawner, which calls SetVariables and SetSpriteIndex on it.
 * It returns itself to its pool when its world y falls below minus three half screen heights minus
 * OffsetY, checking at most once per updateTime seconds.
 */
using UnityEngine;

public class JG_BGSideObject : MonoBehaviour
{
	Transform trans;
	tk2dSprite sprite;
	
	public string PoolName;
	public float OffsetY =0.4f;
	public string SpriteNamePrefix = string.Empty;
	public int MaxIndex;
	public static int lastIndex;

	// Relative Move
	float startPosY;
	float startCamPosY;
	public float RelativePosY;
	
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
		// Records the local y and the main camera's y at the moment of the call, alongside the
		// RelativePosY passed in by the spawner.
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
