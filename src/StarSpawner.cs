/*
 * Generates the stars and obstacles the player meets while the screen scrolls. Update lays rows of
 * three stars one randomGap above the last spawned object. Both the spacing and the chance that a
 * row moves sideways grow with play time. CoUpdateSpawnEnemy separately drops one obstacle at
 * random intervals: a cloud while it is raining, an enemy otherwise. SetAbusingPlay stops that
 * coroutine and switches Update to stacking enemies. Init resets this state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class StarSpawner : MonoBehaviour {


	const float STAR_HALF_WIDTH = .08f;
	const float UFO_HALF_WIDTH = .3f;
	
	
	float enemySpawnHeight = 6.25f;
	float minEnemySpawnTime = 10f;
	float maxEnemySpawnTime = 15f;
	
	public void SetEnemySpawnTimeMinMax(float _min, float _max){
		minEnemySpawnTime = _min;
		maxEnemySpawnTime = _max;
	}
	
	/// <summary>
	/// Overwritten from play time in Update before each use.
	/// </summary>
	float probMoving = 0.3f;
	float prob2Star;
	
	
	float starHalfHeightGap = .1f;
	public static StarSpawner st;
	Transform trans;
	
	public string PoolName;
	public Transform[] Prefab_Star;
	public Transform Prefab_Enemy;
	public Transform[] Prefabs_Enemy;
	public Transform Prefab_EnemyCloud;
	public Transform ScrollObject;
	
	Transform transLastObject;
	Transform transLastEnemy;
	
	Vector3 vecTemp = Vector3.zero;
	
	int spawnObjectNum;
	
	float randomGap;
	float leftSpawnPosX;
	float leftObjectPosX;
	float nextEnemySpawnHeight;
	float curSpawnHeight;
	
	float timerEnemySpawn;
	
	float nextEnemySpawnTime;
	
	
	
	#region ** 초기화&종료
	// Use this for initialization
	void Awake () {
		st = this;
		trans = transform;
	}
	
	
	void Start () {
		Init();
	}
	
	
	/// <summary>
	/// With no last object and randomGap at 0, the next Update places the first row at this
	/// spawner's own height.
	/// </summary>
	public void Init () {
		transLastObject = null;
		
		randomGap = 0f;
		curSpawnHeight = 0;
		
		nextEnemySpawnHeight = 0f;
		transLastEnemy = null;
		
		timerEnemySpawn = 0;
		nextEnemySpawnTime = Random.Range(minEnemySpawnTime, maxEnemySpawnTime);
		
		isAbusingPlay = false;
		
		StopCoroutine("CoUpdateSpawnEnemy");
		StartCoroutine("CoUpdateSpawnEnemy");
		
	}
	
	// X자 플레이 시에는 HP를 강제로 채우기 때문에 플레이 시간을 최대한 늘리기 위해 장애물을 도배시킨다.
	bool isAbusingPlay;
	public void SetAbusingPlay () {
		isAbusingPlay = true;
		StopCoroutine("CoUpdateSpawnEnemy");
	}
	#endregion
	
	
	#region ** starSpawn 관련 함수
		IEnumerator CoUpdateSpawnEnemy () {
			while (true) {
				if (SystemManager.st.systemState != SystemState.Play) {
					yield return null;
					continue;
				}
					
				yield return new WaitForSeconds(nextEnemySpawnTime);
				// Checked again because play may have stopped during the wait; in that case
				// nothing spawns and the same interval is waited again.
				if (SystemManager.st.systemState != SystemState.Play) continue;
				// 하늘에서 내려오는 장애물의 방향 정하기 위해 부는 바람!
				SystemManager.st.SetValanceMinMax();
				
				nextEnemySpawnTime = Random.Range(minEnemySpawnTime, maxEnemySpawnTime);
				if (transLastEnemy == null){
					transLastEnemy = trans;
				}
				vecTemp.Set(Random.Range(-(SystemManager.winHalfWidth - UFO_HALF_WIDTH), (SystemManager.winHalfWidth - UFO_HALF_WIDTH)), trans.position.y + enemySpawnHeight, 0.005f);
				
				if (RainManager.st.isRaining){
					transLastEnemy = PoolManager.Pools[PoolName].Spawn(Prefab_EnemyCloud, vecTemp, Quaternion.identity);
					transLastEnemy.parent = ScrollObject;
					transLastEnemy.GetComponent<EnemyCloud>().SetMoving(Random.Range(.2f, 0.7f));
				} else {
					transLastEnemy = PoolManager.Pools[PoolName].Spawn(Prefab_Enemy, vecTemp, Quaternion.identity);
					transLastEnemy.parent = ScrollObject;
					transLastEnemy.GetComponent<EnemyNew>().SetMoving(Random.Range(.2f, 0.7f));
				}
			}
		}
	
	
	bool bMove;
	float randDir;
	float randSpeed;
	float rand;
	int randIndex;
	#endregion
	

	#region ** 반복 update
	void Update () {
		if (SystemManager.st.systemState != SystemState.Play) {
			return;
		}
		
		if (isAbusingPlay) {
			// Enemies are stacked three half gaps apart, for example 0.33 units when
			// starHalfHeightGap is 0.11.
			if (trans.position.y - transLastObject.position.y >= starHalfHeightGap*3){
				vecTemp.Set(Random.Range(-(SystemManager.winHalfWidth - UFO_HALF_WIDTH), (SystemManager.winHalfWidth - UFO_HALF_WIDTH)), transLastObject.position.y + starHalfHeightGap*3, 0.005f);
				transLastObject = PoolManager.Pools[PoolName].Spawn(Prefab_Enemy, vecTemp, Quaternion.identity);
				transLastObject.parent = ScrollObject;
				transLastObject.GetComponent<EnemyNew>().SetMoving(Random.Range(.2f, 0.7f));
				transLastObject.GetComponent<EnemyNew>().SetBat();
			}
			return;
		}
		
		if (transLastObject == null || trans.position.y - transLastObject.position.y >= randomGap) {
			
			if (transLastObject == null){
				transLastObject = trans;
			}
			
			spawnObjectNum = 3;
			
			// With 3 stars the upper bound is winHalfWidth - 0.08*5 = winHalfWidth - 0.4. The
			// third star's centre sits 0.32 to the right of the first, so its edge stays at or
			// inside the screen edge.
			leftObjectPosX = Random.Range(-(SystemManager.winHalfWidth - STAR_HALF_WIDTH), SystemManager.winHalfWidth - STAR_HALF_WIDTH*(spawnObjectNum*2-1));
			vecTemp.Set(leftObjectPosX, transLastObject.position.y + randomGap, trans.position.z);
			
			if (SystemManager.st.timerPlay < 30) {
				probMoving = 0f;
			}else if (SystemManager.st.timerPlay < 60) {
				probMoving = 0.1f;
			}else if (SystemManager.st.timerPlay < 90) {
				probMoving = 0.2f;
			}else if (SystemManager.st.timerPlay < 120) {
				probMoving = 0.3f;
			}else {
				probMoving = 0.4f;
			}
			
			if (Random.value < probMoving){
				bMove = true;
				} else {
				bMove = false;
			}
			
			randDir = Random.value < 0.5f ? 1 : -1;
			randSpeed = Random.Range(.2f, 0.7f);
			
			for (int i=0; i<spawnObjectNum; i++) {
				rand = Random.value;
				randIndex = 0;
				// Each star on its own has a 15% chance of using prefab index 1.
				if (rand < .15f){
					randIndex = 1;
				}
				transLastObject = PoolManager.Pools[PoolName].Spawn(Prefab_Star[randIndex], vecTemp + Vector3.right*i*STAR_HALF_WIDTH*2, Quaternion.identity);
				transLastObject.parent = ScrollObject;
				transLastObject.GetComponent<StarNew0>().SetUp(randIndex, 0, 1, i);
				
				if (bMove) {
					// Bounds are shifted by index so the limits of all three stars line up with
					// the row's outer star meeting an edge. For example, the middle star (i = 1)
					// gets -winHalfWidth + 0.24 and winHalfWidth - 0.24.
					transLastObject.GetComponent<StarNew0>().SetMoving(-SystemManager.winHalfWidth + STAR_HALF_WIDTH*(i*2+1), SystemManager.winHalfWidth - STAR_HALF_WIDTH*((spawnObjectNum-i)*2-1), randDir, randSpeed);
				}
			}
			
			if (SystemManager.st.timerPlay < 60){
				starHalfHeightGap = 0.11f;
			}else if (SystemManager.st.timerPlay < 120){
				starHalfHeightGap = 0.13f;
			}else if (SystemManager.st.timerPlay < 180){
				starHalfHeightGap = 0.15f;
			}else {
				starHalfHeightGap = 0.15f;
			}
			if (SystemManager.st.timerPlay < 30){
				// The integer Random.Range leaves out its upper end. Before 30 seconds, with
				// starHalfHeightGap at 0.11, the gap is 0.22 or 0.44. Later it is 1 to 3
				// multiples, for example 0.26, 0.52 or 0.78 at 0.13.
				randomGap = Random.Range(1, 3)*starHalfHeightGap*2;
			} else {
				randomGap = Random.Range(1, 4)*starHalfHeightGap*2;
			}
		}

	}
	#endregion

}
