/*
 * Controls the player bird. Each frame in Play or PlayEnd, playerSpeed decays and sets the scroll
 * speed, horizontal input moves the bird within the screen edges, and the sprite flips direction
 * with some hysteresis. Star triggers raise playerSpeed to a floor and start a looping eat
 * animation that returns to Jumping. PlayEndToMainMenu resets position, facing, sound indices and
 * speed, and Start calls it for the initial state.
 */
using UnityEngine;

public enum PlayerState
{
	JumpUp,
	FallDown, 
	Die,
	Caching,
	Num
};

public class FlyPlayer : MonoBehaviour {
	#region Static
	public static FlyPlayer st;

	#endregion
	
	#region Private
	[HideInInspector]
	public Transform trans;

	int characterIndex;

	bool bAnimEat;

	int countEatAnim;
	
	/// <summary>
	/// turningPosX holds the furthest x reached in the current facing direction. The sprite flips
	/// once the bird moves back more than TURNING_POSX from it.
	/// </summary>
	float turningPosX;
	const float TURNING_POSX = 0.15625f;

	const int CHARACTER_NUM = 1;

	const float CHARACTER_SPRITE_HALFWIDTH = 0.14f;

	float spriteDirection;

	int lastJumpSoundIdx;
	int lastPeepSoundIdx;

	#endregion

	#region Public
	public tk2dSpriteAnimator animPlayer;

	public Transform[] Prefabs_SoundPeep;
	
	public Transform Prefab_SoundMediumPeep;
	
	public Transform Prefab_SoundRainbowStar;
	
	public PlayerState playerState;

	[HideInInspector]
	public Vector3 vecMove = Vector3.zero;

	Vector3 vecTemp = Vector3.zero;
	Vector3 startPos = Vector3.zero;

	/// <summary>
	/// A positive playerSpeed adds to the scroll speed.
	/// </summary>
	float playerSpeed;
	
	float maxVelX = 5.0f * 1.25f;

	float scrollBaseSpeed = 1.0f;

	float startPlayerSpeed = 10.0f;
	
	/// <summary>
	/// Both rates are -4.5, so the decay is the same on either side of zero.
	/// </summary>
	float jumpAccY = -4.5f;
	float fallAccY = -4.5f;

	/// <summary>
	/// jumpVel and jumpMiddleVel are the floors that stars of type 0 and 1 raise playerSpeed to.
	/// </summary>
	float jumpVel = 3.0f;
	float jumpMiddleVel = 6.0f;

	bool bJumpMore;

	float testJumpStartPos;
	
	#endregion
	
	void Awake()
	{
		st = this;
		trans = transform;
	}
	
	// Use this for initialization
	void Start()
	{
		startPos = trans.position;
		PlayEndToMainMenu();
	}
	public void MainMenuToPlay()
	{
		StartPlay();
	}
	public void StartPlay()
	{
		animPlayer.renderer.enabled = true;
		PlayAnim("Jumping");
	}
	public void MainMenuToReady()
	{
	}
	public void ReadyToPlay()
	{
	}
	public void PlayToPlayEnd()
	{
	}
	public void PlayEndToMainMenu()
	{
		playerState = PlayerState.JumpUp;
		trans.position = startPos;
		animPlayer.renderer.enabled = false;
		spriteDirection = 1.0f;
		turningPosX = trans.position.x;
		animPlayer.Sprite.FlipX = false;
		vecMove.x = 0.0f; // 죽고 난 다음에 키 입력으로 인한 움직임을 초기화시켜준다		
		bAnimEat = false;
		lastJumpSoundIdx = 0;
		lastPeepSoundIdx = 0;
		
		playerSpeed = startPlayerSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		if( SystemManager.st.systemState != SystemState.Play && SystemManager.st.systemState != SystemState.PlayEnd )
		{
			return;
		}
		
		// For example, the starting speed of 10 gives a scroll speed of 11. When playerSpeed is
		// zero or less, scrolling stays at the base speed of 1.
		if( playerSpeed > 0.0f )
		{
			SystemManager.st.curScrollSpeed = scrollBaseSpeed + playerSpeed;
		}
		else
		{
			SystemManager.st.curScrollSpeed = scrollBaseSpeed;
		}

		// From 10, playerSpeed reaches zero after about 2.2 seconds and keeps going negative until
		// a star resets it.
		if( playerSpeed > 0.0f )
		{
			playerSpeed += Time.deltaTime * jumpAccY;
		}
		else
		{
			playerSpeed += Time.deltaTime * fallAccY;
		}
		
		// Only x is set here: input times 6.25 units per second.
		vecMove.x = InputManager.st.inputH * maxVelX;
		trans.Translate(Time.deltaTime * vecMove, Space.World);
		
		// The bird is clamped half a sprite width inside each edge, and the turning point moves to
		// the clamp so flip distance is measured from there.
		if( trans.position.x < -SystemManager.winHalfWidth + CHARACTER_SPRITE_HALFWIDTH )
		{
			vecTemp = trans.position;
			vecTemp.x = -SystemManager.winHalfWidth + CHARACTER_SPRITE_HALFWIDTH;
			turningPosX = vecTemp.x;
			trans.position = vecTemp;
		}
		else if( trans.position.x > SystemManager.winHalfWidth - CHARACTER_SPRITE_HALFWIDTH )
		{
			vecTemp = trans.position;
			vecTemp.x = SystemManager.winHalfWidth - CHARACTER_SPRITE_HALFWIDTH;
			turningPosX = vecTemp.x;
			trans.position = vecTemp;
		}
		
		// Example: facing right with turningPosX at 1.0, moving back to 0.9 keeps the facing,
		// because the threshold is 0.84375. Reaching 0.8 flips the sprite left and makes 0.8 the
		// new turning point.
		if( spriteDirection == 1.0f )
		{
			if( turningPosX < trans.position.x )
			{
				turningPosX = trans.position.x;
			}
			if( trans.position.x < turningPosX - TURNING_POSX )
			{
				animPlayer.Sprite.FlipX = true;
				turningPosX = trans.position.x;
				spriteDirection = -1.0f;
			}
		}
		else if( spriteDirection == -1.0f )
		{
			if( turningPosX > trans.position.x )
			{
				turningPosX = trans.position.x;
			}
			if( trans.position.x > turningPosX + TURNING_POSX )
			{
				animPlayer.Sprite.FlipX = false;
				turningPosX = trans.position.x;
				spriteDirection = 1.0f;
			}
		}
		
	}
	
	void SetDieByEnemy()
	{
		playerState = PlayerState.Die;

		SoundManager.st.PlayDieByEnemy();
	}
	void SetDieOnBottom()
	{
		playerState = PlayerState.Die;
		
		SoundManager.st.PlayDieOnBottom();
	}
	
	/// <summary>
	/// Maps Jumping, Eat and Falling to per-character clip names, and only Eat installs a
	/// completion callback. Other names are used as given, and an unknown clip returns early
	/// without stopping the current animation.
	/// </summary>
	public void PlayAnim(string animName)
	{
		if( animName == "Jumping" )
		{
			animName = "Bird" + characterIndex + "_Jumping";
			animPlayer.AnimationCompleted = null;
		}
		else if( animName == "Eat" )
		{
			animName = "Bird" + characterIndex + "_Eat";
			animPlayer.AnimationCompleted = EatCompleteDelegate;
		}
		else if( animName == "Falling" )
		{
			animName = "Bird" + characterIndex + "_Falling";
			animPlayer.AnimationCompleted = null;
		}
		
		if( animPlayer.GetClipIdByName(animName) == -1 )
		{
			return;
		}
		
		animPlayer.Stop();
		animPlayer.Play(animName);
	}

	/// <summary>
	/// countEatAnim counts completed eat clips. The clip replays until six have completed, then the
	/// bird returns to Jumping.
	/// </summary>
	void EatCompleteDelegate(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip)
	{
		countEatAnim ++;
		
		if( countEatAnim < 6 )
		{
			animPlayer.Play();
		}
		else
		{
			countEatAnim = 0;
			bAnimEat = false;
			
			PlayAnim("Jumping");
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if( playerState == PlayerState.Die ) return;
		
		if( other.tag == "Star" )
		{
			// CollideWithPlayer supplies the star type. -1 ends the collision early, and 0 and 1
			// give a boost.
			CollideWithStar( other.GetComponent<Star>().CollideWithPlayer() );
		}
	}

	/// <summary>
	/// A star can only raise playerSpeed to its floor and never lowers it, so bJumpMore is true
	/// only when speed actually rose. Indices other than -1, 0 and 1 give no boost but still start
	/// the eat animation.
	/// </summary>
	void CollideWithStar (int starTypeIndex) {
		bJumpMore = false;
		if( starTypeIndex == -1 )
		{
			return;
		}
		if( starTypeIndex == 0 )
		{
			if( playerSpeed < jumpVel )
			{
				playerSpeed = jumpVel;
				bJumpMore = true;
			}
			
			// This alternates between 0 and 1, so Prefabs_SoundPeep needs at least two entries.
			lastPeepSoundIdx = (lastPeepSoundIdx + 1) %2;
			
			PoolManager.Pools["Sound"].Spawn(Prefabs_SoundPeep[lastPeepSoundIdx]);
			
		}
		else if( starTypeIndex == 1 )
		{
			if( playerSpeed < jumpMiddleVel )
			{
				playerSpeed = jumpMiddleVel;
				bJumpMore = true;
			}
			
			PoolManager.Pools["Sound"].Spawn(Prefab_SoundMediumPeep);
		}
		
		if( bJumpMore && playerState != PlayerState.JumpUp )
		{
			playerState = PlayerState.JumpUp;
		}
		
		// While the eat loop is running, further stars do not restart it or reset its count.
		if( bAnimEat == false )
		{
			bAnimEat = true;
			countEatAnim = 0;
			
			PlayAnim("Eat");
		}
	}
}
