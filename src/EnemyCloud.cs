/*
 * Drives a pooled storm cloud that drifts with a warning sign and strikes lightning on its own
 * timer. The sign tracks the cloud near the top of the view and fades once the cloud passes the
 * top edge. A timer starts a run of thunder clips. ThunderCompleteDelegate counts the finished
 * clips and, on the fourth, starts a bolt, which Update holds and then fades through stateThunder.
 * ThunderEndCompleteDelegate then returns the cloud to idle. RunThunder strikes at once, and
 * SpawnedByEnemy sets up a cloud that takes the place of an enemy already in view.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class EnemyCloud : MonoBehaviour
{
	private const float WARNING_OFFSET_Y = -0.4f;
	private Transform trans = null;
	private tk2dSpriteAnimator anim = null;
	private Collider col = null;
	public tk2dSprite spriteThunder = null;
	
	public Transform TransSign = null;
	private GameObject goSign = null;
	private tk2dSprite spriteSign = null;
	
	public Transform Prefab_SoundThunder = null;
	public AudioSource audSrcWarning = null;
	
	private Vector3 vecMove = Vector3.zero;
	private Vector3 vecTemp = Vector3.zero;
	private Color colorTemp = Color.white;
	
	private bool bMovingH = false;
	private float leftLimit = 0;
	private float rightLimit = 0;
	private float direction = 0;
	private float speedH = 0;
	private float spriteHeight = 0;
	
	private bool isAppeared = false;
	private int stateIndex = 0;
	private float timerState = 0;
	private float nextTimeThunder = 0;
	
	/// <summary>
	/// 0 means the bolt is hidden, 1 means it is shown at full alpha for 0.1 seconds, and 2 means
	/// it is fading out.
	/// </summary>
	private int stateThunder = 0;
	private float timerThunder = 0;
	
	private int countAnim = 0;
	
	void Awake()
	{
		trans = transform;
		anim = GetComponent<tk2dSpriteAnimator>();
		goSign = TransSign.gameObject;
		spriteSign = TransSign.GetComponent<tk2dSprite>();
		col = collider;
		
		spriteHeight = anim.Sprite.GetBounds().size.y;
		leftLimit = -(SystemManager.winHalfWidth - anim.Sprite.GetBounds().extents.x);
		rightLimit = -leftLimit;
	}
	
	public void OnSpawned()
	{
		isAppeared = false;
		bMovingH = false;
		direction = Random.value < 0.5f ? 1 : -1;
		
		anim.Play();
		// Clears any completion callback left from an earlier life so a previous thunder run
		// cannot continue into this spawn.
		anim.AnimationCompleted = null;
		countAnim = 0;
		
		spriteThunder.renderer.enabled = false;
		anim.Play("Cloud_Idle");
		goSign.SetActive(true);
		vecTemp = trans.position;
		vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + WARNING_OFFSET_Y;
		TransSign.position = vecTemp;
		spriteSign.color = Color.white;
		spriteSign.scale = Vector3.one;
	}
	
	private void DespawnThis()
	{
		PoolManager.Pools["Pool"].Despawn(trans);
	}
	
	public void SetMoving(float _speedH)
	{
		bMovingH = true;
		speedH = _speedH;
		vecMove.x = _speedH;
		
		audSrcWarning.Play();
	}
	
	/// <summary>
	/// Plays no warning sound, marks the cloud as already appeared and hides the sign; the
	/// direction chosen in OnSpawned is kept.
	/// </summary>
	public void SpawnedByEnemy(float _speedH)
	{
		isAppeared = true;
		bMovingH = true;
		speedH = _speedH;
		vecMove.x = _speedH;
		goSign.SetActive(false);
	}
	
	void Update()
	{
		// Despawns only when the whole sprite height lies below the dead line.
		if (trans.position.y < SystemManager.st.curDeadPosY - spriteHeight)
		{
			DespawnThis();
		}
		
		if (bMovingH)
		{
			trans.Translate(Time.deltaTime * vecMove * direction, Space.World);
			
			if (direction == 1)
			{
				if (trans.position.x > rightLimit)
				{
					vecTemp = trans.position;
					vecTemp.x = rightLimit;
					trans.position = vecTemp;
					direction *= -1;
				}
			}
			else if (direction == -1)
			{
				if (trans.position.x < leftLimit)
				{
					vecTemp = trans.position;
					vecTemp.x = leftLimit;
					trans.position = vecTemp;
					direction *= -1;
				}
			}
		}
		
		timerState += Time.deltaTime;
		// On a fresh instance nextTimeThunder is 0, so the first run starts almost at once. Each
		// later run starts 1.5 to 3 seconds after the previous one.
		if (timerState > nextTimeThunder)
		{
			timerState = 0;
			nextTimeThunder = Random.Range(1.5f, 3f);
			anim.Stop();
			anim.Play("Cloud_Thunder");
			anim.AnimationCompleted = ThunderCompleteDelegate;
		}
		
		if (stateThunder == 1)
		{
			timerThunder += Time.deltaTime;
			if (timerThunder > 0.1f)
			{
				timerThunder = 0;
				stateThunder = 2;
			}
		}
		else if (stateThunder == 2)
		{
			colorTemp = spriteThunder.color;
			colorTemp.a -= Time.deltaTime * 6.5f;
			spriteThunder.color = colorTemp;
			// At 6.5 alpha per second, the fade from 1 to 0 takes about 0.15 seconds.
			if (spriteThunder.color.a <= 0)
			{
				stateThunder = 0;
				spriteThunder.renderer.enabled = false;
			}
		}
		
		if (goSign.activeSelf)
		{
			vecTemp = trans.position;
			vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + WARNING_OFFSET_Y;
			TransSign.position = vecTemp;
			
			if (!isAppeared)
			{
				// The cloud's sign fades as soon as its centre passes the top edge, without the
				// half-height allowance the enemies use.
				if (trans.position.y < SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight)
				{
					isAppeared = true;
					StartCoroutine(CoFadeOutSign());
				}
			}
		}
	}
	
	public void RunThunder()
	{
		countAnim = 0;
		anim.AnimationCompleted = null;
		stateThunder = 1;
		timerThunder = 0;
		spriteThunder.renderer.enabled = true;
		spriteThunder.color = Color.white;
		// Always plays the sound and the white screen effect, unlike the timed strike, which
		// checks the height first.
		PoolManager.Pools["Sound"].Spawn(Prefab_SoundThunder);
		WhiteScreen.st.RunEffect();
		
		anim.Stop();
		anim.Play("Cloud_Thunder");
		anim.AnimationCompleted = ThunderEndCompleteDelegate;
		
		if (SystemManager.st.IsSocialLoggedIn())
		{
			AchievementManager.st.Process10Clouds();
		}
	}
	
	private void ThunderCompleteDelegate(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip)
	{
		countAnim++;
		// The fourth completion launches the bolt and plays the clip once more. When that play
		// ends, ThunderEndCompleteDelegate switches to idle, so a run shows the clip five times.
		if (countAnim > 3)
		{
			countAnim = 0;
			anim.AnimationCompleted = ThunderEndCompleteDelegate;
			stateThunder = 1;
			timerThunder = 0;
			spriteThunder.renderer.enabled = true;
			spriteThunder.color = Color.white;
			
			// The sound and the screen flash play only while the cloud is below winHeight.
			if (trans.position.y < SystemManager.winHeight)
			{
				PoolManager.Pools["Sound"].Spawn(Prefab_SoundThunder);
				WhiteScreen.st.RunEffect();
			}
		}
		anim.Play("Cloud_Thunder");
	}
	
	private void ThunderEndCompleteDelegate(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip)
	{
		anim.AnimationCompleted = null;
		anim.Play("Cloud_Idle");
	}
	
	IEnumerator CoFadeOutSign()
	{
		while (true)
		{
			yield return null;
			
			vecTemp = spriteSign.scale;
			// Scale grows and alpha drops by 6 per second, so the sign ends after about a sixth of
			// a second at roughly twice its size. Nothing changes until the frame after the
			// coroutine starts.
			vecTemp.x += Time.deltaTime * 6;
			vecTemp.y = vecTemp.x;
			spriteSign.scale = vecTemp;
			colorTemp = spriteSign.color;
			colorTemp.a -= Time.deltaTime * 6;
			spriteSign.color = colorTemp;
			if (colorTemp.a <= 0)
			{
				goSign.SetActive(false);
				break;
			}
		}
	}
}
