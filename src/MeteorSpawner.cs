/*
 * Drops meteors at random intervals during play. CoUpdate waits for a time drawn between
 * minEnemySpawnTime and maxEnemySpawnTime, asks SystemManager to set its wind range, and draws the
 * next interval. Unless boost mode is on, it then spawns one of two prefabs at this object's
 * position, parents it to the main camera and calls Meteor.SetUp with random values. A new range
 * from SetEnemySpawnTimeMinMax only applies to intervals drawn after the call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MeteorSpawner : MonoBehaviour {
	
	
	const float METEOR_HALF_WIDTH = .1f;
	const float SPEEDV_UNIT = .2f;
	
	
	public static MeteorSpawner st;
	Transform trans;

	public string PoolName;
	public Transform[] Prefabs_ChasingEnemy;
	
	public Transform transScrollObject;
	
	float timer = 0;
	
	Transform transTemp;
	
	Vector3 vecTemp = Vector3.zero;
	
	float tempSpriteHalfWidth;
	float tempFloat;
	
	float minEnemySpawnTime = 15f;
	float maxEnemySpawnTime = 25f;
	
	float nextSpawnTime;
	
	public void SetEnemySpawnTimeMinMax(float _min, float _max){
		minEnemySpawnTime = _min;
		maxEnemySpawnTime = _max;
	}
	
	#region ** 초기화&종료
	// Use this for initialization
	void Awake () {
		st = this;
		trans = transform;
	}
	
	
	void Start () {
		Init();
	}
	
	
	public void Init () {
		timer = 0;
		nextSpawnTime = Random.Range(minEnemySpawnTime, maxEnemySpawnTime);
		StopCoroutine("CoUpdate");
		StartCoroutine("CoUpdate");
	}
	#endregion
	
	
	#region ** 반복 update
		IEnumerator CoUpdate () {
			while (true) {
				if (SystemManager.st.systemState != SystemState.Play) {
					yield return null;
					continue;
				}
				
				yield return new WaitForSeconds(nextSpawnTime);
				// 떨어지는 메테오의 방향 정하기 위해 부는 바람!
				SystemManager.st.SetValanceMinMax();
				
				nextSpawnTime = Random.Range(minEnemySpawnTime, maxEnemySpawnTime);
				// A skipped spawn still uses up its interval, so after a boost the next meteor
				// comes one full random wait later.
				if (JumpPlayer.st.isBoostMode){
					continue;
				}
				// Day states 0 and 11 use the first prefab, and every other state uses the second.
				if ( DayManager.st.stateDay == 0 || DayManager.st.stateDay == 11) {
					transTemp = PoolManager.Pools[PoolName].Spawn(Prefabs_ChasingEnemy[0], trans.position, Quaternion.identity);
				} else {
					transTemp = PoolManager.Pools[PoolName].Spawn(Prefabs_ChasingEnemy[1], trans.position, Quaternion.identity);
				}
				transTemp.parent = SystemManager.st.transMainCam;
				transTemp.GetComponent<Meteor>().SetUp(Random.Range(1.3f, 1.5f), Random.Range(SPEEDV_UNIT, .4f), Random.Range(2f, 3f));
				transTemp = null;
			}
		}
	#endregion

}
