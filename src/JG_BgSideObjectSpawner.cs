/*
 * Spawns JG_BGSideObject instances up a column, each a random gap above the previous one. Each
 * sits at the spawner's x mirrored to either side, is parented to transScrollBgRoot and is flipped
 * by localScale to face its side. Init prefills up to ten objects below the spawner's height.
 * Update then adds one object when enough room opens above the last, checking at most every 0.066
 * seconds.
 */
using UnityEngine;

public class JG_BgSideObjectSpawner : MonoBehaviour
{
	Transform trans;

	public string PoolName;
	public Transform Prefab_BgObject;
	
	public Transform transBasis;
	public Transform transScrollBgRoot;
	
	float randomGap;
	public float minGap;
	public float maxGap;
	
	Transform lastObjectTrans;
	int objectCount;

	float lastObjectHeight;

	public int SpriteNum;
	public bool IsNormalRandomSprite;
	int lastSpriteIndex;
	
	float lastUpdateTime;
	
	float probDir;
	/// <summary>
	/// Counts side choices made in a row without switching; like ObjectDirection, it carries over
	/// across Init calls.
	/// </summary>
	int countSameDirection;

	public float PosX = -1f;
	public float ObjectDirection = 1f;
	public float RPosY = 1f;

	Vector3 vecTemp = Vector3.zero;

	float updateDeltaTime = 0.066f;

	void Start()
	{
		trans = transform;

		lastUpdateTime = Time.time;

		Init();
	}

	public void Init()
	{
		transScrollBgRoot.position = Vector3.zero;
		objectCount = 0;
		lastObjectTrans = transBasis;
		lastObjectHeight = 0f;
		
		for(int i = 0 ; i < 10 ; i++)
		{
			// The chance to switch sides grows by 0.1 per repeat: 0.5 at first, 0.8 after three
			// placements on the same side, and 1.0 after five.
			probDir = 0.5f + countSameDirection * 0.1f;
			if(Random.value < probDir)
			{
				ObjectDirection *= -1f;
				countSameDirection = 0;
			}
			else
			{
				countSameDirection ++;
			}
			
			if(i == 0)
			{
				randomGap = Random.Range(0f, maxGap);
			}
			else
			{
				randomGap = Random.Range(minGap, maxGap);
			}

			// Example: a spawner at x -1 with ObjectDirection -1 places the object at x 1.
			vecTemp.Set(trans.position.x * ObjectDirection, lastObjectTrans.position.y + lastObjectHeight + randomGap, trans.position.z);
			
			if(vecTemp.y > trans.position.y)
				break;
			
			lastObjectTrans = PoolManager.Pools[PoolName].Spawn(Prefab_BgObject, vecTemp, Quaternion.identity);
			lastObjectTrans.parent = transScrollBgRoot;
			
			// An x scale of -1 mirrors the sprite for the opposite side.
			vecTemp.Set(ObjectDirection, 1f, 1f);
			lastObjectTrans.localScale = vecTemp;
			
			lastObjectTrans.GetComponent<JG_BGSideObject>().SetVariables(RPosY);

			if(IsNormalRandomSprite)
			{
				lastSpriteIndex = Random.Range(0, SpriteNum);
			}
			else
			{
				lastSpriteIndex = (lastSpriteIndex + Random.Range(1, SpriteNum)) % SpriteNum;
			}
			lastObjectTrans.GetComponent<JG_BGSideObject>().SetSpriteIndex(lastSpriteIndex);
			lastObjectHeight = lastObjectTrans.GetComponent<tk2dSprite>().GetBounds().size.y;
			
			randomGap = Random.Range(minGap, maxGap);
		}
	}

	void Update()
	{
		if(Time.time - lastUpdateTime < updateDeltaTime)
			return;

		lastUpdateTime = Time.time;

		// 새롭게 스폰 해야할 이유가 있음 - 랜덤값 + 이전 메쉬의 높이
		if(trans.position.y - (lastObjectTrans.position.y + lastObjectHeight) >= randomGap)
		{
			// Same steps as Init's loop but with no height cut-off, because the room check just
			// before guarantees the new y is at most the spawner's height.
			probDir = 0.5f + countSameDirection * 0.1f;
			if(Random.value < probDir)
			{
				ObjectDirection *= -1f;
				countSameDirection = 0;
			}
			else
			{
				countSameDirection ++;
			}

			vecTemp.Set(trans.position.x * ObjectDirection, lastObjectTrans.position.y + lastObjectHeight + randomGap, trans.position.z);
			
			lastObjectTrans = PoolManager.Pools[PoolName].Spawn(Prefab_BgObject, vecTemp, Quaternion.identity);
			lastObjectTrans.parent = transScrollBgRoot;
			
			vecTemp.Set(ObjectDirection, 1f, 1f);
			lastObjectTrans.localScale = vecTemp;
			
			lastObjectTrans.GetComponent<JG_BGSideObject>().SetVariables(RPosY);
			
			if(IsNormalRandomSprite)
			{
				lastSpriteIndex = Random.Range(0, SpriteNum);
			}
			else
			{
				lastSpriteIndex = (lastSpriteIndex + Random.Range(1, SpriteNum)) % SpriteNum;
			}
			lastObjectTrans.GetComponent<JG_BGSideObject>().SetSpriteIndex(lastSpriteIndex);
			lastObjectHeight = lastObjectTrans.GetComponent<tk2dSprite>().GetBounds().size.y;
			
			randomGap = Random.Range(minGap, maxGap);
		}
	}
}
