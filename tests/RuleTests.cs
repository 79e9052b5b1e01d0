/*
 * Pins down the single rules behind the jobs, one class per area: rating dialog timing, spawn
 * brackets, the player's timer and pickups, weather, sound, shop save data, achievements,
 * leaderboard parsing and number display. Most tests start a Game and then set a singleton's field
 * or call one of its methods directly to reach a case quickly. They read the result through public
 * fields, through private fields via Game.Field reflection, through the printed native calls or
 * through the prefs file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, grouped by the part that holds them.</summary>
public class SystemRuleTests
{
	[Fact]
	public void RatingDialog_IsArmedAtLaunches2And4ThenEvery3rdTo13ThenEvery5th()
	{
		// The query is lazy: Assert.Equal enumerates it, starting 25 games one after another, each
		// with PlayNum one less than the launch it stands for and each disposed before the next.
		// The armed launches are 2 and 4, then every third up to 13 (7, 10, 13), then every fifth
		// (18, 23).
		var armed = Enumerable.Range(1, 25).Where(launch =>
		{
			using var g = new Game("PlayNum\t" + (launch - 1));
			return Game.Field<bool>(SystemManager.st, "isSetShowRateDialog");
		});
		Assert.Equal(new[] { 2, 4, 7, 10, 13, 18, 23 }, armed);
	}

	[Fact]
	public void RatingDialog_ShowsOnlyWhenTheSecondRoundsCountEnds()
	{
		// PlayNum 1 makes this launch 2, an armed one; rating dialog 0 must not appear after the
		// first round's result and must appear once after the second.
		using var g = new Game("PlayNum\t1");
		for (int round = 1; round <= 2; round++)
		{
			g.Play();
			g.WaitForEnd();
			g.Do("wait 1.6", "tap result");
			Assert.Equal(round == 2 ? 1 : 0, g.Calls("native: displayDialog(0)").Count());
		}
	}

	/// <summary>
	/// Each row gives a play time and the expected bird and bee spawn ranges; 45 s, for example,
	/// gives birds every 8 to 11 s and bees every 15 to 20 s, and 150 and 250 share one set of
	/// values.
	/// </summary>
	[Theory]
	[InlineData(0f, 10f, 15f, 15f, 25f)]
	[InlineData(45f, 8f, 11f, 15f, 20f)]
	[InlineData(80f, 7f, 10f, 13f, 18f)]
	[InlineData(150f, 5f, 8f, 10f, 15f)]
	[InlineData(250f, 5f, 8f, 10f, 15f)]
	public void SpawnTimes_FollowThePlayTimeBracket(float playTime, float birdMin, float birdMax, float beeMin, float beeMax)
	{
		using var g = new Game();
		// Setting timerPlay and calling SetValanceMinMax directly avoids playing that long; the
		// private range fields are read by reflection.
		SystemManager.st.timerPlay = playTime;
		SystemManager.st.SetValanceMinMax();
		Assert.Equal(birdMin, Game.Field<float>(StarSpawner.st, "minEnemySpawnTime"));
		Assert.Equal(birdMax, Game.Field<float>(StarSpawner.st, "maxEnemySpawnTime"));
		Assert.Equal(beeMin, Game.Field<float>(MeteorSpawner.st, "minEnemySpawnTime"));
		Assert.Equal(beeMax, Game.Field<float>(MeteorSpawner.st, "maxEnemySpawnTime"));
	}

	[Fact]
	public void Spawners_SendABirdAboveTheViewAndABeeThatChasesThenFalls()
	{
		using var g = new Game();
		g.Play();
		// Both spawners are forced to spawn after 0.5 s and restarted with Init, so after 0.6 s
		// exactly one bird and one bee exist.
		StarSpawner.st.SetEnemySpawnTimeMinMax(0.5f, 0.5f);
		StarSpawner.st.Init();
		MeteorSpawner.st.SetEnemySpawnTimeMinMax(0.5f, 0.5f);
		MeteorSpawner.st.Init();
		g.Do("wait 0.6");
		EnemyNew bird = Assert.Single(Game.Find<EnemyNew>());
		// After the spawn, the bird's minimum is back at 10, the value the 0 s row of the bracket
		// test expects.
		Assert.Equal(10f, Game.Field<float>(StarSpawner.st, "minEnemySpawnTime"));
		// The bird starts more than 5 units above the top of the view.
		Assert.True(bird.transform.position.y > SystemManager.winHeight + 5f);
		Meteor bee = Assert.Single(Game.Find<Meteor>());
		Assert.Equal(0, bee.TypeIndex);
		// The bee of type 0 starts with its collider off, turns it on within 3.5 s of hovering and
		// moves with the scroll root.
		Assert.False(bee.collider.enabled);
		g.Hover(3.5f);
		Assert.True(bee.collider.enabled);
		Assert.Same(SystemManager.st.transScrollObject, bee.transform.parent);
	}
}

public class PlayerRuleTests
{
	[Fact]
	public void Rewards_AddToThePendingTargetAndStopAt60()
	{
		using var g = new Game();
		g.Play();
		JumpPlayer.st.timerPlay = 45f;
		g.SpawnOnPlayer(LineSpawner.st.Prefab_Line);
		g.Do("wait 0.1");
		g.SpawnOnPlayer(LineSpawner.st.Prefab_Line);
		g.Do("wait 3");
		Assert.InRange(JumpPlayer.st.timerPlay, 57f, 60f);
		Assert.Equal(1f, JumpPlayer.st.scriptDT_PlayTimer.transform.localScale.x);
	}

	[Fact]
	public void HitsWithin1sCountOnce_AndAPenaltyPast0EndsTheRoundByTime()
	{
		using var g = new Game();
		g.Do("native GpgsLoggedIn p1_Alice");
		g.Play();
		// From 12 s, two birds 0.3 s apart cost only one penalty and leave 4 to 7 s; a third bird
		// 1.4 s after the first counts again and takes the timer past 0, which ends the round with
		// the timer held at 0, the death ring shown and TIME_OVER unlocked once.
		JumpPlayer.st.timerPlay = 12f;
		g.SpawnOnPlayer(StarSpawner.st.Prefab_Enemy);
		g.Do("wait 0.3");
		g.SpawnOnPlayer(StarSpawner.st.Prefab_Enemy);
		g.Do("wait 0.3");
		Assert.InRange(JumpPlayer.st.timerPlay, 4f, 7f);
		g.Do("wait 0.8");
		g.SpawnOnPlayer(StarSpawner.st.Prefab_Enemy);
		g.Do("wait 1");
		Assert.Equal(SystemState.PlayEnd, g.State);
		Assert.Equal(0f, JumpPlayer.st.timerPlay);
		Assert.True(JumpPlayer.st.DieRing.activeSelf);
		Assert.Single(g.Calls("native: unlockAchievement(ACHIEVEMENT_ID_TIME_OVER)"));
	}

	[Fact]
	public void Girl_BoostsAddsTimeAndScoreThenLeaves()
	{
		using var g = new Game();
		g.Play();
		JumpPlayer.st.timerPlay = 30f;
		// The girl is switched on right on the player: within 0.1 s she starts boost mode, adds at
		// least 1000 points and is taken off the scroll root; two seconds later the boost is over,
		// the timer has grown from 30 to between 35 and 40, and she is back under the scroll root.
		GameObject girl = HeartSpawner.st.GoGirl;
		girl.SetActive(true);
		girl.transform.position = JumpPlayer.st.transform.position;
		float score = SystemManager.st.fscore;
		g.Do("wait 0.1");
		Assert.True(JumpPlayer.st.isBoostMode);
		Assert.True(SystemManager.st.fscore >= score + 1000);
		Assert.Null(girl.transform.parent);
		g.Do("wait 2");
		Assert.InRange(JumpPlayer.st.timerPlay, 35f, 40f);
		Assert.False(JumpPlayer.st.isBoostMode);
		Assert.Same(SystemManager.st.transScrollObject, girl.transform.parent);
	}

	[Fact]
	public void Pickups_AreSkippedWhileSteeringFasterThanTheLimit()
	{
		using var g = new Game();
		g.Play();
		// While steering at tilt 0.9 a star placed on the player is not collected; at tilt 0.2 the
		// same kind of star counts one coin.
		g.Do("tilt 0.9", "wait 0.3");
		int coins = SystemManager.st.curStarNum;
		g.SpawnOnPlayer(StarSpawner.st.Prefab_Star[0]);
		g.Do("wait 0.05");
		Assert.Equal(coins, SystemManager.st.curStarNum);
		g.Do("tilt 0.2", "wait 0.3");
		coins = SystemManager.st.curStarNum;
		g.SpawnOnPlayer(StarSpawner.st.Prefab_Star[0]);
		g.Do("wait 0.05");
		Assert.Equal(coins + 1, SystemManager.st.curStarNum);
	}
}

public class WeatherRuleTests
{
	[Fact]
	public void Bird_IsACrowByDayABatByNight_AndACloudInTheRainThatThunders()
	{
		using var g = new Game();
		g.Play();
		// In season 0 a bird by day gets the Enemy0 look, and with stateDay 10 it gets the Enemy1
		// look; each bird is moved 2 units to the side of the player before its look is read.
		DayManager.st.stateSeason = 0;
		Transform crow = g.SpawnOnPlayer(StarSpawner.st.Prefab_Enemy);
		crow.Translate(Vector3.right * 2f);
		g.Do("wait 0.05");
		Assert.Equal("Enemy0_Idle", crow.GetComponent<tk2dSprite>().CurrentSpriteName);
		DayManager.st.stateDay = 10;
		Transform bat = g.SpawnOnPlayer(StarSpawner.st.Prefab_Enemy);
		bat.Translate(Vector3.left * 2f);
		g.Do("wait 0.05");
		Assert.Equal("Enemy1_Idle", bat.GetComponent<tk2dSprite>().CurrentSpriteName);
		// In the rain, a bird moved 1.5 above the player is switched off and a single EnemyCloud
		// takes its place; placed on the player, the cloud plays the SoundThunder one-shot and
		// costs 7 to 11 s within about a second.
		RainManager.st.SetRaining();
		float timer = JumpPlayer.st.timerPlay;
		Transform bird = g.SpawnOnPlayer(StarSpawner.st.Prefab_Enemy);
		bird.Translate(Vector3.up * 1.5f);
		g.Do("wait 0.05");
		Assert.False(bird.gameObject.activeSelf);
		Transform cloud = Assert.Single(Game.Find<EnemyCloud>()).transform;
		cloud.position = JumpPlayer.st.transform.position;
		g.Do("wait 0.05");
		Assert.Contains(Game.Find<PlaySoundOneShot>(), t => t.name == "SoundThunder");
		g.Do("wait 1");
		Assert.InRange(timer - JumpPlayer.st.timerPlay, 7f, 11f);
	}
}

public class SoundRuleTests
{
	[Fact]
	public void MuteOnThePauseScreen_OutlastsTheResume()
	{
		using var g = new Game();
		g.Play();
		// Muting on the pause screen keeps the sound off after resuming, with the main button
		// shown off to match; doing the same again later unmutes.
		g.Do("tap pause", "tap pausemute", "tap resume");
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(SoundManager.st.muteButtonMain.IsOn);
		g.Do("wait 1.5", "tap pause", "tap pausemute", "tap resume");
		Assert.Equal(1f, AudioListener.volume);
	}
}

public class ShopRuleTests
{
	[Fact]
	public void ItemData_IsSavedAsIdUnlockedSelected_AndLoadedBack()
	{
		// ItemSkinData is read as id_unlocked_selected triples, each ended by an underscore:
		// 1002_1_1_ selects wing 2 and marks its cell unlocked.
		using var g = new Game("TotalStarNum\t20000", "ItemSkinData\t1002_1_1_");
		Assert.Equal(2, JumpPlayer.st.wingIndex);
		Assert.True(g.Scene.Cells[2][2].isSelected && g.Scene.Cells[2][2].isUnlocked);
		g.Do("tap shop", "wait 1", "tap girl", "wait 1", "tap buy 1", "native ConfirmBuyItem", "quit");
		// On quit all twelve ids are saved, 0, 1, 2 and 999 and then the 1000 and 2000 groups in
		// the same way; buying item 1 on the girl page shows as 2001_1_1_, while 2000 stays
		// unlocked but is no longer selected.
		Assert.Equal("0_1_1_1_0_0_2_0_0_999_0_0_1000_1_1_1001_0_0_1002_1_1_1999_0_0_2000_1_0_2001_1_1_2002_0_0_2999_0_0_",
			g.Saved("ItemSkinData"));
	}

	[Fact]
	public void RandomItem_PicksAnotherLookEachRound()
	{
		// With id 999 selected, each of four rounds loads a body look in 0 to ItemsPerCategory-1
		// that differs from the one before, and its animation library is the one loaded.
		using var g = new Game("ItemSkinData\t999_1_1_");
		int last = -1;
		for (int round = 0; round < 4; round++)
		{
			g.Do("tap play", "wait 0.5");
			int look = Game.Field<int>(JumpPlayer.st, "lastLoadedBodyIndex");
			Assert.InRange(look, 0, Scene.ItemsPerCategory - 1);
			Assert.NotEqual(last, look);
			Assert.Same(Resources.Load("tk2dSpriteAnimation/Body" + look + "SpriteAnimation"), JumpPlayer.st.animBody.Library.gameObject);
			last = look;
			g.Do("wait 0.6", "tap pause", "tap menu", "wait 0.5");
		}
	}
}

public class SocialRuleTests
{
	[Fact]
	public void Achievements_StepsCountUpToTheTargetThenTheMarkerStopsThem()
	{
		using var g = new Game();
		// Twelve 10-goal steps make only ten native increments, after which dictA holds 10000, the
		// marker that stops further calls.
		for (int i = 0; i < 12; i++) AchievementManager.st.Process10Goals();
		Assert.Equal(10, g.Calls("native: incrementAchievement(ACHIEVEMENT_ID_10_GOALS, 1)").Count());
		Assert.Equal(10000, AchievementManager.st.dictA["ACHIEVEMENT_ID_10_GOALS"]);
		// A step of 999 and then one of 5 reach the 1000 target with two increment calls; the
		// third call, of 5, finds the marker and sends nothing. OMG, processed twice, is unlocked
		// once.
		AchievementManager.st.Process1000BC(999);
		AchievementManager.st.Process1000BC(5);
		AchievementManager.st.Process1000BC(5);
		Assert.Equal(2, g.Calls("native: incrementAchievement(ACHIEVEMENT_ID_1000_BC").Count());
		AchievementManager.st.ProcessOMG();
		AchievementManager.st.ProcessOMG();
		Assert.Single(g.Calls("native: unlockAchievement(ACHIEVEMENT_ID_OMG)"));
	}

	[Fact]
	public void AchievementData_IsReadInIdValuePairs()
	{
		using var g = new Game();
		// The data comes in id and value pairs: CgkC has no value, so it is not stored, and
		// logging out clears the table.
		g.Do("native AchievementDataLoaded CgkA_3_CgkB_10000_CgkC");
		Assert.Equal(3, AchievementManager.st.dictA["CgkA"]);
		Assert.Equal(10000, AchievementManager.st.dictA["CgkB"]);
		Assert.False(AchievementManager.st.dictA.ContainsKey("CgkC"));
		g.Do("native GpgsLogOut x");
		Assert.False(AchievementManager.st.dictA.ContainsKey("CgkA"));
	}

	[Fact]
	public void LeaderboardScores_AreReadInFours_AndTheSamePageAgainIsIgnored()
	{
		using var g = new Game();
		LeaderboardManager.st.SetActiveLeaderboard(true);
		// Three rows of four fields give a content length of 3 times 0.225; while more scores are
		// being fetched, a page with the same ranks 1 to 3 is ignored and the fetching flag stays
		// set.
		g.Do("native LeaderboardScoresLoaded a_1_Ann_500_b_2_Bob_400_c_3_Cy_300", "wait 0.1");
		Assert.Equal(3 * 0.225f, LeaderboardManager.st.scrollArea.ContentLength, 4);
		Assert.Equal(new[] { "Ann", "Bob", "Cy" }, g.Scene.ContentRoot.GetComponentsInChildren<LeaderboardCell>().Select(c => c.Name.text).OrderBy(n => n));
		LeaderboardManager.st.isGettingMoreScore = true;
		g.Do("native LeaderboardScoresLoaded d_1_Dee_900_e_2_Eve_800_f_3_Fay_700", "wait 0.1");
		Assert.True(LeaderboardManager.st.isGettingMoreScore);
		Assert.DoesNotContain(g.Scene.ContentRoot.GetComponentsInChildren<LeaderboardCell>(), c => c.Name.text == "Dee");
	}

	[Fact]
	public void Callbacks_ComingBeforeTheirHandlerExists_AreKeptAndDelivered()
	{
		using var g = new Game();
		// With both handlers switched off, the sign-in, player score and achievement callbacks are
		// held back; once the handlers are active again, a 0.1 s wait delivers all three.
		LeaderboardManager.st.gameObject.SetActive(false);
		AchievementManager.st.gameObject.SetActive(false);
		g.Do("native GpgsLoggedIn p9_Zoe", "native PlayerScoreLoaded 7_100", "native AchievementDataLoaded CgkZ_4", "wait 0.1");
		Assert.False(SystemManager.st.IsSocialLoggedIn());
		Assert.False(AchievementManager.st.dictA.ContainsKey("CgkZ"));
		LeaderboardManager.st.gameObject.SetActive(true);
		AchievementManager.st.gameObject.SetActive(true);
		g.Do("wait 0.1");
		Assert.True(SystemManager.st.IsSocialLoggedIn());
		Assert.Equal("Zoe", LeaderboardManager.st.TextMeshPlayerName.text);
		Assert.Equal("7", Program.Read(LeaderboardManager.st.scriptDN_PlayerRanking.NumbersSprite));
		Assert.Equal(4, AchievementManager.st.dictA["CgkZ"]);
	}
}

public class DisplayRuleTests
{
	[Fact]
	public void NumberDisplay_PadsToDigitsNum_DropsDigitsPastItsSprites_AndCanHideZero()
	{
		using var g = new Game();
		DisplayNumber number = g.Scene.Score;
		// With DigitsNum 4, 42 shows as 0042; 123456789 keeps only its last seven digits, 3456789;
		// with DisplayZero off, zero reads as a dash.
		number.DigitsNum = 4;
		number.SetNumber(42);
		Assert.Equal("0042", Game.Shown(number));
		number.SetNumber(123456789);
		Assert.Equal("3456789", Game.Shown(number));
		number.DisplayZero = false;
		number.SetNumber(0);
		Assert.Equal("-", Game.Shown(number));
	}

	[Fact]
	public void NumberDisplay_CentresItsDigitsOnItsPosition_AndTimeShowsSecondsAndHundredths()
	{
		using var g = new Game();
		DisplayNumber number = g.Scene.Score;
		// The first three digit sprites of 123 sit 0.2 apart, from x plus 0.3 down to x minus 0.1,
		// with the first one furthest right.
		number.SetNumber(123);
		float x = number.transform.position.x;
		Assert.Equal(new[] { x + 0.3f, x + 0.1f, x - 0.1f }, number.NumbersSprite.Take(3).Select(d => (float)System.Math.Round(d.transform.position.x, 4)));
		// A time of 12.345 s shows 12 seconds and 34 hundredths, so the fraction is cut off, not
		// rounded.
		g.Scene.Timer.SetTime(12.345f);
		Assert.Equal("12", Game.Shown(g.Scene.Timer.scriptDN_Sec));
		Assert.Equal("34", Game.Shown(g.Scene.Timer.scriptDN_MilliSec));
	}
}
