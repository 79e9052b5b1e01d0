/*
 * Spawns a Line prefab from the named pool at this object's position every 25 seconds of play, and
 * parents it under transScrollObject. Init restarts the coroutine. While the state is not Play,
 * the coroutine checks again each frame. Once a 25-second wait has begun, the spawn after it
 * happens without the state being checked again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LineSpawner : MonoBehaviour {
	
	
	const float LINE_TIME_UNIT = 25f;
	
	
	public static LineSpawner st;
	Transform trans;

	public string PoolName;
	public Transform Prefab_Line;
	
	
	public Transform transScrollObject;
	

	Transform transTemp;
	
	Vector3 vecTemp = Vector3.zero;
	
	float tempSpriteHalfWidth;
	float tempFloat;
	
	float nextSpawnTime;
	
	
	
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
		nextSpawnTime = LINE_TIME_UNIT;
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
			
			yield return new WaitForSeconds(LINE_TIME_UNIT);
			
			PoolManager.Pools[PoolName].Spawn(Prefab_Line, trans.position, Quaternion.identity).parent = transScrollObject;
		}
	}
	#endregion
}
