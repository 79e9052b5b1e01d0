/*
 * Runs the background's day/night cycle and season rotation during play. Update moves stateDay
 * through 0, 1, 10 and 11: after 30 seconds of play time, ChangeDay starts a 4-second blend toward
 * or away from the night tint. Stars fade around the halfway point, rain may start when a blend
 * ends, and the return to day begins a season change. The season itself only advances when
 * CompleteChangeSeason is called after ChangeSeason, and that step also triggers the four-season
 * achievement. Start and Init both reset the cycle and pick a random starting season.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Values of DayManager.stateDay: 0 is day and 11 the change back to day.
/// </summary>
public enum StateIndex_Day { Bright = 0, Last = 11 }

public class DayManager : MonoBehaviour
{
	public static DayManager st;
	
	public GameObject CloudsRoot;
	
	public tk2dSprite[] spritesBg;
	public tk2dSprite spriteBgMain;
	
	public tk2dSprite spriteLand;
	
	public BgLayerVerticalMoveSeason[] scriptsBLVMS;
	
	public Transform Prefab_BgStar;
	
	[HideInInspector]
	public int stateDay;	//0(Day), 1(Night change start), 10(Night), 11(Day change start)
	
	[HideInInspector]
	public float timerChangeDay;
	
	[HideInInspector]
	public float timeChange;
	
	private UnityEngine.Vector3 vecTemp= UnityEngine.Vector3.zero;
	
	/// <summary>
	/// Tint at full night; the fades blend toward it using its difference from white, which is
	/// stored in colorSub.
	/// </summary>
	UnityEngine.Color colorNight= new UnityEngine.Color(0.52f, 0.50f, 0.74f, 1.0f);
	UnityEngine.Color colorSub= UnityEngine.Color.clear;
	private float dayTime= 30f;
	private float nightTime= 30f;
	
	/// <summary>
	/// Value of SystemManager.st.timerPlay when the last transition began; the day and night
	/// lengths are measured from this value.
	/// </summary>
	private float lastChangeDayTime;
	
	public int stateSeason;
	private int stateChangeSeason;	//0(), 1(Change start)
	
	private float timerChangeSeason;
	private float seasonChangeTime= 4f;
	private float fadeSpeed;
	private int seasonSpriteNum= 12;
	
	public GameObject[] GoBgStars;
	private BgStar[] scriptsBS;
	private bool isShowingBgStar;
	
	private UnityEngine.Color colorTemp= UnityEngine.Color.white;
	private UnityEngine.Color colorSideBase= new UnityEngine.Color(1.0f, 1.0f, 1.0f, 0.8f);
	
	[HideInInspector]
	public float halfTimeChange;
	private float rateAlpha;
	/// <summary>
	/// Season picked at the start; reaching it again after four completed changes earns the
	/// four-season achievement.
	/// </summary>
	private int startSeasonIndex;
	private int bgStarsNum;
	
	void Awake()
	{
		st= this;
		
		timeChange= 4f;
		halfTimeChange= timeChange * 0.5f;
		// With an alpha of 0.8 over 4 seconds, this gives 0.2 per second, which ChangeSeason
		// passes to each layer.
		fadeSpeed= colorSideBase.a / seasonChangeTime;
		
		bgStarsNum= GoBgStars.Length;
		// Sized once here and filled by SetStartRandomSeason, so Start must run before any star
		// coroutine touches the array.
		scriptsBS= new BgStar[bgStarsNum];
	}
	
	void Start()
	{
		stateDay= 0;
		lastChangeDayTime= 0;
		
		for(int i= 0; i< spritesBg.Length; ++i)
		{
			spritesBg[i].color= UnityEngine.Color.white;
		}
		spriteBgMain.color= UnityEngine.Color.white;
		
		// season
		SetStartRandomSeason();
	}
	
	public void Init()
	{
		stateDay= 0;
		lastChangeDayTime= 0;
		
		for(int i= 0; i< spritesBg.Length; ++i)
		{
			spritesBg[i].color= UnityEngine.Color.white;
		}
		spriteBgMain.color= UnityEngine.Color.white;
		
		// season
		SetStartRandomSeason();
	}
	
	private void SetStartRandomSeason()
	{
		// Integer Range excludes its upper bound, so the season is 0, 1, 2 or 3.
		stateSeason= UnityEngine.Random.Range(0, 4);
		startSeasonIndex= stateSeason;
		
		stateChangeSeason= 0;
		spriteLand.SetSprite("Land"+stateSeason);
		
		for(int i= 0; i < scriptsBLVMS.Length; ++i)
		{
			scriptsBLVMS[i].Init(stateSeason);
		}
		
		FloatingsSpawner.st.SetUpSeason(stateSeason);
		SoundManager.st.PlaySurrounding(stateSeason);
		
		// Stopping by name works because both coroutines are started by name; without this, a star
		// coroutine from the previous run could switch stars back on after the reset.
		StopCoroutine("CoActiveBgStars");
		StopCoroutine("CoDeactiveBgStars");
		
		isShowingBgStar= false;
		for(int i= 0; i < GoBgStars.Length; ++i)
		{
			scriptsBS[i]= GoBgStars[i].GetComponent<BgStar>();
			GoBgStars[i].SetActive(false);
		}
	}
	
	public void ChangeDay()
	{
		// A transition can start only from a stable state; a call made mid-blend is ignored.
		if(stateDay != 0 && stateDay != 10) return;
		
		timerChangeDay= 0;
		
		if(stateDay == 0)
		{
			// colorNight minus white is (-0.48, -0.50, -0.26, 0), so white plus this times a
			// factor of 0 to 1 fades to colorNight and leaves alpha at 1.
			colorSub= colorNight - UnityEngine.Color.white;
		}
		else if(stateDay == 10)
		{
			colorSub= UnityEngine.Color.white - colorNight;
		}
		
		// DontRequireReceiver lets clouds without a ChangeDay method be skipped instead of raising
		// errors.
		CloudsRoot.BroadcastMessage("ChangeDay", SendMessageOptions.DontRequireReceiver);
		
		++stateDay;
	}
	
	public void ChangeSeason()
	{
		timerChangeSeason= 0f;
		
		stateChangeSeason= 1;
		
		for(int i= 0; i < scriptsBLVMS.Length; ++i)
		{
			scriptsBLVMS[i].ChangeSeason(fadeSpeed);
		}
		
		// The spawner switches to the next season right away, while stateSeason waits for
		// CompleteChangeSeason.
		FloatingsSpawner.st.SetUpSeason((stateSeason+ 1) % 4);
	}
	
	void Update()
	{
		if (SystemManager.st.systemState != SystemState.Play && SystemManager.st.systemState != SystemState.PlayEnd)
			return;
		
		if((stateDay == 0 && SystemManager.st.timerPlay- lastChangeDayTime > dayTime) ||
			(stateDay == 10 && SystemManager.st.timerPlay- lastChangeDayTime > nightTime))
		{
			lastChangeDayTime= SystemManager.st.timerPlay;
			
			ChangeDay();
		}
		
		// day
		if(stateDay == 1)
		{
			//day -> night
			timerChangeDay += Time.deltaTime;
			
			if(timerChangeDay > timeChange)
			{
				// Clamping makes the blend factor exactly 1 on the frame the state flips, so the
				// colour lands precisely on its target.
				timerChangeDay= timeChange;
				stateDay= 10;
				
				// start raining
				if(stateSeason != 3 && UnityEngine.Random.value < 0.6f)
				{
					RainManager.st.SetRaining();
				}
			}
			
			// bg color
			for(int i= 0; i< spritesBg.Length; ++i)
			{
				spritesBg[i].color= UnityEngine.Color.white + colorSub * (timerChangeDay / timeChange);
			}
			spriteBgMain.color= spritesBg[0].color;
			
			// Example with timeChange 4: stars switch on once t passes 2 s, then rateAlpha rises
			// as (t - 2) / 2, reaching 0.5 at 3 s and 1 at the end.
			if(!isShowingBgStar && timerChangeDay > halfTimeChange)
			{
				isShowingBgStar= true;
				StartCoroutine("CoActiveBgStars");
			}
			else if(isShowingBgStar)
			{
				rateAlpha= (timerChangeDay- halfTimeChange) / halfTimeChange;
				
				for(int i= 0; i < scriptsBS.Length; ++i)
				{
					scriptsBS[i].SetRateAlpha(rateAlpha);
				}
			}
		}
		// night
		else if(stateDay == 11)
		{
			//night -> day
			timerChangeDay += Time.deltaTime;
			
			if(timerChangeDay > timeChange)
			{
				timerChangeDay= timeChange;
				stateDay= 0;
				
				// start raining
				if(stateSeason != 2 && UnityEngine.Random.value < 0.6f)
				{
					RainManager.st.SetRaining();
				}
				
				ChangeSeason();
			}
			
			// bg color
			for(int i= 0; i< spritesBg.Length; ++i)
			{
				spritesBg[i].color= colorNight + colorSub * (timerChangeDay / timeChange);
			}
			spriteBgMain.color= spritesBg[0].color;
			
			if(isShowingBgStar && timerChangeDay > halfTimeChange)
			{
				isShowingBgStar= false;
				StartCoroutine("CoDeactiveBgStars");
			}
			else if(isShowingBgStar)
			{
				// During the return to day, alpha falls from 1 at t = 0 to 0 at 2 s, and then the
				// stars are switched off.
				rateAlpha= (halfTimeChange- timerChangeDay) / halfTimeChange;
				
				for(int i= 0; i < scriptsBS.Length; ++i)
				{
					scriptsBS[i].SetRateAlpha(rateAlpha);
				}
			}
		}
	}
	
	public void CompleteChangeSeason()
	{
		// Ignored unless ChangeSeason has left a change pending, so repeated calls advance the
		// season only once.
		if(stateChangeSeason != 1) return;
		
		stateChangeSeason= 0;
		stateSeason= (stateSeason+ 1) % 4;
		
		if(SystemManager.st.IsSocialLoggedIn())
		{
			// Example: a start of 2 steps through 3, 0 and 1, and reaches 2 again on the fourth
			// change.
			if(stateSeason == startSeasonIndex)
			{
				AchievementManager.st.Process4Season();
			}
		}
		
		SoundManager.st.PlaySurrounding(stateSeason);
	}
	
	IEnumerator CoActiveBgStars()
	{
		int i;
		
		for(i= 0; i < bgStarsNum; ++i)
		{
			// Activates one star per frame, each starting at alpha 0 so that Update can fade it in
			// through SetRateAlpha.
			yield return null;
			
			scriptsBS[i].SetRateAlpha(0f);
			GoBgStars[i].SetActive(true);
		}
	}
	
	IEnumerator CoDeactiveBgStars()
	{
		int i;
		
		for(i= 0; i < bgStarsNum; ++i)
		{
			yield return null;
			GoBgStars[i].SetActive(false);
		}
	}
}
