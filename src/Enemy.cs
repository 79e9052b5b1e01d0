/*
 * Drives a pooled flying enemy that is announced by a warning sign until it comes down into the
 * view. OnSpawned hides the sprite and shows the sign near the top edge of the camera view. Update
 * keeps the sign over the enemy until the enemy is about to enter the view, then reveals the
 * sprite with a season-dependent idle clip. After SetMoving it sweeps sideways between the screen
 * limits, and it is returned to the "Pool" pool near the dead line. CollideWithPlayer reports the
 * hit to the achievement counter matching TypeIndex when a social login is active.
 */
using UnityEngine;
using PathologicalGames;

/*
index 0: crow, index 1: bat, index 2: owl
*/
public class Enemy : MonoBehaviour
{
	private Transform trans = null;
	private tk2dSpriteAnimator anim = null;
	public Transform TransSign = null;
	private Collider col = null;
	public AudioSource audSrcWing = null;
	public AudioSource audSrcWarning = null;
	public int TypeIndex = 0;
	/// <summary>
	/// Copy of the inspector TypeIndex taken in Awake and restored on every spawn, because Update
	/// may rewrite TypeIndex.
	/// </summary>
	private int typeIndexBase = 0;
	
	private Vector3 vecMove = Vector3.zero;
	private Vector3 vecTemp = Vector3.zero;
	
	private bool bMovingH = false;
	private float leftLimit = 0;
	private float rightLimit = 0;
	private float direction = 0;
	private float speedH = 0;
	private float spriteHalfHeight = 0;

	void Awake()
	{
		trans = transform;
		anim = GetComponent<tk2dSpriteAnimator>();
		col = collider;
		typeIndexBase = TypeIndex;
		
		spriteHalfHeight = anim.Sprite.GetBounds().extents.y;
		// The limits keep the whole sprite on screen: with a half-width of 2.4 and a sprite extent
		// of 0.3, the centre stays between -2.1 and 2.1.
		leftLimit = -(SystemManager.winHalfWidth - anim.Sprite.GetBounds().extents.x);
		rightLimit = -leftLimit;
	}
	
	public void OnSpawned()
	{
		bMovingH = false;
		TypeIndex = typeIndexBase;
		direction = Random.value < 0.5f ? 1 : -1;
		renderer.enabled = false;
		audSrcWing.volume = 0.1f;
		audSrcWing.Play();
		TransSign.gameObject.SetActive(true);
		vecTemp = trans.position;
		vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight - 0.4f;
		TransSign.position = vecTemp;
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

	void Update()
	{
		// Despawns once the centre is less than half a sprite height above the current dead line.
		if (trans.position.y < SystemManager.st.curDeadPosY + spriteHalfHeight)
		{
			DespawnThis();
		}
		
		if (bMovingH)
		{
			trans.Translate(Time.deltaTime * vecMove * direction, Space.World);
			
			// On passing a limit the position is clamped back to it and the direction flipped, so
			// the enemy bounces between the edges.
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
		
		if (TransSign.gameObject.activeSelf)
		{
			vecTemp = trans.position;
			vecTemp.y = SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight - 0.35f;
			TransSign.position = vecTemp;
			
			// The sign gives way once the enemy is within half its height of the top edge of the
			// view, which is when its lower edge starts to enter.
			if (trans.position.y < SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight + spriteHalfHeight)
			{
				TransSign.gameObject.SetActive(false);
				renderer.enabled = true;
				if (DayManager.st.stateSeason == 3)
				{
					anim.Play("EnemyWinter" + TypeIndex + "_Idle");
				}
				else
				{
					// Outside winter, index 2 is rewritten to 0 until the next spawn. This changes both
					// the clip played and which achievement CollideWithPlayer counts.
					if (TypeIndex == 2)
					{
						TypeIndex = 0;
					}
					anim.Play("Enemy" + TypeIndex + "_Idle");
				}
				audSrcWing.volume = 0.3f;
				audSrcWing.Play();
			}
		}
	}
}
