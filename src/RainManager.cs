/*
 * Runs timed rain during play. SetRaining starts a 20-second spell with its sound and resets the
 * drift root. While the state is Play or PlayEnd, Update counts the spell down, spawns three
 * pooled drops whenever timerSpawn passes rainSpawnTerm, and slides TransRainRoot down and
 * slightly left, moving the drops parented to it.
 */
using System.Collections;

using UnityEngine;

public class RainManager : MonoBehaviour
{
	public static RainManager st;

	public Transform Prefab_Rain;
	public Transform TransRainRoot;

	float timerRaining;

	[HideInInspector]
	public bool isRaining;

	#region Variables

	private float rainingTime = 20f;
	private float rainSpawnNum = 3f;
	private float rainSpawnTerm;
	private float timerSpawn = 0;

	private Vector3 vecTemp = Vector3.zero;
	/// <summary>
	/// Normalized, then scaled to 4 units per second.
	/// </summary>
	private Vector3 vecMoveRainRoot = new Vector3( -0.1f, -1.0f, 0 ).normalized * 4;
	#endregion

	void Awake()
	{
		st = this;
	}


	void Start()
	{
		Init();
	}

	public void Init()
	{
		timerRaining = 0f;

		StopRaining();
	}

	void Update()
	{
		if( SystemManager.st.systemState != SystemState.Play && SystemManager.st.systemState != SystemState.PlayEnd ) return;

		if( isRaining )
		{
			timerRaining -= Time.deltaTime;
			if( timerRaining < 0 ) StopRaining();

			timerSpawn += Time.deltaTime;
			if( timerSpawn > rainSpawnTerm )
			{
				timerSpawn = 0;
				for( int i = 0; i < rainSpawnNum; i++ )
				{
					// x is random in -1 to 1 and y from 1 below to 1 above the window height.
					vecTemp.Set( Random.Range( -1f, 1f ), Random.Range( -1f, SystemManager.winHeight + 1f ), -0.1f );
					PoolManager.Pools["Pool"].Spawn( Prefab_Rain, vecTemp, Quaternion.identity ).parent = TransRainRoot;
				}
			}
		}

		// Runs even when not raining, so drops already spawned keep drifting.
		TransRainRoot.Translate( Time.deltaTime * vecMoveRainRoot );
	}

	public void SetRaining()
	{
		isRaining = true;
		timerRaining = rainingTime;
		timerSpawn = 0;

		SoundManager.st.Rain.Play();

		TransRainRoot.localPosition = Vector3.zero;

		if( SystemManager.st.IsSocialLoggedIn() )
			AchievementManager.st.ProcessRainyDay();
	}

	IEnumerator CoMoveRainRoot()
	{
		TransRainRoot.localPosition = Vector3.zero;

		while( true )
		{
			yield return null;
			TransRainRoot.Translate( Time.deltaTime * vecMoveRainRoot );
		}
	}

	IEnumerator CoStopMoveRainRoot()
	{
		yield return new WaitForSeconds( 1 );
		StopCoroutine( "CoMoveRainRoot" );
	}

	void StopRaining()
	{
		isRaining = false;
		SoundManager.st.Rain.Stop();
	}
}
