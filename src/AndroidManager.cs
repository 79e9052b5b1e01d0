/*
 * Receives string messages by name and routes them to the leaderboard, achievement, system and
 * shop managers. When a message arrives before an object tagged LeaderboardManager or
 * AchievementManager exists, its buffer is stored and a flag is raised. Update then delivers the
 * message once the tag can be found.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour
{
	public static AndroidManager st;
	
	/// <summary>
	/// Each flag and buffer pair holds one early message; a second early message of the same kind
	/// replaces the first.
	/// </summary>
	private bool isSavedLoginData;
	private string strLoginDataBuffer;
	
	private bool isSavedplayerScoreData;
	private string strPlayerScoreDataBuffer;
	
	private bool isSavedScoreData;
	private string strScoreData;
	
	private bool isSavedAchievementData;
	private string strAchievementData;
	
	void Awake()
	{
		st= this;
		
		DontDestroyOnLoad(gameObject);
	}
	
	void AndroidLog(string logMsg)
	{
	}
	
	/// <summary>
	/// Marks the player as logged in and hands the login buffer to the leaderboard manager, or
	/// defers both steps to Update.
	/// </summary>
	void GpgsLoggedIn(string loginDataBuffer)
	{
		if (GameObject.FindGameObjectWithTag("LeaderboardManager")== null)
		{
			isSavedLoginData= true;
			strLoginDataBuffer= loginDataBuffer;
			return;
		}	
		
		SystemManager.st.isGpgsLoggedIn= true;
		LeaderboardManager.st.SetPlayerInfo(loginDataBuffer);
	}
	
	/// <summary>
	/// Has no tag check and uses both singletons directly; resetting the table clears all
	/// achievement progress held in memory.
	/// </summary>
	void GpgsLogOut(string empty)
	{
		SystemManager.st.isGpgsLoggedIn= false;
		AchievementManager.st.InitDictA();
	}
	
	void PlayerScoreLoaded(string playerScoreDataBuffer)
	{
		if (GameObject.FindGameObjectWithTag("LeaderboardManager")== null)
		{
			isSavedplayerScoreData= true;
			strPlayerScoreDataBuffer= playerScoreDataBuffer;
			return;
		}
		
		LeaderboardManager.st.SetPlayerScoreData(playerScoreDataBuffer);
	}
	
	void LeaderboardScoresLoaded(string scoreDataBuffer)
	{
		if (GameObject.FindGameObjectWithTag("LeaderboardManager")== null)
		{
			isSavedScoreData= true;
			strScoreData= scoreDataBuffer;
			return;
		}
		
		LeaderboardManager.st.SetLeaderboardScores(scoreDataBuffer);
	}
	
	void AchievementDataLoaded(string achievementDataBuffer)
	{
		if (GameObject.FindGameObjectWithTag("AchievementManager")== null)
		{
			isSavedAchievementData= true;
			strAchievementData= achievementDataBuffer;
			return;
		}
		
		AchievementManager.st.SetAchievementData(achievementDataBuffer);
	}
	
	// Buy items
	void ConfirmBuyItem(string temp)
	{
		ShopManager.st.ConfirmBuyItem();
	}
	
	/// <summary>
	/// Replays deferred messages in a fixed order. Each flag is cleared before its handler runs, so
	/// a throwing handler is not retried, and each buffer is released afterwards.
	/// </summary>
	void Update()
	{
		if (isSavedLoginData && GameObject.FindGameObjectWithTag("LeaderboardManager")!= null)
		{
			isSavedLoginData= false;
			
			SystemManager.st.isGpgsLoggedIn= true;
			LeaderboardManager.st.SetPlayerInfo(strLoginDataBuffer);
			strLoginDataBuffer= null;
		}
		
		if (isSavedplayerScoreData && GameObject.FindGameObjectWithTag("LeaderboardManager")!= null)
		{
			isSavedplayerScoreData= false;
			LeaderboardManager.st.SetPlayerScoreData(strPlayerScoreDataBuffer);
			strPlayerScoreDataBuffer= null;
		}
		
		if (isSavedScoreData && GameObject.FindGameObjectWithTag("LeaderboardManager")!= null)
		{
			isSavedScoreData= false;
			LeaderboardManager.st.SetLeaderboardScores(strScoreData);
			strScoreData= null;
		}
		
		if (isSavedAchievementData && GameObject.FindGameObjectWithTag("AchievementManager")!= null)
		{
			isSavedAchievementData= false;
			AchievementManager.st.SetAchievementData(strAchievementData);
			strAchievementData= null;
		}
	}
}
