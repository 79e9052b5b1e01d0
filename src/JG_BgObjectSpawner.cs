/*
 * Fills a column above transBasis with pooled objects carrying BgCloud, each placed a random gap
 * above the previous one's position plus height. Init resets the roots, prefills up to ten objects
 * below the spawner's height and restarts CoUpdate. CoUpdate adds one object whenever enough room
 * opens, but only while SystemState is Play. Meanwhile CoMoveBgObjectRoot slides
 * TransBgObjectRoot, the parent of every spawned object, left at SpeedH units per second.
 */
using UnityEngine;
using System.Collections;

public class JG_BgObjectSpawner : MonoBehaviour
{
	Transform trans;

	public string PoolName;
	public Transform Prefab_BgObject;
	
	public Transform transBasis;
	public Transform transScrollBgRoot;
	public Transform TransBgObjectRoot;

	float randomGap;
	public float minGap;
	public float maxGap;
	
	Transform lastObjectTrans;
	int objectCount;

	float lastObjectHeight;


	public int SpriteNum;
	public bool IsNormalRandomSprite;
	int lastSpriteIndex;
	
	public float SpriteHalfWidth;

	public float SpeedH;

	float lastUpdateTimeBgRoot;
	float deltaTimeBgRoot;

	public float PosX = -1f;
	public float ObjectDirection = 1f;
	public float RPosY = 1f;

	Vector3 vecTemp = Vector3.zero;

	public float UpdateDeltaTime = 0.05f;

	Vector3 vecBgMove = Vector3.zero;

	void Start()
	{
		// trans is set before Init because Init reads trans.position.
		trans = transform;

		vecBgMove.x = -SpeedH;
		StartCoroutine(CoMoveBgObjectRoot());
		Init();
	}

	public void Init()
	{
		transScrollBgRoot.position = Vector3.zero;
		TransBgObjectRoot.localPosition = Vector3.zero;
		objectCount = 0;
		lastObjectTrans = transBasis;
		lastObjectHeight = 0f;
		
		for(int i = 0 ; i < 10 ; i++)
		{
			if(i == 0)
			{
				// The first gap may be zero, so the first object can sit right on the basis.
				randomGap = Random.Range(0f, maxGap);
			}
			else
			{
				randomGap = Random.Range(minGap, maxGap);
			}

			// The x range keeps the sprite inside the screen: winHalfWidth 3 and SpriteHalfWidth
			// 0.5 allow -2.5 to 2.5.
			vecTemp.Set(Random.Range(-(SystemManager.winHalfWidth-SpriteHalfWidth), (SystemManager.winHalfWidth-SpriteHalfWidth)), lastObjectTrans.position.y + lastObjectHeight + randomGap, trans.position.z);
			
			if(vecTemp.y > trans.position.y)
				break;

			lastObjectTrans = PoolManager.Pools[PoolName].Spawn(Prefab_BgObject, vecTemp, Quaternion.identity);
			lastObjectTrans.parent = TransBgObjectRoot;
			
			if(IsNormalRandomSprite)
			{
				lastSpriteIndex = Random.Range(0, SpriteNum);
			}
			else
			{
				// For SpriteNum above 1, adding 1 to SpriteNum-1 keeps the new index different
				// from the last: with SpriteNum 4, a last index of 3 plus 2 gives 1.
				lastSpriteIndex = (lastSpriteIndex + Random.Range(1, SpriteNum)) % SpriteNum;
			}
			lastObjectTrans.GetComponent<BgCloud>().SetSpriteIndex(lastSpriteIndex);
			lastObjectHeight = lastObjectTrans.GetComponent<tk2dSprite>().GetBounds().size.y;
			
			randomGap = Random.Range(minGap, maxGap);
		}

		StopCoroutine("CoUpdate");
		StartCoroutine("CoUpdate");
	}

	IEnumerator CoUpdate()
	{
		while(true)
		{
			// 게임이 시작하기 이전에는 제어 없음
			if(SystemManager.st.systemState != SystemState.Play)
			{
				yield return null;
				continue;
			}

			yield return new WaitForSeconds(UpdateDeltaTime);

			// 새롭게 스폰 해야할 이유가 있음 - 랜덤값 + 이전 메쉬의 높이
			if(trans.position.y - (lastObjectTrans.position.y + lastObjectHeight) >= randomGap)
			{
				// Reached when the room between the last object's position plus height and the
				// spawner is at least the gap: a spawner at 10 and a last object at 6 with height
				// 1 leave 3, so with a gap of 2 the new object goes at 9.
				vecTemp.Set(Random.Range(-SystemManager.winHalfWidth, SystemManager.winHalfWidth), lastObjectTrans.position.y + lastObjectHeight + randomGap, trans.position.z);
				
				lastObjectTrans = PoolManager.Pools[PoolName].Spawn(Prefab_BgObject, vecTemp, Quaternion.identity);
				lastObjectTrans.parent = TransBgObjectRoot;
				
				if(IsNormalRandomSprite)
				{
					lastSpriteIndex = Random.Range(0, SpriteNum);
				}
				else
				{
					lastSpriteIndex = (lastSpriteIndex + Random.Range(1, SpriteNum)) % SpriteNum;
				}
				lastObjectTrans.GetComponent<BgCloud>().SetSpriteIndex(lastSpriteIndex);
				lastObjectHeight = lastObjectTrans.GetComponent<tk2dSprite>().GetBounds().size.y;
				
				randomGap = Random.Range(minGap, maxGap);
			}
		}
	}

	IEnumerator CoMoveBgObjectRoot()
	{
		while(true)
		{
			lastUpdateTimeBgRoot = Time.time;
			
			yield return new WaitForSeconds(0.04f);

			// Uses the measured elapsed time, so SpeedH 0.5 over 0.04 seconds moves the root 0.02
			// left.
			deltaTimeBgRoot = Time.time - lastUpdateTimeBgRoot;
			
			TransBgObjectRoot.Translate(deltaTimeBgRoot * vecBgMove, Space.World);
		}
	}
}
