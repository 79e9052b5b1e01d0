/*
 * Controls a bonus character who rises while swaying sideways, with a warning sign at the top of
 * the view whenever she is above it. OnEnable resets her for reuse. SetUpAnimResource loads her
 * animation library from Resources using HeartSpawner's last loaded index. stateIndex goes from
 * flying (0), to following the player after CollideWithPlayer (1), to sinking with the scroll
 * after StopBoostEvent (2). Update deactivates the object once she goes far above or below the
 * play area.
 */
using UnityEngine;
using System.Collections;

public class Girl : MonoBehaviour
{
	private const float SIGN_OFFSET_Y = -0.4f;
	private Transform trans = null;
	private Collider col = null;
	private tk2dSpriteAnimator anim = null;
	public AudioSource audSrcBgGirl = null;
	public Transform TransSign = null;
	private GameObject goSign = null;
	private tk2dSprite spriteSign = null;
	
	private int stateMove = 0;
	/// <summary>
	/// The side the sway acceleration points to, +1 or -1, flipped each time she crosses startPosX.
	/// </summary>
	private float accDir = 0;
	private float moveWidthHalf = 0;
	private float moveAccX = 0;
	private float moveStartVel = 0;
	private float startPosX = 0;
	private float curVelY = 0;
	private float absSpeedY = 0;
	
	private Vector3 vecTemp = Vector3.zero;
	private Vector3 vecMove = Vector3.zero;
	private Color colorTemp = Color.clear;
	
	private bool bEaten = false;
	private int stateIndex = 0;
	private bool isAppeared = false;
	private float targetPosY = 0;
	private float lastPosX = 0;
	
	private float moveSpeedRelVar = 1;

	void Awake()
	{
		trans = transform;
		col = collider;
		anim = GetComponent<tk2dSpriteAnimator>();
		goSign = TransSign.gameObject;
		spriteSign = TransSign.GetComponent<tk2dSprite>();
	}
	
	public void SetUpAnimResource()
	{
		if (anim == null)
		{
			anim = GetComponent<tk2dSpriteAnimator>();
		}
		anim.Library = (Resources.Load("tk2dSpriteAnimation/Girl" + HeartSpawner.st.lastLoadedGirlIndex + "SpriteAnimation") as GameObject).GetComponent<tk2dSpriteAnimation>();
		anim.Play("Fly");
	}
	
	void OnEnable()
	{
		isAppeared = false;
		stateIndex = 0;
		col.enabled = true;
		bEaten = false;
		accDir = Random.value < 0.5f ? -1 : 1;
		moveWidthHalf = Random.Range(0.1f, 0.5f);
		moveSpeedRelVar = Random.Range(0.3f, 0.6f);
		moveAccX = 6 * moveSpeedRelVar * moveSpeedRelVar;
		// The start speed is the speed the acceleration brings to rest over moveWidthHalf, so she
		// sways by moveWidthHalf on each side of startPosX. Example: moveSpeedRelVar 0.5 gives
		// moveAccX 1.5, and with moveWidthHalf 0.3 the start speed is sqrt(0.9), about 0.95.
		moveStartVel = Mathf.Sqrt(2 * Mathf.Abs(moveAccX) * moveWidthHalf);
		vecMove.x = moveStartVel * accDir;
		vecMove.y = Random.Range(0.5f, 1.5f);
		// The sway half-width plus a 0.2 margin keeps the whole sway inside the screen.
		startPosX = Random.Range(-(SystemManager.winHalfWidth - moveWidthHalf - 0.2f), SystemManager.winHalfWidth - moveWidthHalf - 0.2f);
		vecTemp = trans.position;
		vecTemp.x = startPosX;
		trans.position = vecTemp;
		anim.Play("Fly");
		anim.Sprite.FlipX = vecMove.x > 0 ? false : true;
		audSrcBgGirl.Play();
		goSign.SetActive(true);
		vecTemp = trans.position;
		vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + SIGN_OFFSET_Y;
		TransSign.position = vecTemp;
		spriteSign.color = Color.white;
		spriteSign.scale = Vector3.one;
	}
	
	public void CollideWithPlayer()
	{
		if (bEaten)
		{
			return;
		}
		
		bEaten = true;
		col.enabled = false;
		anim.Play("Love");
		stateIndex = 1;
		trans.parent = null;
		targetPosY = JumpPlayer.st.trans.position.y - 0.2f;
		lastPosX = trans.position.x;
		audSrcBgGirl.Stop();
	}
	
	public void StopBoostEvent()
	{
		stateIndex = 2;
		// Reparenting to the scroll object makes her move with the scrolled scene while Update
		// sinks her at 0.8 per second.
		trans.parent = SystemManager.st.transScrollObject;
	}

	void Update()
	{
		if (trans.position.y > SystemManager.winHeight * 2 || trans.position.y < SystemManager.st.curDeadPosY - SystemManager.winHalfHeight)
		{
			gameObject.SetActive(false);
			return;
		}
		
		if (stateIndex == 0)
		{
			vecMove.x += Time.deltaTime * accDir * moveAccX;
			trans.Translate(Time.deltaTime * vecMove, Space.World);
			
			// She starts at startPosX moving with the acceleration, so the first frame already
			// crosses it and turns the acceleration into braking. Each later crossing flips it
			// again.
			if ((accDir > 0 && trans.position.x > startPosX) || (accDir < 0 && trans.position.x < startPosX))
			{
				accDir *= -1;
			}
			
			if (!anim.Sprite.FlipX && vecMove.x < 0)
			{
				anim.Sprite.FlipX = true;
			}
			else if (anim.Sprite.FlipX && vecMove.x > 0)
			{
				anim.Sprite.FlipX = false;
			}
			
			if (goSign.activeSelf)
			{
				vecTemp = trans.position;
				vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + SIGN_OFFSET_Y;
				TransSign.position = vecTemp;
				
				if (!isAppeared)
				{
					if (trans.position.y < SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight)
					{
						isAppeared = true;
						StartCoroutine(CoFadeOutSign());
					}
				}
			}
			else
			{
				// If she climbs back above the top edge, the sign is restored at full size and
				// opacity so it can fade again when she next enters.
				if (trans.position.y > SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight)
				{
					isAppeared = false;
					goSign.SetActive(true);
					vecTemp = trans.position;
					vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + SIGN_OFFSET_Y;
					TransSign.position = vecTemp;
					spriteSign.color = Color.white;
					spriteSign.scale = Vector3.one;
				}
			}
		}
		else if (stateIndex == 1)
		{
			vecTemp = trans.position;
			// Eases towards a point 0.2 below the player each frame, and lastPosX turns the sprite
			// to face the way she is moving.
			vecTemp.y = Mathf.Lerp(vecTemp.y, JumpPlayer.st.trans.position.y-0.2f, Time.deltaTime * 9);
			vecTemp.x = Mathf.Lerp(vecTemp.x, JumpPlayer.st.trans.position.x, Time.deltaTime * 9);
			trans.position = vecTemp;
			
			if (!anim.Sprite.FlipX && lastPosX - vecTemp.x > 0)
			{
				anim.Sprite.FlipX = true;
			}
			else if (anim.Sprite.FlipX && lastPosX - vecTemp.x < 0)
			{
				anim.Sprite.FlipX = false;
			}
			lastPosX = vecTemp.x;
		}
		else if (stateIndex == 2)
		{
			trans.Translate(Time.deltaTime * Vector3.down * 0.8f, Space.World);
		}
	}
	
	public void SetSamePosXWithPlayer()
	{
		vecTemp = trans.position;
		vecTemp.x = JumpPlayer.st.trans.position.x;
		trans.position = vecTemp;
	}

	IEnumerator CoFadeOutSign()
	{
		while (true)
		{
			yield return null;
			
			vecTemp = spriteSign.scale;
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
