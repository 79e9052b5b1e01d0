/*
 * Emits floating objects across the screen width from an endless coroutine started in Start. The
 * interval comes from SetUpSeason and is tripled in the main menu. While DayManager reports season
 * 1, nothing is emitted and the loop checks again each frame.
 */
using UnityEngine;
using System.Collections;

public class FloatingsSpawner : MonoBehaviour {
	#region Static
	public static FloatingsSpawner st;

	#endregion
	
	#region Private
	Transform trans;

	public Transform[] Prefabs_Floating;
	
	Transform transTemp;
	
	float emitTerm;
	float emitTerm0 = 0.2f;
	float emitTerm2 = 0.1f;
	float emitTerm3 = 0.05f;
	
	float timerEmit;
	
	#endregion
	void Awake()
	{
		st = this;

		trans = transform;
	}
	void Start()
	{
		StartCoroutine(CoUpdate());
	}
	/// <summary>
	/// Only season indices 0, 2 and 3 change emitTerm, and any other index keeps the previous
	/// value. emitTerm stays 0 until this is first called.
	/// </summary>
	public void SetUpSeason (int seasonIndex) {
		if( seasonIndex == 0 )
		{
			emitTerm = emitTerm0;
		}
		else if( seasonIndex == 2 )
		{
			emitTerm = emitTerm2;
		}
		else if( seasonIndex == 3 )
		{
			emitTerm = emitTerm3;
		}
	}
	IEnumerator CoUpdate () {
		while ( true ) 
		{
			if( DayManager.st.stateSeason == 1 )
			{
				yield return null;
				continue;
			}
			
			if( SystemManager.st.systemState == SystemState.MainMenu )
			{
				yield return new WaitForSeconds(emitTerm * 3.0f);
			}
			else
			{
				yield return new WaitForSeconds(emitTerm);
			}
			
			// The spawn point is the spawner's position shifted sideways by a random amount within
			// half the window width either way.
			transTemp = PoolManager.Pools["Pool"].Spawn(
				Prefabs_Floating[0], 
				trans.position + Vector3.right * Random.Range(-SystemManager.winHalfWidth, SystemManager.winHalfWidth), 
				Quaternion.identity);
			transTemp.parent = SystemManager.st.transScrollObject;
			transTemp = null;
		}
	}
	void EmitFloating()
	{
	}
}
