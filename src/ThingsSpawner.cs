/*
 * During play, spawns one star from the pool each time a timer passes 0.07 seconds. The star is
 * placed at this object's height and a random x that keeps a half-width margin from each edge. It
 * gets Star.SetUp(0, a random negative value, a random value from 0.7 to 1).
 */
using UnityEngine;
public class ThingsSpawner : MonoBehaviour {
	
	
	const float STAR_HALF_WIDTH = .08f;
	const float SPEEDV_UNIT = .5f;
	
	
	public static ThingsSpawner st;
	Transform trans;

	public string PoolName;
	public Transform Prefab_Star;
	public Transform Prefab_Enemy;
	
	float lastThingPosY;
	float timerSpawnStar;
	

	Transform transTemp;
	
	Vector3 vecTemp = Vector3.zero;
	
	float tempSpriteHalfWidth;
	float tempFloat;
	
	int objectNum;
	
	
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
		lastThingPosY = 3.28125f;
		timerSpawnStar = 0;
	}
	#endregion
	
	
	#region ** 반복 update
	void Update () {
		if (SystemManager.st.systemState != SystemState.Play) {
			return;
		}
		timerSpawnStar += Time.deltaTime;
		if (timerSpawnStar > 0.07f) {
			// The timer is set to zero rather than reduced, so leftover time is dropped. At 60 fps
			// four frames sum to about 0.067, so a star comes about every fifth frame.
			timerSpawnStar = 0;
			objectNum = 1;
			
			vecTemp = trans.position;
			vecTemp.x = Random.Range(-(SystemManager.winHalfWidth - STAR_HALF_WIDTH), SystemManager.winHalfWidth - STAR_HALF_WIDTH*(objectNum*2-1));
			vecTemp.z = .01f;
			
			// The integer Random.Range(0,5) gives 0 to 4, so the value is -2, -2.5, -3, -3.5 or
			// -4.
			tempFloat = -2f-(SPEEDV_UNIT*Random.Range(0,5));
			
			for (int i=0; i<objectNum; i++) {
				transTemp = PoolManager.Pools[PoolName].Spawn(Prefab_Star, vecTemp+(Vector3.right*i*STAR_HALF_WIDTH*2), Quaternion.identity);
				transTemp.GetComponent<Star>().SetUp(0, tempFloat, Random.Range(.7f, 1f));
			}
			
		}
	}
	#endregion

}
