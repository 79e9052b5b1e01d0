/*
 * Tracks achievement progress in a string-keyed table and forwards unlocks and increments to the
 * Android activity. Awake sets the single instance, keeps it across scene loads and fills the
 * table with every known id at zero; SetAchievementData can then overwrite entries from a saved
 * buffer. Each Process method first checks its entry: 10000 means done and turns later calls into
 * no-ops. One-shot achievements jump straight to 10000 and unlock, while counting ones add steps
 * until a threshold and then store 10000. Off Android the table still changes, but no platform
 * call is made.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Each record in the buffer read by SetAchievementData spans this many tokens: an id followed
	/// by its integer value.
	/// </summary>
	private const int DATA_ELEMENTS_NUM= 2;

	/// <summary>
	/// Set in Awake to the instance that awoke most recently; other managers reach the achievement
	/// table and Process methods through it.
	/// </summary>
	public static AchievementManager st;
	
	public Transform Prefab_SoundAchieve;
	
	/// <summary>
	/// Maps each achievement id to its progress: a running count up to the threshold for counting
	/// achievements, and 10000 once an achievement is complete.
	/// </summary>
	public Dictionary<string, int> dictA;
	
	/// <summary>
	/// The current Unity activity, fetched only on Android and left null elsewhere; every use sits
	/// behind the same platform check.
	/// </summary>
	private AndroidJavaObject jo;
	
	/// <summary>
	/// Number of whole id/value pairs in the last buffer; both this and arrIdx are set and read
	/// only inside SetAchievementData.
	/// </summary>
	private int numAchievement;
	private int arrIdx;
	
	private string idFirstLove= "ACHIEVEMENT_ID_FIRST_LOVE";
	private string id10thLove= "ACHIEVEMENT_ID_10TH_LOVE";
	private string id30thLove= "ACHIEVEMENT_ID_30TH_LOVE";
	private string id60thLove= "ACHIEVEMENT_ID_60TH_LOVE";
	private string id100thLove= "ACHIEVEMENT_ID_100TH_LOVE";
	private string id4Season= "ACHIEVEMENT_ID_4_SEASON";
	private string idRainyDay= "ACHIEVEMENT_ID_RAINY_DAY";
	private string id60Seconds= "ACHIEVEMENT_ID_60_SECONDS";
	private string id100Seconds= "ACHIEVEMENT_ID_100_SECONDS";
	private string id200Seconds= "ACHIEVEMENT_ID_200_SECONDS";
	private string id300Seconds= "ACHIEVEMENT_ID_300_SECONDS";
	private string id400Seconds= "ACHIEVEMENT_ID_400_SECONDS";
	private string id500Seconds= "ACHIEVEMENT_ID_500_SECONDS";
	private string idDieIn10Seconds= "ACHIEVEMENT_ID_DIE_IN_10_SECONDS";
	private string idHit10Bats= "ACHIEVEMENT_ID_HIT_10_BATS";
	private string idHit10Crows= "ACHIEVEMENT_ID_HIT_10_CROWS";
	private string idHit10Owls= "ACHIEVEMENT_ID_HIT_10_OWLS";
	private string idHit10Clouds= "ACHIEVEMENT_ID_HIT_10_CLOUDS";
	private string idHit10Bees= "ACHIEVEMENT_ID_HIT_10_BEES";
	private string idHit10Mosquitos= "ACHIEVEMENT_ID_HIT_10_MOSQUITOS";
	private string id100RedStars= "ACHIEVEMENT_ID_100_RED_STARS";
	private string id100PuppleStars= "ACHIEVEMENT_ID_100_PUPPLE_STARS";
	private string id100GreenStars= "ACHIEVEMENT_ID_100_GREEN_STARS";
	private string id100BlueStars= "ACHIEVEMENT_ID_100_BLUE_STARS";
	private string id1000BC= "ACHIEVEMENT_ID_1000_BC";
	private string id5000BC= "ACHIEVEMENT_ID_5000_BC";
	private string id10Goals= "ACHIEVEMENT_ID_10_GOALS";
	private string id30Goals= "ACHIEVEMENT_ID_30_GOALS";
	private string id60Goals= "ACHIEVEMENT_ID_60_GOALS";
	private string id100Goals= "ACHIEVEMENT_ID_100_GOALS";
	private string idScore10= "ACHIEVEMENT_ID_SCORE_10";
	private string idScore15= "ACHIEVEMENT_ID_SCORE_15";
	private string idScore20= "ACHIEVEMENT_ID_SCORE_20";
	private string idScore25= "ACHIEVEMENT_ID_SCORE_25";
	private string idScore30= "ACHIEVEMENT_ID_SCORE_30";
	private string idScore35= "ACHIEVEMENT_ID_SCORE_35";
	private string idScore40= "ACHIEVEMENT_ID_SCORE_40";
	private string idScore45= "ACHIEVEMENT_ID_SCORE_45";
	private string idScore50= "ACHIEVEMENT_ID_SCORE_50";
	private string idTimeOver= "ACHIEVEMENT_ID_TIME_OVER";
	private string idOMG= "ACHIEVEMENT_ID_OMG";

	/// <summary>
	/// Every underscore splits the buffer, so the resulting tokens are read as id, value, id,
	/// value.
	/// </summary>
	private char[] delimiterChars= {'_'};

	void Awake()
	{
		st= this;
		
		DontDestroyOnLoad(gameObject);
		
		if (Application.platform== RuntimePlatform.Android)
		{
			// The static currentActivity field of UnityPlayer yields the Java object whose methods
			// UnlockAchievement and IncrementAchievement call by name.
			AndroidJavaClass jc= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		
		dictA= new Dictionary<string, int>();
		// The table must be filled before SetAchievementData or any Process method runs; otherwise
		// every ContainsKey guard fails and progress is silently ignored.
		InitDictA();
	}
	
	/// <summary>
	/// Resets the table to the 41 ids below, all at 0, and drops any extra keys that
	/// SetAchievementData added. Awake calls it, and so does the logout handler in AndroidManager.
	/// </summary>
	public void InitDictA()
	{
		dictA.Clear();
		
		dictA.Add(idFirstLove, 0);
		dictA.Add(id10thLove, 0);
		dictA.Add(id30thLove, 0);
		dictA.Add(id60thLove, 0);
		dictA.Add(id100thLove, 0);
		dictA.Add(id4Season, 0);
		dictA.Add(idRainyDay, 0);
		dictA.Add(id60Seconds, 0);
		dictA.Add(id100Seconds, 0);
		dictA.Add(id200Seconds, 0);
		dictA.Add(id300Seconds, 0);
		dictA.Add(id400Seconds, 0);
		dictA.Add(id500Seconds, 0);
		dictA.Add(idDieIn10Seconds, 0);
		dictA.Add(idHit10Bats, 0);
		dictA.Add(idHit10Crows, 0);
		dictA.Add(idHit10Owls, 0);
		dictA.Add(idHit10Clouds, 0);
		dictA.Add(idHit10Bees, 0);
		dictA.Add(idHit10Mosquitos, 0);
		dictA.Add(id100RedStars, 0);
		dictA.Add(id100PuppleStars, 0);
		dictA.Add(id100GreenStars, 0);
		dictA.Add(id100BlueStars, 0);
		dictA.Add(id1000BC, 0);
		dictA.Add(id5000BC, 0);
		dictA.Add(id10Goals, 0);
		dictA.Add(id30Goals, 0);
		dictA.Add(id60Goals, 0);
		dictA.Add(id100Goals, 0);
		dictA.Add(idScore10, 0);
		dictA.Add(idScore15, 0);
		dictA.Add(idScore20, 0);
		dictA.Add(idScore25, 0);
		dictA.Add(idScore30, 0);
		dictA.Add(idScore35, 0);
		dictA.Add(idScore40, 0);
		dictA.Add(idScore45, 0);
		dictA.Add(idScore50, 0);
		dictA.Add(idTimeOver, 0);
		dictA.Add(idOMG, 0);
	}
	
	/// <summary>
	/// Applies saved progress from a flat buffer. For "A_5_B_12" the split gives four tokens, so
	/// two pairs are read: A becomes 5 and B becomes 12, and any key the table lacks is added. Ids
	/// that are absent from the buffer keep their current values. A value token that is not an
	/// integer makes Convert.ToInt32 throw, and the pairs read before it stay applied.
	/// </summary>
	public void SetAchievementData(string dataBuffer)
	{
		string[] words= dataBuffer.Split(delimiterChars);
		// Integer division drops an odd trailing token: "A_5_B" yields one pair. An empty string
		// splits into a single empty token, which yields zero pairs and changes nothing.
		numAchievement= words.Length / DATA_ELEMENTS_NUM;
		
		arrIdx= 0;
		for (int i= 0; i< numAchievement; ++i)
		{
			if (dictA.ContainsKey(words[arrIdx]))
			{
				dictA[words[arrIdx]]= System.Convert.ToInt32(words[arrIdx+1]);
			}
			else
			{
				dictA.Add(words[arrIdx], System.Convert.ToInt32(words[arrIdx+1]));
			}
			
			// Moves to the id token of the next pair.
			arrIdx += DATA_ELEMENTS_NUM;
		}
	}

	/// <summary>
	/// Asks the activity to unlock the id outright; on other platforms this does nothing.
	/// </summary>
	public void UnlockAchievement(string id)
	{
		if (Application.platform== RuntimePlatform.Android)
		{
			jo.Call("unlockAchievement", id);
		}
	}
	
	/// <summary>
	/// Passes the id and the raw step count to the activity's incrementAchievement method; on other
	/// platforms this does nothing.
	/// </summary>
	public void IncrementAchievement(string id, int numSteps)
	{
		if (Application.platform== RuntimePlatform.Android)
		{
			jo.Call("incrementAchievement", id, numSteps);
		}
	}
	
	/// <summary>
	/// One-shot pattern, shared by every method here that calls UnlockAchievement. The first call
	/// stores 10000 and unlocks. Later calls find 10000 and return, and a missing key also makes
	/// the call a no-op, so the platform is asked only once per table reset.
	/// </summary>
	public void ProcessOMG()
	{
		if (dictA.ContainsKey(idOMG) && dictA[idOMG]!= 10000)
		{
			dictA[idOMG]= 10000;
			UnlockAchievement(idOMG);
		}
	}
	
	public void ProcessTimeOver()
	{
		if (dictA.ContainsKey(idTimeOver) && dictA[idTimeOver]!= 10000)
		{
			dictA[idTimeOver]= 10000;
			UnlockAchievement(idTimeOver);
		}
	}
	
	public void ProcessScore10()
	{
		if (dictA.ContainsKey(idScore10) && dictA[idScore10]!= 10000)
		{
			dictA[idScore10]= 10000;
			UnlockAchievement(idScore10);
		}
	}
	
	public void ProcessScore15()
	{
		if (dictA.ContainsKey(idScore15) && dictA[idScore15]!= 10000)
		{
			dictA[idScore15]= 10000;
			UnlockAchievement(idScore15);
		}
	}
	
	public void ProcessScore20()
	{
		if (dictA.ContainsKey(idScore20) && dictA[idScore20]!= 10000)
		{
			dictA[idScore20]= 10000;
			UnlockAchievement(idScore20);
		}
	}
	
	public void ProcessScore25()
	{
		if (dictA.ContainsKey(idScore25) && dictA[idScore25]!= 10000)
		{
			dictA[idScore25]= 10000;
			UnlockAchievement(idScore25);
		}
	}
	
	public void ProcessScore30()
	{
		if (dictA.ContainsKey(idScore30) && dictA[idScore30]!= 10000)
		{
			dictA[idScore30]= 10000;
			UnlockAchievement(idScore30);
		}
	}
	
	public void ProcessScore35()
	{
		if (dictA.ContainsKey(idScore35) && dictA[idScore35]!= 10000)
		{
			dictA[idScore35]= 10000;
			UnlockAchievement(idScore35);
		}
	}
	
	public void ProcessScore40()
	{
		if (dictA.ContainsKey(idScore40) && dictA[idScore40]!= 10000)
		{
			dictA[idScore40]= 10000;
			UnlockAchievement(idScore40);
		}
	}
	
	public void ProcessScore45()
	{
		if (dictA.ContainsKey(idScore45) && dictA[idScore45]!= 10000)
		{
			dictA[idScore45]= 10000;
			UnlockAchievement(idScore45);
		}
	}
	
	public void ProcessScore50()
	{
		if (dictA.ContainsKey(idScore50) && dictA[idScore50]!= 10000)
		{
			dictA[idScore50]= 10000;
			UnlockAchievement(idScore50);
		}
	}
	
	/// <summary>
	/// Counting pattern, shared by the goals, stars, hit and later love counters: each call adds
	/// one and reports one step. Example: at 9, a call makes the count 10, which meets the
	/// threshold, so 10000 is stored and the step is still sent. Any further call does nothing.
	/// </summary>
	public void Process10Goals()
	{
		if (dictA.ContainsKey(id10Goals) && dictA[id10Goals]!= 10000)
		{
			++dictA[id10Goals];
			
			if (dictA[id10Goals]>= 10)
			{
				dictA[id10Goals]= 10000;
			}
			
			IncrementAchievement(id10Goals, 1);
		}
	}
	
	public void Process30Goals()
	{
		if (dictA.ContainsKey(id30Goals) && dictA[id30Goals]!= 10000)
		{
			++dictA[id30Goals];
			
			if (dictA[id30Goals]>= 30)
			{
				dictA[id30Goals]= 10000;
			}
			
			IncrementAchievement(id30Goals, 1);
		}
	}
	
	public void Process60Goals()
	{
		if (dictA.ContainsKey(id60Goals) && dictA[id60Goals]!= 10000)
		{
			++dictA[id60Goals];
			
			if (dictA[id60Goals]>= 60)
			{
				dictA[id60Goals]= 10000;
			}
			
			IncrementAchievement(id60Goals, 1);
		}
	}
	
	public void Process100Goals()
	{
		if (dictA.ContainsKey(id100Goals) && dictA[id100Goals]!= 10000)
		{
			++dictA[id100Goals];
			
			if (dictA[id100Goals]>= 100)
			{
				dictA[id100Goals]= 10000;
			}
			
			IncrementAchievement(id100Goals, 1);
		}
	}
	
	/// <summary>
	/// Adds a variable number of steps. Example: at 990 with numSteps 20 the entry reaches 1010 and
	/// is replaced by 10000, and the platform still receives all 20 steps. The local entry only
	/// records "done", while the platform gets the raw count.
	/// </summary>
	public void Process1000BC(int numSteps)
	{
		if (dictA.ContainsKey(id1000BC) && dictA[id1000BC]!= 10000)
		{
			dictA[id1000BC] += numSteps;
			
			if (dictA[id1000BC]>= 1000)
			{
				dictA[id1000BC]= 10000;
			}
			
			IncrementAchievement(id1000BC, numSteps);
		}
	}
	
	/// <summary>
	/// Same flow as Process1000BC with a 5000 threshold. It keeps its own counter, so advancing one
	/// of the two has no effect on the other.
	/// </summary>
	public void Process5000BC(int numSteps)
	{
		if (dictA.ContainsKey(id5000BC) && dictA[id5000BC]!= 10000)
		{
			dictA[id5000BC] += numSteps;
			
			if (dictA[id5000BC]>= 5000)
			{
				dictA[id5000BC]= 10000;
			}
			
			IncrementAchievement(id5000BC, numSteps);
		}
	}
	
	public void Process100RedStars()
	{
		if (dictA.ContainsKey(id100RedStars) && dictA[id100RedStars]!= 10000)
		{
			++dictA[id100RedStars];
			
			if (dictA[id100RedStars]>= 100)
			{
				dictA[id100RedStars]= 10000;
			}
			
			IncrementAchievement(id100RedStars, 1);
		}
	}
	
	public void Process100PuppleStars()
	{
		if (dictA.ContainsKey(id100PuppleStars) && dictA[id100PuppleStars]!= 10000)
		{
			++dictA[id100PuppleStars];
			
			if (dictA[id100PuppleStars]>= 100)
			{
				dictA[id100PuppleStars]= 10000;
			}
			
			IncrementAchievement(id100PuppleStars, 1);
		}
	}
	
	public void Process100GreenStars()
	{
		if (dictA.ContainsKey(id100GreenStars) && dictA[id100GreenStars]!= 10000)
		{
			++dictA[id100GreenStars];
			
			if (dictA[id100GreenStars]>= 100)
			{
				dictA[id100GreenStars]= 10000;
			}
			
			IncrementAchievement(id100GreenStars, 1);
		}
	}
	
	public void Process100BlueStars()
	{		
		if (dictA.ContainsKey(id100BlueStars) && dictA[id100BlueStars]!= 10000)
		{
			++dictA[id100BlueStars];
			
			if (dictA[id100BlueStars]>= 100)
			{
				dictA[id100BlueStars]= 10000;
			}
			
			IncrementAchievement(id100BlueStars, 1);
		}
	}
	
	public void Process10Bats()
	{
		if (dictA.ContainsKey(idHit10Bats) && dictA[idHit10Bats]!= 10000)
		{
			++dictA[idHit10Bats];
			
			if (dictA[idHit10Bats]>= 10)
			{
				dictA[idHit10Bats]= 10000;
			}
			
			IncrementAchievement(idHit10Bats, 1);
		}
	}
	
	public void Process10Crows()
	{
		if (dictA.ContainsKey(idHit10Crows) && dictA[idHit10Crows]!= 10000)
		{
			++dictA[idHit10Crows];
			
			if (dictA[idHit10Crows]>= 10)
			{
				dictA[idHit10Crows]= 10000;
			}
			
			IncrementAchievement(idHit10Crows, 1);
		}
	}
	
	public void Process10Owls()
	{
		if (dictA.ContainsKey(idHit10Owls) && dictA[idHit10Owls]!= 10000)
		{
			++dictA[idHit10Owls];
			
			if (dictA[idHit10Owls]>= 10)
			{
				dictA[idHit10Owls]= 10000;
			}
			
			IncrementAchievement(idHit10Owls, 1);
		}
	}
	
	public void Process10Clouds()
	{
		if (dictA.ContainsKey(idHit10Clouds) && dictA[idHit10Clouds]!= 10000)
		{
			++dictA[idHit10Clouds];
			
			if (dictA[idHit10Clouds]>= 10)
			{
				dictA[idHit10Clouds]= 10000;
			}
			
			IncrementAchievement(idHit10Clouds, 1);
		}
	}
	
	public void Process10Bees()
	{
		if (dictA.ContainsKey(idHit10Bees) && dictA[idHit10Bees]!= 10000)
		{
			++dictA[idHit10Bees];
			
			if (dictA[idHit10Bees]>= 10)
			{
				dictA[idHit10Bees]= 10000;
			}
			
			IncrementAchievement(idHit10Bees, 1);
		}
	}
	
	public void Process10Mosquitos()
	{
		if (dictA.ContainsKey(idHit10Mosquitos) && dictA[idHit10Mosquitos]!= 10000)
		{
			++dictA[idHit10Mosquitos];
			
			if (dictA[idHit10Mosquitos]>= 10)
			{
				dictA[idHit10Mosquitos]= 10000;
			}
			
			IncrementAchievement(idHit10Mosquitos, 1);
		}
	}
	
	/// <summary>
	/// Unlocks on the first call, while the 10th, 30th, 60th and 100th counters below each count
	/// separately from 0.
	/// </summary>
	public void ProcessFirstLove()
	{
		if (dictA.ContainsKey(idFirstLove) && dictA[idFirstLove]!= 10000)
		{
			dictA[idFirstLove]= 10000;
			UnlockAchievement(idFirstLove);
		}
	}
	
	/// <summary>
	/// The love counters share no state, so one event advances only the counters whose methods are
	/// called for it.
	/// </summary>
	public void Process10thLove()
	{
		if (dictA.ContainsKey(id10thLove) && dictA[id10thLove]!= 10000)
		{
			++dictA[id10thLove];
			
			if (dictA[id10thLove]>= 10)
			{
				dictA[id10thLove]= 10000;
			}
			
			IncrementAchievement(id10thLove, 1);
		}
	}
	
	public void Process30thLove()
	{
		if (dictA.ContainsKey(id30thLove) && dictA[id30thLove]!= 10000)
		{
			++dictA[id30thLove];
			
			if (dictA[id30thLove]>= 30)
			{
				dictA[id30thLove]= 10000;
			}
			
			IncrementAchievement(id30thLove, 1);
		}
	}
	
	public void Process60thLove()
	{
		if (dictA.ContainsKey(id60thLove) && dictA[id60thLove]!= 10000)
		{
			++dictA[id60thLove];
			
			if (dictA[id60thLove]>= 60)
			{
				dictA[id60thLove]= 10000;
			}
			
			IncrementAchievement(id60thLove, 1);
		}
	}
	
	public void Process100thLove()
	{
		if (dictA.ContainsKey(id100thLove) && dictA[id100thLove]!= 10000)
		{
			++dictA[id100thLove];
			
			if (dictA[id100thLove]>= 100)
			{
				dictA[id100thLove]= 10000;
			}
			
			IncrementAchievement(id100thLove, 1);
		}
	}
	
	/// <summary>
	/// DayManager calls this when the season cycle comes back to the season it started in.
	/// </summary>
	public void Process4Season()
	{
		if (dictA.ContainsKey(id4Season) && dictA[id4Season]!= 10000)
		{
			dictA[id4Season]= 10000;
			UnlockAchievement(id4Season);
		}
	}
	
	public void ProcessRainyDay()
	{
		if (dictA.ContainsKey(idRainyDay) && dictA[idRainyDay]!= 10000)
		{
			dictA[idRainyDay]= 10000;
			UnlockAchievement(idRainyDay);
		}
	}
	
	/// <summary>
	/// The seconds achievements are one-shot; this class holds no timer, so the caller decides when
	/// each threshold has been passed.
	/// </summary>
	public void Process60Seconds()
	{
		if (dictA.ContainsKey(id60Seconds) && dictA[id60Seconds]!= 10000)
		{
			dictA[id60Seconds]= 10000;
			UnlockAchievement(id60Seconds);
		}
	}
	
	public void Process100Seconds()
	{
		if (dictA.ContainsKey(id100Seconds) && dictA[id100Seconds]!= 10000)
		{
			dictA[id100Seconds]= 10000;
			UnlockAchievement(id100Seconds);
		}
	}
	
	public void Process200Seconds()
	{
		if (dictA.ContainsKey(id200Seconds) && dictA[id200Seconds]!= 10000)
		{
			dictA[id200Seconds]= 10000;
			UnlockAchievement(id200Seconds);
		}
	}
	
	public void Process300Seconds()
	{
		if (dictA.ContainsKey(id300Seconds) && dictA[id300Seconds]!= 10000)
		{
			dictA[id300Seconds]= 10000;
			UnlockAchievement(id300Seconds);
		}
	}
	
	public void Process400Seconds()
	{
		if (dictA.ContainsKey(id400Seconds) && dictA[id400Seconds]!= 10000)
		{
			dictA[id400Seconds]= 10000;
			UnlockAchievement(id400Seconds);
		}
	}
	
	public void Process500Seconds()
	{
		if (dictA.ContainsKey(id500Seconds) && dictA[id500Seconds]!= 10000)
		{
			dictA[id500Seconds]= 10000;
			UnlockAchievement(id500Seconds);
		}
	}
	
	/// <summary>
	/// One-shot like the others: the first call unlocks, and later calls return until InitDictA
	/// resets the entry.
	/// </summary>
	public void ProcessDieIn10Seconds()
	{
		if (dictA.ContainsKey(idDieIn10Seconds) && dictA[idDieIn10Seconds]!= 10000)
		{
			dictA[idDieIn10Seconds]= 10000;
			UnlockAchievement(idDieIn10Seconds);
		}
	}

}
