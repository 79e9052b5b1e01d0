/*
 * During play, adds each frame's time to a timer. Once the timer passes 0.2 seconds, it resets the
 * timer and spawns one star from the pool at this object's height and a random x. Each star gets
 * Star.SetUp with a random negative second argument.
 */
using UnityEngine;
public class MiddleStarSpawner : MonoBehaviour {
	
	
	const float STAR_HALF_WIDTH = .08f;
	const float SPEEDV_UNIT = .2f;
	
	
	public static MiddleStarSpawner st;
	Transform trans;

	public string PoolName;
	public Transform Prefab_Star;
	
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
		if (timerSpawnStar > SPEEDV_UNIT) {
			timerSpawnStar = 0;
			objectNum = 1;
			
			vecTemp = trans.position;
			// With objectNum 1 the upper bound is winHalfWidth - STAR_HALF_WIDTH, so both screen
			// edges keep a margin of one half width.
			vecTemp.x = Random.Range(-(SystemManager.winHalfWidth - STAR_HALF_WIDTH), SystemManager.winHalfWidth - STAR_HALF_WIDTH*(objectNum*2-1));
			vecTemp.z = .01f;
			
			// The integer Random.Range(0,9) gives 0 to 8, so the value runs from -0.5 down to -2.1
			// in steps of 0.2.
			tempFloat = -.5f-(SPEEDV_UNIT*Random.Range(0,9));
			
			for (int i=0; i<objectNum; i++) {
				transTemp = PoolManager.Pools[PoolName].Spawn(Prefab_Star, vecTemp+(Vector3.right*i*STAR_HALF_WIDTH*2), Quaternion.identity);
				transTemp.GetComponent<Star>().SetUp(1, tempFloat, 1f);
			}
			
		}
	}
	#endregion

}
