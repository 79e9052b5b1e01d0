/*
 * Drives a pooled flying enemy whose kind is chosen only as it enters the view. OnSpawned hides
 * the sprite and pins a warning sign near the top of the view. When the enemy comes within half
 * its height of the top edge, Update fades the sign and picks the kind: a bat after SetBat, a
 * cloud replacement during rain, or otherwise a crow, owl or bat according to the day state and
 * season. SetMoving enables the sideways bounce, and CollideWithPlayer reports the kind to the
 * achievement counters when a social login is active.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

/*
index 0: crow, index 1: bat, index 2: owl
*/
public class EnemyNew : MonoBehaviour
{
	private const float WARNING_OFFSET_Y = -0.4f;
	private Transform trans = null;
	private tk2dSpriteAnimator anim = null;
	public Transform TransSign = null;
	private GameObject goSign = null;
	private tk2dSprite spriteSign = null;
	private Collider col = null;
	public AudioSource audSrcWing = null;
	public AudioSource audSrcWarning = null;
	public int TypeIndex = 0;
	
	private Vector3 vecMove = Vector3.zero;
	private Vector3 vecTemp = Vector3.zero;
	private Color colorTemp = Color.clear;
	
	private bool bMovingH = false;
	private float leftLimit = 0;
	private float rightLimit = 0;
	private float direction = 0;
	private float speedH = 0;
	private float spriteHalfHeight = 0;
	
	private bool isAppeared = false;
	
	public Transform Prefab_Cloud = null;
	private bool isBat = false;
	private Transform transTemp = null;
	
	void Awake()
	{
		trans = transform;
		anim = GetComponent<tk2dSpriteAnimator>();
		col = collider;
		
		goSign = TransSign.gameObject;
		spriteSign = TransSign.GetComponent<tk2dSprite>();
		
		spriteHalfHeight = anim.Sprite.GetBounds().extents.y;
		leftLimit = -(SystemManager.winHalfWidth - anim.Sprite.GetBounds().extents.x);
		rightLimit = -leftLimit;
	}
	
	public void OnSpawned()
	{
		isAppeared = false;
		isBat = false;
		bMovingH = false;
		direction = Random.value < 0.5f ? 1 : -1;
		renderer.enabled = false;
		audSrcWing.volume = 0.1f;
		audSrcWing.Play();
		
		goSign.SetActive(true);
		vecTemp = trans.position;
		vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + WARNING_OFFSET_Y;
		TransSign.position = vecTemp;
		spriteSign.color = Color.white;
		spriteSign.scale = Vector3.one;
		spriteHalfHeight = anim.Sprite.GetBounds().extents.y;
		
		audSrcWarning.Play();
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
	}
	
	public void CollideWithPlayer()
	{
		if (SystemManager.st.IsSocialLoggedIn())
		{
			if (TypeIndex == 0)
			{
				AchievementManager.st.Process10Crows();
			}
			else if (TypeIndex == 1)
			{
				AchievementManager.st.Process10Bats();
			}
			else if (TypeIndex == 2)
			{
				AchievementManager.st.Process10Owls();
			}
		}
	}
	
	/// <summary>
	/// Takes effect only if called before the enemy reaches the view, since OnSpawned clears isBat.
	/// </summary>
	public void SetBat()
	{
		isBat = true;
		TypeIndex = 1;
	}
	
	void Update()
	{
		if (trans.position.y < SystemManager.st.curDeadPosY + spriteHalfHeight)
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
		
		if (goSign.activeSelf)
		{
			vecTemp = trans.position;
			vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + WARNING_OFFSET_Y;
			TransSign.position = vecTemp;
			
			if (!isAppeared)
			{
				// Runs once per spawn because isAppeared is set straight away.
				if (trans.position.y < SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + spriteHalfHeight)
				{
					isAppeared = true;
					StartCoroutine(CoFadeOutSign());
					
					if (isBat)
					{
						TypeIndex = 1;
						anim.Play("Enemy" + TypeIndex + "_Idle");
					}
					else
					{
						// In rain the enemy is swapped for a cloud with the same position, parent
						// and speed. This enemy is then despawned and Update returns, so the
						// reveal steps below are skipped.
						if (RainManager.st.isRaining)
						{
							transTemp = PoolManager.Pools["Pool"].Spawn(Prefab_Cloud, trans.position, Quaternion.identity);
							transTemp.parent = trans.parent;
							transTemp.GetComponent<EnemyCloud>().SpawnedByEnemy(speedH);
							PoolManager.Pools["Pool"].Despawn(trans);
							return;
						}
						else
						{
							// The Bright and Last day states give a crow, or in winter
							// (stateSeason 3) a crow or an owl with even odds. Any other day state
							// gives a bat.
							if (DayManager.st.stateDay == (int)StateIndex_Day.Bright || DayManager.st.stateDay == (int)StateIndex_Day.Last)
							{
								if (DayManager.st.stateSeason == 3)
								{
									TypeIndex = Random.value < 0.5f ? 0 : 2;
									anim.Play("EnemyWinter" + TypeIndex + "_Idle");
								}
								else
								{
									TypeIndex = 0;
									anim.Play("Enemy" + TypeIndex + "_Idle");
								}
							}
							else
							{
								TypeIndex = 1;
								anim.Play("Enemy" + TypeIndex + "_Idle");
							}
						}
					}
					
					renderer.enabled = true;
					audSrcWing.volume = 0.3f;
					audSrcWing.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Grows the sign and fades it by 6 units per second until it is transparent, about a sixth of
	/// a second, then deactivates it.
	/// </summary>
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
