/*
 * Plays each job of the game from end to end. Every test builds a Game, which writes the given
 * prefs lines to a temporary file, loads the scene from it, seeds Unity's random generator with 7
 * and waits a second to reach the menu. Commands such as tap, wait, tilt, key and native go
 * through Program.Execute. The asserts read the managers' st singletons, the Scene's widgets, the
 * printed native calls and the prefs file. Disposing the Game at the end of each using fails the
 * test if the engine logged errors, and it deletes the prefs file. Tests run one at a time because
 * they share those singletons and Engine.Print.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, played through the host's scene and commands.</summary>
public class JobTests
{
	[Fact]
	public void Start_OpensTheMenuWithSavedNumbersAndMusicAndCountsTheLaunch()
	{
		// PlayNum 3 makes this the fourth launch, one at which the rating dialog is armed (see the
		// launch list in the rule tests), and quitting writes the counted launch back as 4.
		using var g = new Game("HighScore\t5000", "TotalStarNum\t120", "PlayNum\t3");
		Assert.Equal(SystemState.MainMenu, g.State);
		Assert.Contains("panels=menu", g.Status);
		Assert.False(SystemManager.st.scriptFadeInOutSprite.gameObject.activeSelf);
		Assert.Equal("5000", Game.Shown(g.Scene.Best));
		Assert.Equal("120", Game.Shown(g.Scene.TotalCoins));
		Assert.True(SoundManager.st.BGM.isPlaying);
		Assert.True(Game.Field<bool>(SystemManager.st, "isSetShowRateDialog"));
		g.Do("quit");
		Assert.Equal("4", g.Saved("PlayNum"));
	}

	[Fact]
	public void PlayRound_LaunchesSteersEatsStarsAndEndsByFalling()
	{
		using var g = new Game();
		// Tapping play first shows the tilt hint in the Ready state; the round reaches Play only
		// after about a second.
		g.Do("tap play");
		Assert.Equal(SystemState.Ready, g.State);
		Assert.True(SystemManager.st.scriptShowTilt.gameObject.activeSelf);
		g.Do("wait 1.1", "tilt 0.4", "wait 3");
		Assert.Equal(SystemState.Play, g.State);
		Assert.True(int.Parse(Game.Shown(g.Scene.Score)) > 0);
		Assert.True(int.Parse(Game.Shown(g.Scene.Coins)) > 0);
		// After about three seconds of play the timer sits between 56 and 58, which fits a
		// countdown from the full 60 that Game.Hover refills.
		Assert.InRange(JumpPlayer.st.timerPlay, 56f, 58f);
		Assert.InRange(JumpPlayer.st.transform.position.x, -1f, 1f);
		// The player stays within one unit of x 0, while the scroll root, which carries the
		// spawned objects, has moved below -1.
		Assert.True(SystemManager.st.transScrollObject.position.y < -1f);
		// A star is placed above the player and set moving with SetUp and SetMoving; within half a
		// second it must have left its spot downward and to the left.
		Transform star = PoolManager.Pools["Pool"].Spawn(StarSpawner.st.Prefab_Star[0], new Vector3(0f, 3f, 0f), Quaternion.identity);
		star.GetComponent<StarNew0>().SetUp(0, -0.5f, 1f, 0);
		star.GetComponent<StarNew0>().SetMoving(-0.9f, 0.9f, -1f, 0.3f);
		g.Do("wait 0.5");
		Assert.True(star.position.y < 3f && star.position.x < 0f);
		// With steering stopped the round is left to run out, and WaitForEnd expects PlayEnd
		// within 70 seconds, with the player in the Die state.
		g.Do("tilt 0");
		g.WaitForEnd();
		Assert.Equal(PlayerState.Die, JumpPlayer.st.playerState);
	}

	[Fact]
	public void Hazards_BirdTakesTimeAndFlashes_LineGivesTime_TimerTicksUnder10()
	{
		using var g = new Game();
		g.Play();
		// The bird is placed right on the player, so within 0.1 s the white body sprite is on to
		// flash the hit.
		float before = JumpPlayer.st.timerPlay, cameraX = Camera.main.transform.position.x;
		g.SpawnOnPlayer(StarSpawner.st.Prefab_Enemy);
		g.Do("wait 0.1");
		Assert.True(JumpPlayer.st.spriteWhiteBody.renderer.enabled);
		// A 0.3 quake started by hand must have settled 0.9 s later, leaving the camera's x as it
		// was to four decimals.
		CameraActionHit.st.SetQuakeOn1(0.3f);
		g.Do("wait 0.9");
		// Over that second the bird has cost between 5.4 and 7.7 s of play time; the range also
		// takes in the normal countdown on top of the penalty.
		Assert.InRange(before - JumpPlayer.st.timerPlay, 5.4f, 7.7f);
		Assert.Equal(cameraX, Camera.main.transform.position.x, 4);
		before = JumpPlayer.st.timerPlay;
		g.SpawnOnPlayer(LineSpawner.st.Prefab_Line);
		g.Do("wait 1.5");
		// A line placed on the player gives back between 5.5 and 10 s within 1.5 s.
		Assert.InRange(JumpPlayer.st.timerPlay - before, 5.5f, 10f);
		// From 10.6 s, a second of waiting takes the timer under 10, where the tick-tock sound
		// plays and the timer display is scaled to 1.25.
		JumpPlayer.st.timerPlay = 10.6f;
		g.Do("wait 1");
		Assert.True(SoundManager.st.TickTock.isPlaying);
		Assert.Equal(1.25f, JumpPlayer.st.scriptDT_PlayTimer.transform.localScale.x);
	}

	[Fact]
	public void EndOfRound_CountsTheScoreSavesBestAndCoinsAndBringsTheMenuBack()
	{
		// Starting with 100 coins lets the new total be checked as 100 plus the round's coins.
		using var g = new Game("TotalStarNum\t100");
		g.Play();
		g.Do("tilt 0.4", "wait 2", "tilt 0");
		g.WaitForEnd();
		int score = (int)SystemManager.st.fscore, coins = SystemManager.st.curStarNum;
		Assert.True(coins > 0);
		// At 1.6 s and then 0.5 s after the end, the menu is back while the score board is still
		// counting: it shows less than the score, and the play button refuses the tap until the
		// board is tapped.
		g.Do("wait 1.6", "wait 0.5");
		Assert.Equal(SystemState.MainMenu, g.State);
		DisplayNumber board = UIManager.st.scriptCN_ScoreBoard.scriptDisplayNumber;
		Assert.True(g.Scene.ScoreBoard.activeSelf);
		Assert.True(int.Parse(Game.Shown(board)) < score);
		Assert.False(g.Scene.Tap("play"));
		// Tapping the board finishes the count at once; only after that are best, the coin total
		// and the prefs checked.
		g.Do("tap result");
		Assert.Equal(score.ToString(), Game.Shown(board));
		Assert.Equal(score.ToString(), Game.Shown(g.Scene.Best));
		// With 100 saved and, say, 7 coins this round, both the shown total and TotalStarNum in
		// the prefs must read 107.
		Assert.Equal((100 + coins).ToString(), Game.Shown(g.Scene.TotalCoins));
		Assert.Equal(score.ToString(), g.Saved("HighScore"));
		Assert.Equal((100 + coins).ToString(), g.Saved("TotalStarNum"));
		g.Do("tap play");
		Assert.Equal(SystemState.Ready, g.State);
	}

	[Fact]
	public void Pause_FreezesAndMutes_ResumesByButtonOrBackKey_MenuDropsTheRoundsCoins()
	{
		using var g = new Game();
		g.Play();
		// The first back key, straight after the round starts, leaves it playing; the one after
		// resuming, further down, does pause it.
		g.Do("key escape");
		Assert.Equal(SystemState.Play, g.State);
		g.Do("tilt 0.4", "wait 1", "tap pause");
		Assert.Equal(SystemState.Pause, g.State);
		Assert.True(g.Scene.PauseScreen.activeSelf);
		// Pausing mutes all sound by setting the listener volume to 0, and over two seconds the
		// timer and the player's height stay exactly the same.
		Assert.Equal(0f, AudioListener.volume);
		float timer = JumpPlayer.st.timerPlay;
		Vector3 position = JumpPlayer.st.transform.position;
		g.Do("wait 2");
		Assert.Equal(timer, JumpPlayer.st.timerPlay);
		Assert.Equal(position.y, JumpPlayer.st.transform.position.y);
		g.Do("tap resume");
		Assert.Equal(SystemState.Play, g.State);
		Assert.Equal(1f, AudioListener.volume);
		g.Do("key escape");
		Assert.Equal(SystemState.Pause, g.State);
		// Another back key followed by the app going to the background still leaves the game
		// paused.
		g.Do("key escape", "background");
		Assert.Equal(SystemState.Pause, g.State);
		// The round's coins exist while paused but are dropped when the menu is chosen: the total
		// stays 0 and time runs at normal speed again.
		Assert.True(SystemManager.st.curStarNum > 0);
		g.Do("tap menu", "wait 1");
		Assert.Equal(SystemState.MainMenu, g.State);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, SystemManager.st.totalStarNum);
	}

	[Fact]
	public void BackKeyOnMenu_AsksToQuit_OrLeavesTheShop()
	{
		using var g = new Game();
		// On the menu the quit question is dialog 1; in the shop the back key closes the shop
		// instead, so that dialog is still counted only once.
		g.Do("key escape");
		Assert.Single(g.Calls("native: displayDialog(1)"));
		g.Do("tap shop", "wait 1", "key escape", "wait 1");
		Assert.False(g.Scene.ShopTotalRoot.activeSelf);
		Assert.Single(g.Calls("native: displayDialog(1)"));
	}

	[Fact]
	public void Shop_BuysAfterConfirmSelectsAndKeepsTheSkinAfterRestart()
	{
		// With 10000 coins, body 1 is bought after dialog 5 and the ConfirmBuyItem callback: the
		// total shows 7000, so the item cost 3000, and its cell takes over the selection from the
		// default.
		using var g = new Game("TotalStarNum\t10000");
		g.Do("tap shop", "wait 1", "tap body", "wait 1");
		Assert.Contains("shop:body", g.Status);
		g.Do("tap buy 1");
		Assert.Single(g.Calls("native: displayDialog(5)"));
		g.Do("native ConfirmBuyItem");
		Assert.Equal("7000", Game.Shown(g.Scene.TotalCoins));
		Assert.True(g.Scene.Cells[1][1].isSelected);
		Assert.False(g.Scene.Cells[1][0].isSelected);
		// Trying wing 2 with the 7000 left brings up dialog 2.
		g.Do("tap back", "wait 1", "tap wing", "wait 1", "tap buy 2");
		Assert.Single(g.Calls("native: displayDialog(2)"));
		g.Do("tap back", "wait 1", "tap back", "wait 1", "tap play", "wait 1.1");
		// The bought body is the one animating when the next round starts, and after Restart the
		// bodyIndex, the cell flags and the total all come back from the prefs.
		Assert.Same(Resources.Load("tk2dSpriteAnimation/Body1SpriteAnimation"), JumpPlayer.st.animBody.Library.gameObject);
		g.Restart();
		Assert.Equal(1, JumpPlayer.st.bodyIndex);
		Assert.True(g.Scene.Cells[1][1].isUnlocked && g.Scene.Cells[1][1].isSelected);
		Assert.Equal("7000", Game.Shown(g.Scene.TotalCoins));
	}

	[Fact]
	public void CoinPack_UnpaidFails_PaidByTheTestAddsCoinsAndIsConsumed()
	{
		using var g = new Game();
		// RegisterSkuForTest gives the third pack a price, which QueryInventory copies into its
		// label.
		GoogleIAB.RegisterSkuForTest(g.Scene.Skus[2], "$4.99");
		IABManager.st.QueryInventory();
		Assert.Equal("$4.99", g.Scene.Packs[2].TmPrice.text);
		// Pack 0 was not paid for, so it ends in dialog 4 and adds nothing; pack 1, marked paid,
		// adds 25000 coins, shows dialog 3 and is saved at once.
		g.Do("tap shop", "wait 1", "tap coins", "wait 1", "tap pack 0");
		Assert.Single(g.Calls("native: displayDialog(4)"));
		Assert.Equal(0, SystemManager.st.totalStarNum);
		GoogleIAB.MarkPaidForTest(g.Scene.Skus[1]);
		g.Do("tap pack 1");
		Assert.Equal(25000, SystemManager.st.totalStarNum);
		Assert.Single(g.Calls("native: displayDialog(3)"));
		Assert.Equal("25000", g.Saved("TotalStarNum"));
		// Querying the inventory again must not credit pack 1 a second time, which shows that the
		// purchase was consumed.
		IABManager.st.QueryInventory();
		Assert.Equal(25000, SystemManager.st.totalStarNum);
	}

	[Fact]
	public void Sound_MuteButtonsStayInStep_MusicVolumeFollowsTheState()
	{
		using var g = new Game();
		// On the menu the music plays at half its starting volume, and during play at full volume.
		float start = SoundManager.st.startBgmVolume;
		Assert.Equal(start * 0.5f, SoundManager.st.BGM.volume);
		// The main mute button and the pause-screen one share one state: muting on the menu turns
		// the pause button off too, and unmuting on the pause screen turns the main one back on.
		g.Do("tap mute");
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(SoundManager.st.muteButtonPause.IsOn);
		g.Play();
		Assert.Equal(start, SoundManager.st.BGM.volume);
		g.Do("tap pause", "tap pausemute");
		Assert.True(SoundManager.st.muteButtonMain.IsOn);
		g.Do("tap resume");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void Leaderboard_SignInReportLoadScoresAndAskForMoreAtTheBottom()
	{
		using var g = new Game();
		// GpgsLoggedIn carries an id and a name joined by an underscore; only the name is shown.
		g.Do("native GpgsLoggedIn p1_Alice");
		Assert.Equal("Alice", LeaderboardManager.st.TextMeshPlayerName.text);
		g.Play();
		g.WaitForEnd();
		// A finished round reports its score as an integer once and asks for the high scores once.
		Assert.Single(g.Calls("native: reportScore(" + (int)SystemManager.st.fscore + ","));
		Assert.Single(g.Calls("native: GPGSGetHighScores()"));
		g.Do("wait 1.6");
		Assert.True(g.Scene.LeaderboardRoot.activeSelf);
		// The 25 rows go in as id_rank_name_score fours joined by underscores; the first is
		// id0_1_Name0_1000.
		g.Do("native LeaderboardScoresLoaded " + string.Join("_", Enumerable.Range(0, 25).Select(i => $"id{i}_{i + 1}_Name{i}_{1000 - i}")));
		// PlayerScoreLoaded gives a rank and a score, here rank 3 with 900, and the ranking
		// display shows the rank.
		g.Do("native PlayerScoreLoaded 3_900", "wait 0.1");
		LeaderboardCell[] rows = g.Scene.ContentRoot.GetComponentsInChildren<LeaderboardCell>();
		Assert.Contains(rows, r => r.Name.text == "Name0" && Game.Shown(r.scriptDN_Score) == "1000");
		// With no photos loaded, every row keeps the default picture.
		Assert.All(rows, r => Assert.Same(LeaderboardManager.st.DefaultPhoto, r.rendPicture.material.mainTexture));
		Assert.Equal("3", Program.Read(LeaderboardManager.st.scriptDN_PlayerRanking.NumbersSprite));
		// Scrolling 4.6 reaches the bottom of the list, which asks once for the next page.
		g.Do("scroll 4.6", "wait 0.1");
		Assert.Single(g.Calls("native: GPGSGetMoreHighScoresNext()"));
		g.Do("native GpgsLogOut x");
		Assert.False(SystemManager.st.IsSocialLoggedIn());
	}

	[Fact]
	public void Achievements_CountLocallyAndCallThePhoneOnlyOnce()
	{
		using var g = new Game();
		// AchievementDataLoaded fills dictA from id and value pairs, here CgkI1 with 5.
		g.Do("native GpgsLoggedIn p1_Alice", "native AchievementDataLoaded CgkI1_5");
		Assert.Equal(5, AchievementManager.st.dictA["CgkI1"]);
		g.Play();
		g.WaitForEnd();
		// After the first round the phone is called once to unlock the die-in-10-seconds
		// achievement, and once to add the truncated play time to the 1000 BC one.
		Assert.Single(g.Calls("native: unlockAchievement(ACHIEVEMENT_ID_DIE_IN_10_SECONDS)"));
		Assert.Single(g.Calls("native: incrementAchievement(ACHIEVEMENT_ID_1000_BC, " + (int)SystemManager.st.timerPlay + ")"));
		// A second round makes no second unlock call, and dictA holds 10000 for that achievement,
		// the marker that it is done.
		g.Do("wait 3.5");
		g.Play();
		g.WaitForEnd();
		Assert.Single(g.Calls("native: unlockAchievement(ACHIEVEMENT_ID_DIE_IN_10_SECONDS)"));
		Assert.Equal(10000, AchievementManager.st.dictA["ACHIEVEMENT_ID_DIE_IN_10_SECONDS"]);
	}

	[Fact]
	public void DayAndNight_SkyTurnsToNightAfter30sThenBackWithTheNextSeason()
	{
		using var g = new Game();
		g.Play();
		int season = DayManager.st.stateSeason;
		// With the play time set to 30.5 s, 4.5 s of hovering brings stateDay 10, which is night:
		// the sky's blue is at 0.74 and every background star is shown.
		SystemManager.st.timerPlay = 30.5f;
		g.Hover(4.5f);
		Assert.Equal(10, DayManager.st.stateDay);
		Assert.Equal(0.74f, DayManager.st.spriteBgMain.color.b, 3);
		Assert.True(DayManager.st.GoBgStars.All(s => s.activeSelf));
		// Adding 31 s more and hovering 9 s brings day 0 back with the next season, 3 wrapping to
		// 0, and with that season's ambient clip.
		SystemManager.st.timerPlay += 31f;
		g.Hover(9f);
		Assert.Equal(0, DayManager.st.stateDay);
		Assert.Equal((season + 1) % 4, DayManager.st.stateSeason);
		Assert.Same(SoundManager.st.ClipsSurrounding[(season + 1) % 4], SoundManager.st.Surrounding.clip);
	}

	[Fact]
	public void SocialAndAds_OnlyOnTheMenu_InterstitialEveryOtherRoundAfter100000Points()
	{
		using var g = new Game();
		// Of these five menu buttons, two open a web page and three make native calls whose names
		// start with sh.
		g.Do("tap gplus", "tap facebook", "tap share", "tap leaderboard", "tap achievements");
		Assert.Equal(2, g.Calls("open url: http").Count());
		Assert.Equal(3, g.Calls("native: sh").Count());
		for (int round = 0; round < 2; round++)
		{
			g.Play();
			// While playing, the banner ad is hidden, and OpenGooglePlusPage opens nothing then,
			// as the unchanged url count shows later.
			Assert.Contains("native: setAdViewVisible(0)", g.Printed.Last(p => p.Contains("setAdViewVisible")));
			SystemManager.st.OpenGooglePlusPage();
			// Each round gets 60000 extra points, so the two rounds together pass 100000; the
			// banner shows again 1.6 s after each end.
			SystemManager.st.fscore += 60000;
			g.WaitForEnd();
			g.Do("wait 1.6");
			Assert.Contains("native: setAdViewVisible(1)", g.Printed.Last(p => p.Contains("setAdViewVisible")));
			g.Do("tap result");
		}
		Assert.Equal(2, g.Calls("open url: http").Count());
		// Only one interstitial is requested; the next play tap shows it and stays on the menu,
		// and the tap after that starts the round.
		Assert.Single(g.Calls("native: requestInterstitialAd()"));
		g.Do("tap play");
		Assert.Single(g.Calls("native: showInterstitialAd()"));
		Assert.Equal(SystemState.MainMenu, g.State);
		g.Do("tap play");
		Assert.Equal(SystemState.Ready, g.State);
	}
}
