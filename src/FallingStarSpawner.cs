/*
 * During play, spawns a falling star every two seconds at a random x inside the screen edges, at
 * the spawner's height. Each star is set up with a random negative value and parented under the
 * scroll object.
 */
using UnityEngine;

public class FallingStarSpawner : MonoBehaviour {
	#region Static
	public static FallingStarSpawner st;
	
	#endregion
	
	#region Private
	Transform trans;
	
	float lastThingPosY;
	float timerSpawnStar;
	
	const float STAR_HALF_WIDTH = 0.1f;
	const float SPEEDV_UNIT = 0.2f;
	
	Transform transTemp;
	float tempSpriteHalfWidth;
	float tempFloat;
	
	int objectNum;
	Vector3 vecTemp = Vector3.zero;
	
	#endregion
	#region Public
	public string PoolName;
	
	public Transform Prefab_Star;
	
	public Transform transScrollObject;
	
	#endregion
	
	void Awake()
	{
		st = this;
		trans = transform;
	}
	void Start()
	{
		Init();
	}
	public void Init()
	{
		// Init can be called again to reset the spawn timer for a new run.
		lastThingPosY = 3.28125f;
		
		timerSpawnStar = 0.0f;
	}
	
	void Update () {
		
		if( SystemManager.st.systemState != SystemState.Play )
		{
			return;
		}
		
		timerSpawnStar += Time.deltaTime;
		if( timerSpawnStar > 2.0f )
		{
			// The timer restarts from zero, so any time past two seconds is dropped.
			timerSpawnStar = 0.0f;
			vecTemp = trans.position;
			// The range is inset by STAR_HALF_WIDTH so the star stays fully on screen.
			vecTemp.x = Random.Range(-(SystemManager.winHalfWidth - STAR_HALF_WIDTH), SystemManager.winHalfWidth - STAR_HALF_WIDTH);
			// SetUp gets a value between -1.5 and -0.5.
			tempFloat = -Random.Range(0.5f, 1.5f);
			
			transTemp = PoolManager.Pools[PoolName].Spawn(Prefab_Star, vecTemp, Quaternion.identity) as Transform;
			transTemp.GetComponent<FallingStar>().SetUp(tempFloat);
			
			transTemp.parent = transScrollObject;
		}
	}
}
