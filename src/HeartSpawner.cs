/*
 * Shows the Girl object at the spawner's position every 15 to 20 seconds during play, and chooses
 * which girl's animation resources to load. Init hides the girl, rerolls the delay and restarts
 * the coroutine.
 */
using UnityEngine;
using System.Collections;

public class HeartSpawner : MonoBehaviour {
	#region Static
	public static HeartSpawner st;
	
	#endregion
	
	#region Private
	Transform trans;

	float nextGirlSpawnTime;
	float lastGirlSpawnTime;

	#endregion
	#region Public
	public Transform TransScrollRoot;
	
	public GameObject GoGirl;

	[HideInInspector]
	public int girlIndex;
	[HideInInspector]
	public int lastLoadedGirlIndex;
		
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
		GoGirl.SetActive(false);
		lastGirlSpawnTime = 0.0f;
		nextGirlSpawnTime = Random.Range(15.0f, 20.0f);
		
		// The coroutine is started by name so that this StopCoroutine can stop the earlier
		// instance before the restart.
		StopCoroutine("CoUpdate");
		StartCoroutine("CoUpdate");
	}
	public void SetGirlIndex( int newIndex)
	{
		girlIndex = newIndex;
	}
	/// <summary>
	/// Returns true only when the chosen index differs from the loaded one and resources are
	/// reloaded.
	/// </summary>
	public bool SetUpAnimResource()
	{
		bool reLoadResult = false;
		if( lastLoadedGirlIndex != girlIndex )
		{
			// 999 picks a random index from 0 to Length-2 that differs from the previous one. With
			// Length 5, the offset is 1 to 3 mod 4, so previous 2 plus 2 gives 0.
			// lastLoadedGirlIndex never becomes 999 this way, so with 999 every call reloads.
			if( girlIndex == 999 )
			{
				lastLoadedGirlIndex = (lastLoadedGirlIndex + Random.Range(1,ShopManager.st.scriptsCS_Girl.Length -1)) %
										(ShopManager.st.scriptsCS_Girl.Length -1);
			}
			else
			{
				lastLoadedGirlIndex = girlIndex;
			}
			
			GoGirl.GetComponent<Girl>().SetUpAnimResource();
			
			reLoadResult = true;
			//모델 다시 불러옴
		}
		
		return reLoadResult;
	}
	IEnumerator CoUpdate () {
		while( true )
		{
			if( SystemManager.st.systemState != SystemState.Play )
			{
				yield return null;
				continue;
			}
			// The system state is checked only before this wait, not during it.
			yield return new WaitForSeconds(nextGirlSpawnTime);
			
			nextGirlSpawnTime = Random.Range(15.0f, 20.0f);
			
			// An already visible girl is not moved, and the next delay is rerolled anyway.
			if( GoGirl.activeSelf == false )
			{
				GoGirl.transform.position = trans.position;
				GoGirl.SetActive(true);
			}
		}
	}
}
