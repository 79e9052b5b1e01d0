/*
 * Spawns effect objects from the pool named "Pool" when asked. Init despawns everything in that
 * pool. SpawnEffectEatStar places one effect under the scroll object. SpawnLineEffects and
 * SpawnEffectGoal both place 50 copies of each of two goal prefabs at the bottom edge of the
 * camera view, at x = -1 and x = 1, parented to the camera. The first does this in one call. The
 * coroutine spreads it out as 10 pairs per frame over 5 frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ObjectSpawner : MonoBehaviour {
	
	
	const int EFFECTGOAL_NUM = 50;
	
	
	public static ObjectSpawner st;
	
	public Transform[] Prefab_EffectGoal;
	public Transform Prefab_EffectEatStar;
	
	Transform transTemp;

	Vector3 vecTemp = Vector3.zero;
	Vector3 vecTempEG = Vector3.zero;
	
	
	void Awake () {
		st = this;
	}
	
	
	public void Init () {
		PoolManager.Pools["Pool"].DespawnAll();
	}
	
	
	
	
	public void SpawnEffectEatStar(Vector3 spawnPos){
		PoolManager.Pools["Pool"].Spawn(Prefab_EffectEatStar, spawnPos, Quaternion.identity).parent = SystemManager.st.transScrollObject;
	}
	
	
	public void SpawnLineEffects () {
		vecTemp = SystemManager.st.transMainCam.position;
		vecTemp.x = -1;
		vecTemp.y -= SystemManager.winHalfHeight;
		vecTemp.z = -0.1f;
		for (int i=0; i<EFFECTGOAL_NUM; i++) {
			PoolManager.Pools["Pool"].Spawn(Prefab_EffectGoal[0], vecTemp , Quaternion.identity).parent = SystemManager.st.transMainCam;
		}
		vecTemp.x = 1;
		for (int i=0; i<EFFECTGOAL_NUM; i++) {
			PoolManager.Pools["Pool"].Spawn(Prefab_EffectGoal[1], vecTemp, Quaternion.identity).parent = SystemManager.st.transMainCam;
		}
	}
	
	/// <summary>
	/// Has to be run through StartCoroutine, because the body of an iterator only runs as it is
	/// enumerated.
	/// </summary>
	public IEnumerator SpawnEffectGoal () {
		
		vecTempEG = SystemManager.st.transMainCam.position;
		vecTempEG.y -= SystemManager.winHalfHeight;
		vecTempEG.z = -0.1f;
		
		for (int i=0; i<5; i++) {
			for (int j=0; j<10; j++) {
				
				vecTempEG.x = -1;
				PoolManager.Pools["Pool"].Spawn(Prefab_EffectGoal[0], vecTempEG , Quaternion.identity).parent = SystemManager.st.transMainCam;
				vecTempEG.x = 1;
				PoolManager.Pools["Pool"].Spawn(Prefab_EffectGoal[1], vecTempEG, Quaternion.identity).parent = SystemManager.st.transMainCam;
				
			}
			
			yield return null;
		}
	}
	
}
