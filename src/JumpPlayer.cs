/*
 * Drives the player character of a vertical jumping game. During Play or PlayEnd, Update counts
 * down a play timer, integrates vertical velocity, moves the transform, scrolls ScrollObject when
 * the player passes fixed screen limits, wraps the player horizontally and flips the sprite to
 * match its direction. Trigger collisions with stars, lines, girls and enemies set new jump
 * speeds, add or remove play time through an animated target (statePlayTimer, targetTime), and
 * start boost mode or hit effects. PlayAnim picks clips according to the flags isWithGirl,
 * bAnimHit, bAnimLine and bAnimEye, and LateUpdate fades a dark overlay copy of the body and wing
 * sprites. Awake caches values that PlayEndToMainMenu needs to reset a run, and Start then calls
 * it.
 */
using UnityEngine;
using System.Collections;

public class JumpPlayer : MonoBehaviour {

			/// <summary>
			/// Distance the player must move back against its facing direction, measured from the
			/// furthest x reached, before the sprite flips.
			/// </summary>
			private const float TURNING_POSX = 0.07f;
			/// <summary>
			/// Multiplies InputManager.st.inputH each frame to give the horizontal speed directly,
			/// with no inertia.
			/// </summary>
			private float maxVelX = 8f;
			/// <summary>
			/// Set in Awake to 65% of maxVelX (8 * 0.65 = 5.2); pickups are skipped while the
			/// horizontal speed is beyond this.
			/// </summary>
			float limitVelX;
			/// <summary>
			/// Enters jumpAccY squared, so it scales every jump speed derived from it.
			/// </summary>
			float jumpSpeedRelVar = 1;
			private float jumpUpTime = 0.7f;
			
			
			/// <summary>
			/// Assigned to this instance in Awake.
			/// </summary>
			public static JumpPlayer st;
			
			[HideInInspector] public Transform trans;
			public tk2dSpriteAnimator animBody;
			public tk2dSpriteAnimator animWing;
			public tk2dSprite spriteWhiteBody;
			public tk2dSprite spriteWhiteWing;
			/// <summary>
			/// Applied to the overlay sprites in TurnOnAnimEffect and LateUpdate; reloaded by
			/// SetUpAnimResources whenever the body or wing changes.
			/// </summary>
			Material matECPlayerBody = null;
			Material matECPlayerWing = null;

			public Transform transAnimRoot;
			public GameObject DieRing;
			public Transform Prefab_SoundHeart;
			public Transform Prefab_SoundMelody;
			public Transform Prefab_SoundMiddleStar;
			public Transform ScrollObject;
			public GameObject EffectLight;
			
             public DisplayTime scriptDT_PlayTimer;
	         public FadeEffectTimer scriptFET_PlayTimer;
			/// <summary>
			/// Exclusive upper bound for Random.Range in randomCharacterIndex; with 1, every roll
			/// is 0.
			/// </summary>
			const int CHARACTER_NUM = 1;
			
			const float CHARACTER_SPRITE_HALFWIDTH = 0.14f;
			
			
			/// <summary>
			/// Rate per second at which the timer display shrinks back to normal after a pulse:
			/// from 1.8 to 1 takes about 0.27 s.
			/// </summary>
			const float scaleSpeed = 3;
			const float scaleTimerEffect = 1 + 0.8f;
			
			
			[HideInInspector] public float timerPlay;
			public MoveEffect scriptMoveEffect;
			/// <summary>
			/// Scratch vector shared by many methods; it holds no state between them.
			/// </summary>
			Vector3 vecTemp = Vector3.zero;
			/// <summary>
			/// Captured in Awake and restored by PlayEndToMainMenu on every reset.
			/// </summary>
			Vector3 startPos = Vector3.zero;
			/// <summary>
			/// Velocity in world units per second; Update moves the transform by Time.deltaTime *
			/// vecMove.
			/// </summary>
			[HideInInspector] public Vector3 vecMove = Vector3.zero;
			float fTemp;
			
			int characterIndex;
			[HideInInspector] public int bodyIndex;
			[HideInInspector] public int wingIndex;
			
			
			public PlayerState playerState;
			
			int jumpIndex;
			float timerJump;
			bool bEggJump;
			
			float eggJumpStartPosY;
			float timerEggJump;
			/// <summary>
			/// Stops the Fall clip from restarting every frame; cleared on each switch from JumpUp
			/// to FallDown.
			/// </summary>
			bool bAnimFall;
			/// <summary>
			/// True only during the frame on which the player switched to FallDown.
			/// </summary>
			bool bBeginFall;
			/// <summary>
			/// Seconds left of invincibility, with -1 meaning off; while positive, the play timer
			/// pauses and enemy hits are ignored.
			/// </summary>
			float timerInvincible;
			/// <summary>
			/// Seconds left of the hit cooldown, with -1 meaning off; when it runs out, Update
			/// turns the overlay effect off.
			/// </summary>
			float timerEnemyDelay;
			/// <summary>
			/// Furthest x reached in the current facing direction; the sprite flips after moving
			/// back TURNING_POSX from it.
			/// </summary>
			float turningPosX;
			/// <summary>
			/// 1 pairs with a positive anim-root x scale, -1 with a negative one.
			/// </summary>
			float spriteDirection;
			
			int lastJumpSoundIdx;
			int lastPeepSoundIdx;
			/// <summary>
			/// Advanced modulo MelodySoundNum per small star, so MelodySoundNum must not be zero;
			/// reset to 0 whenever a fall begins.
			/// </summary>
			[HideInInspector] public int curMelodySoundIdx;
			public int MelodySoundNum;
			
			/// <summary>
			/// Awake derives each jump speed from its height as v = sqrt(2 * |acceleration| *
			/// height).
			/// </summary>
			[HideInInspector] public float jumpHeight;
			[HideInInspector] public float jumpVel;
			float jumpAccY;
			
			/// <summary>
			/// During the opening climb, Update holds vecMove.y at startJumpVel for 0.75 s or until
			/// a star is touched.
			/// </summary>
			bool isStartJump;
			float startJumpHeight;
			float startJumpVel;
			float startJumpAccY;

			float jumpMiddleHeight;
			float jumpMiddleVel;
			
			float jumpHighHeight;
			float jumpHighVel;
			
			float jumpEggVel;
			float jumpEggAccY;
			float jumpEggHeight;
			
			
			/// <summary>
			/// Cap on falling speed; Update clamps vecMove.y so it never drops below this.
			/// </summary>
			const float maxFallVel = -9.4f;
			float fallAccY;

			/// <summary>
			/// Set to 1 by PlayToPlayEnd, which lets Update keep scrolling the view down while the
			/// dead player falls; set to 2 by SetDieState2.
			/// </summary>
			[HideInInspector] public int stateIndexDie;

			/// <summary>
			/// Set in Start to 32% of the window height and used both as the ceiling for upward
			/// scrolling and, through lowerLimit, as the floor for downward scrolling.
			/// </summary>
			[HideInInspector] public float upperLimit;
			float lowerLimit;
			float scrollDistance;
			
			float timerEffectLight;
			
			/// <summary>
			/// Seconds since the last sprite flip; -1 after the 10 s trigger has fired, until the
			/// next flip re-arms it.
			/// </summary>
			float timerSameDir;
			/// <summary>
			/// Suffix for the body Fly clip: 0 normally, 1 while the play timer is under 10 s.
			/// </summary>
			int animIndex;
			
			bool bAnimHit;
			bool bAnimEye;
			
			/// <summary>
			/// Holds the last two results of randomCharacterIndex, oldest first; it starts as -1,
			/// -1 so the first roll is always accepted.
			/// </summary>
			int[] usedIndices = new int[2] {-1, -1};
			
			/// <summary>
			/// Index whose resources are actually loaded; it differs from bodyIndex when bodyIndex
			/// is 999 and picks at random.
			/// </summary>
			int lastLoadedBodyIndex;
			int lastLoadedWingIndex;
			
			int countTemp;
			int randInt;
			
			bool bAnimLine;
			float timerAnimLine;
			
			bool bJumpMore;
			
			float testJumpStartPos;
			
			const float maxBoost = 1;
			[HideInInspector] public float curBoost;
			
			
			Girl scriptGirl;
			bool isWithGirl;
			
			
			/// <summary>
			/// While true, Update applies no gravity, so vecMove.y keeps the value set by
			/// TurnOnBoostMode.
			/// </summary>
			[HideInInspector] public bool isBoostMode;
			public int stateIndexBoostMode;
			
			const float boostModeVel = 8;
			
			float timerBoostMode;
			/// <summary>
			/// Base boost duration, multiplied by the rate passed to TurnOnBoostMode.
			/// </summary>
			float timerBoostModeMax = 0.5f;
			
			bool isAfterBoostInvincible;
			float timerAfterBoostInvincible;
			
			/// <summary>
			/// Play time at the start of a run and the cap for every time increase.
			/// </summary>
			private float startPlayTime = 60;
			
			/// <summary>
			/// 0 means normal countdown, 1 means animating up toward targetTime, 11 means animating
			/// down toward it.
			/// </summary>
			private int statePlayTimer = 0;
			/// <summary>
			/// 0 means no target is pending: the next increase or decrease starts from timerPlay;
			/// otherwise it adds to the pending target.
			/// </summary>
			private float targetTime = 0;
			/// <summary>
			/// Time gains are animated at 7 s per second (+8 s takes about 1.14 s) and losses at 14
			/// s per second (-6 s takes about 0.43 s).
			/// </summary>
			const float timeIncreaseSpeed = 7;
			const float scaleTimerNormal = 1;
			const float scaleTimerLarge = 1.25f;
			const float timeDecreaseSpeed = 14;
			
			private bool isLower10sec = false;
			
			private float curScalePlayTimer;
			private int stateEffectScalePlayTimer;
			private float timerEffectScale;
			/// <summary>
			/// Next 10-second mark the timer will cross on its way down; starts at startPlayTime -
			/// 10 = 50.
			/// </summary>
			private float curEffectScaleTime;
			
			
			/// <summary>
			/// 1 while LateUpdate is fading the overlay sprites.
			/// </summary>
			private int stateAnimEffect = 0;
			private Color colorTemp;
			/// <summary>
			/// With alpha starting at 0.5, the overlay fades out in 0.25 s and then restarts, so it
			/// pulses until turned off.
			/// </summary>
			private float animEffectSpeed = 2;
			
			
			void Awake(){
				st = this;
				trans = transform;
				
				limitVelX = maxVelX * 0.65f;
				
				jumpHeight = 1.1f;
				// With jumpSpeedRelVar 1: jumpVel = sqrt(2 * 4.49 * 1.1) ≈ 3.14, jumpMiddleVel =
				// sqrt(2 * 4.49 * 2) ≈ 4.24 and jumpHighVel = sqrt(2 * 4.49 * 4.4) ≈ 6.29. Falling
				// uses the same acceleration as rising.
				jumpAccY = -4.49f * jumpSpeedRelVar * jumpSpeedRelVar;
				jumpVel = Mathf.Sqrt(2 * Mathf.Abs(jumpAccY) * jumpHeight);
				fallAccY = jumpAccY * 1f;
				
				startJumpHeight = 4.5f;
				startJumpVel = 3.5f;
				
				jumpMiddleHeight = 2f;
				jumpMiddleVel = Mathf.Sqrt(2 * Mathf.Abs(jumpAccY) * jumpMiddleHeight);
				
				jumpHighHeight = jumpHeight * 4f;
				jumpHighVel = Mathf.Sqrt(2 * Mathf.Abs(jumpAccY) * jumpHighHeight);
				
				jumpEggVel = 9f;
				jumpEggAccY = -5f;
				
				startPos = trans.position;
				
				// The wing material uses integer division, so wing indices 0 to 19 share one
				// material, 20 to 39 the next, and so on.
				matECPlayerBody = Resources.Load("Material/ECPlayer"+ bodyIndex) as Material;
				matECPlayerWing = Resources.Load("Material/ECWing"+ wingIndex / 20) as Material;
			}
			
			void Start(){
				upperLimit = SystemManager.winHeight * 0.32f;
				lowerLimit = upperLimit;
				
				// Runs after Awake has cached trans and startPos, which the reset reads.
				PlayEndToMainMenu();
			}
			
			public void SetCharacterIndex(int newIndex){
			}
			
			public void SetBodyIndex(int newIndex){
				bodyIndex = newIndex;
			}
			
			public void SetWingIndex(int newIndex){
				wingIndex = newIndex;
			}
			
			/// <summary>
			/// Returns true when the body or wing animation library was reloaded. An index of 999
			/// picks a random entry: new = (last + Random.Range(1, n - 1)) % (n - 1), where n is
			/// the shop array length. The integer Range gives an offset of 1 to n - 2, so the
			/// result always differs from the last one and lies in 0 to n - 2. For example, with n
			/// = 5, last = 2 and offset 3, the result is 5 % 4 = 1. Because bodyIndex stays 999,
			/// each call rolls and reloads again.
			/// </summary>
			public bool SetUpAnimResources(){
				// Set up body
				bool bReturn = false;
				if (lastLoadedBodyIndex != bodyIndex){
					if (bodyIndex == 999){
						lastLoadedBodyIndex = (lastLoadedBodyIndex + Random.Range(1, ShopManager.st.scriptsCS_Body.Length - 1)) % (ShopManager.st.scriptsCS_Body.Length - 1);
					}else{
						lastLoadedBodyIndex = bodyIndex;
					}
					
					animBody.Library = (Resources.Load("tk2dSpriteAnimation/Body"+ lastLoadedBodyIndex +"SpriteAnimation") as GameObject).GetComponent<tk2dSpriteAnimation>();
					// Plays Fly so the new library's frame is current before it is copied into the
					// overlay sprite; PlayAnim returns early if an animation flag blocks Fly.
					PlayAnim("Fly");
					spriteWhiteBody.SetSprite(animBody.Sprite.Collection, animBody.Sprite.spriteId);
					matECPlayerBody = Resources.Load("Material/ECPlayer"+ lastLoadedBodyIndex) as Material;
					bReturn = true;
					// Places the death ring at a height equal to the new body sprite's bounds
					// height.
					vecTemp = DieRing.transform.localPosition;
					vecTemp.y = animBody.Sprite.GetBounds().size.y;
					DieRing.transform.localPosition = vecTemp;
				}
				
				// Set up wing
				if (lastLoadedWingIndex != wingIndex){
					if (wingIndex == 999){
						lastLoadedWingIndex = (lastLoadedWingIndex + Random.Range(1, ShopManager.st.scriptsCS_Wing.Length - 1)) % (ShopManager.st.scriptsCS_Wing.Length - 1);
					}else{
						lastLoadedWingIndex = wingIndex;
					}
					animWing.Library = (Resources.Load("tk2dSpriteAnimation/Wing"+ lastLoadedWingIndex +"SpriteAnimation") as GameObject).GetComponent<tk2dSpriteAnimation>();
					PlayAnim("Fly");
				
					spriteWhiteWing.SetSprite(animWing.Sprite.Collection, animWing.Sprite.spriteId);
					matECPlayerWing = Resources.Load("Material/ECWing"+ lastLoadedWingIndex / 20) as Material;
					bReturn = true;
				}
				
				return bReturn;
			}
			
			public void MainMenuToPlay(){
				StartPlay();
			}
			
			/// <summary>
			/// Shows the renderers that PlayEndToMainMenu hid. Fast sets bAnimLine, so Update
			/// switches to Fly after 1 s.
			/// </summary>
			public void StartPlay(){
				animBody.renderer.enabled = true;
				animWing.renderer.enabled = true;
				
				animIndex = 0;
				bAnimHit = false;
				bAnimEye = false;
				isWithGirl = false;
				bAnimLine = false;
				PlayAnim("Fast");

				scriptDT_PlayTimer.go.SetActive(true);
				
				SoundManager.st.Flying.Play();
			}
			
			public void PlayToPlayEnd(){
				stateIndexDie = 1;
				scriptFET_PlayTimer.SetEffectOff();
				
				CameraICanFly.st.SetActionDie();
			}
			
			public void SetDieState2(){
				stateIndexDie = 2;
			}	
			

	/// <summary>
	/// Resets all per-run state. The player starts in JumpUp with isStartJump set, so the first
	/// 0.75 s climb at startJumpVel.
	/// </summary>
	public void PlayEndToMainMenu(){
				
			playerState = PlayerState.JumpUp;
			
			trans.position = startPos;
			DieRing.SetActive(false);
		
			spriteDirection = 1;
			// Starting the flip tracker at the current x means the sprite turns only after real
			// movement.
			turningPosX = trans.position.x;
			
			vecTemp = transAnimRoot.localScale;
			vecTemp.x = Mathf.Abs(transAnimRoot.localScale.x);
			transAnimRoot.localScale = vecTemp;
			
		
		
			isStartJump = true;
			timerJump = 0;
			
			vecMove.x = 0;			
			vecMove.y = startJumpVel;
			
			bBeginFall = false;
			bEggJump = false;
			
			jumpIndex = -1;
				
			isWithGirl = false;
			
			
			// boost mode
			isBoostMode = false;
			stateIndexBoostMode = 0;
			
			curBoost = 0;
			
			isAfterBoostInvincible = false;
			// -1 marks an idle timer throughout this class.
			timerAfterBoostInvincible = -1;
			
			lastJumpSoundIdx = 0;
			lastPeepSoundIdx = 0;
			curMelodySoundIdx = 0;
			
			// Scrolling moves ScrollObject down as the player climbs, so its negated y is the
			// height gained.
			ScrollObject.position = Vector3.zero;
			
			// UI
			scriptDT_PlayTimer.Init();
			scriptDT_PlayTimer.go.SetActive(false);
			
			
			timerPlay = startPlayTime;
			scriptFET_PlayTimer.SetEffectOff();
			
			// Spite & Effect
			animBody.renderer.enabled = false;
			animWing.renderer.enabled = false;
			
			timerEffectLight = -1;			
			EffectLight.SetActive(false);
			
			SoundManager.st.Flying.volume = 0.7f;
			scriptGirl = null;
			
			timerInvincible = -1;
			
			
			statePlayTimer = 0;
			targetTime = 0;
			
			timerEnemyDelay = -1;
			
			TurnOffAnimEffect();
			
			isLower10sec = false;
			
			// Clears any pending time animation; because isLower10sec was just cleared, it also
			// restores the normal timer scale.
			SetPlayTimerDecreaseEnd();
			
			timerSameDir = 0;
			
			// Evaluates to 50 with the default start time of 60.
			curEffectScaleTime = startPlayTime - 10;
		}
		
		/// <summary>
		/// Rolls until the result differs from both recent picks. After 101 failed tries it returns
		/// the last roll anyway, then shifts the result into usedIndices.
		/// </summary>
		int randomCharacterIndex(){
			
			
			countTemp = 0;
			while(true){
				randInt = Random.Range(0, CHARACTER_NUM);
				if (randInt != usedIndices[0] && randInt != usedIndices[1]) break;
				countTemp++;
				if (countTemp > 100) break;
			}
			usedIndices[0] = usedIndices[1];
			usedIndices[1] = randInt;
			
			return randInt;
			
		
		}
		
		
		void Update(){
			// Outside Play the timer block is skipped, but in PlayEnd movement and scrolling
			// continue so the dead player keeps falling.
			if (SystemManager.st.systemState != SystemState.Play && SystemManager.st.systemState != SystemState.PlayEnd) return;
			
			
			// Play timer
			
			if (SystemManager.st.systemState == SystemState.Play){
				
				if (statePlayTimer == 0){
					// The countdown pauses while the girl event runs or while invincible.
					if (isWithGirl == false && timerInvincible <= 0){
						timerPlay -= Time.deltaTime;
						
						// Example: at 49.98 the timer passes below 50, so the mark moves to 40 and
						// the display pulses. At 9.99 the mark moves to 0 without a pulse. A time
						// gain that lifts the timer more than 10 above the mark raises the mark by
						// 10, one step per frame.
						if (timerPlay < curEffectScaleTime){
							curEffectScaleTime -= 10;
							
							if (timerPlay > 10){
								EffectScalePlayTimer();
							}
						}else if (timerPlay > curEffectScaleTime + 10){
							curEffectScaleTime += 10;
						}
							
						
						if (stateEffectScalePlayTimer == 1){
							curScalePlayTimer -= Time.deltaTime * scaleSpeed;
							
							if (curScalePlayTimer < scaleTimerNormal){
								curScalePlayTimer = scaleTimerNormal;
								stateEffectScalePlayTimer = 0;
							}
							
							vecTemp.Set(curScalePlayTimer, curScalePlayTimer, 1);
							scriptDT_PlayTimer.transform.localScale = vecTemp;
						}
						
					}
				}else if (statePlayTimer == 1){
					// Overshoot is clamped to the target before the animation ends.
					timerPlay += Time.deltaTime * timeIncreaseSpeed;
					
					if (timerPlay > targetTime){
						timerPlay = targetTime;
						SetPlayTimerIncreaseEnd();
					}
					
				}else if (statePlayTimer == 11){
					timerPlay -= Time.deltaTime * timeDecreaseSpeed;
					
					if (timerPlay < targetTime){
						timerPlay = targetTime;
						SetPlayTimerDecreaseEnd();
					}
					
					// Keeps the 10-second mark in step while time drops, without pulsing.
					if (timerPlay < curEffectScaleTime){
						curEffectScaleTime -= 10;
					}
				}
			
						
				
				
				// Exactly 10 changes nothing, so the state does not flip-flop at the boundary.
				if (! isLower10sec){
					if (timerPlay < 10){
						SetLower10sec(true);
					}
				}else{
					if (timerPlay > 10){
						SetLower10sec(false);
					}
				}
				
				
				// Replaying Fly switches the body clip between Fly0 and Fly1.
				if (animIndex == 0 && timerPlay < 10){
					animIndex = 1;
					PlayAnim("Fly");
				}else if (animIndex == 1 && timerPlay > 10){
					animIndex = 0;
					PlayAnim("Fly");
				}
				
				
				
				// game over
				if (timerPlay <= 0){
					timerPlay = 0;
					SetDieByTime();
				}
			
				
				scriptDT_PlayTimer.SetTime(timerPlay);
				
			}
			
			
			// Vertical integration follows: boost mode holds the speed, the start jump fixes it,
			// rising uses jumpAccY, and falling uses fallAccY clamped at maxFallVel.
			vecMove.x = InputManager.st.inputH * maxVelX;
			
			if (isBoostMode == false){
				if (isStartJump){
					vecMove.y = startJumpVel;
					timerJump += Time.deltaTime;
					
					if (timerJump > 0.75f){
						timerJump = 0f;
						isStartJump = false;
					}
				
				}else if (playerState == PlayerState.JumpUp && bEggJump){
					if (vecMove.y < jumpEggVel * 0.5f){
						vecMove.y += Time.deltaTime * jumpEggAccY * 0.8f;
					}else{
						vecMove.y += Time.deltaTime * jumpEggAccY;
					}
				}else if (vecMove.y > 0){
					vecMove.y += Time.deltaTime * jumpAccY;
					
				}else{
					vecMove.y += Time.deltaTime * fallAccY;
					
					if (vecMove.y < maxFallVel){
						vecMove.y = maxFallVel;
					}
				}
			}
				
			trans.Translate(Time.deltaTime * vecMove, Space.World);			
			
			
			// Climbing past upperLimit clamps the player there and moves the world down by the
			// excess instead. Example: with upperLimit 3.2 and y 3.3, scrollDistance is -0.1.
			// Score grows by 320 per unit (32 here) only while a new height record is set. The
			// death line moves down with the world but never below startDeadPosY.
			if (playerState == PlayerState.JumpUp && trans.position.y > upperLimit){
				scrollDistance = upperLimit - trans.position.y;
				ScrollObject.Translate(Vector3.up * scrollDistance);
				vecTemp = trans.position;
				vecTemp.y = upperLimit;
				trans.position = vecTemp;
				
				if (SystemManager.st.scoreHeight < -ScrollObject.position.y){
					SystemManager.st.scoreHeight = -ScrollObject.position.y;
					
					SystemManager.st.fscore -= scrollDistance * 320;
				}
				
				SystemManager.st.curDeadPosY += scrollDistance;	
				if (SystemManager.st.curDeadPosY < SystemManager.st.startDeadPosY){
					SystemManager.st.curDeadPosY = SystemManager.st.startDeadPosY;
				}
				
			}else if (playerState == PlayerState.FallDown || (playerState == PlayerState.Die && stateIndexDie == 1)){
				if (trans.position.y < lowerLimit){
					scrollDistance = lowerLimit - trans.position.y;	
					ScrollObject.Translate(Vector3.up * scrollDistance);
					vecTemp = trans.position;
					vecTemp.y = lowerLimit;
					trans.position = vecTemp;
					
					SystemManager.st.curDeadPosY += scrollDistance;	
				}
			}
			
			
			
				
			// Touching the death line kills a live player.
			if (playerState != PlayerState.Die && trans.position.y < SystemManager.st.curDeadPosY){
				SetDieOnBottom();
			}
			
			// Wraps across the screen width; turningPosX is reset so the wrap is not read as a
			// turn, and an attached girl is moved along with the player.
			if (trans.position.x < -SystemManager.winHalfWidth){
				
				trans.Translate(Vector3.right * SystemManager.winWidth);
				turningPosX = trans.position.x;
				
				if (scriptGirl != null){
					scriptGirl.SetSamePosXWithPlayer();
				}
				
			}else if (trans.position.x > SystemManager.winHalfWidth){
				trans.Translate(Vector3.right * -SystemManager.winWidth);
				turningPosX = trans.position.x;
				
				if (scriptGirl != null){
					scriptGirl.SetSamePosXWithPlayer();
				}
			}
			
			
			bBeginFall = false;
			// The switch from JumpUp to FallDown happens on the first frame vertical speed turns
			// negative; it also ends the start jump and restarts the melody.
			if (playerState == PlayerState.JumpUp && vecMove.y < 0){
				if (isStartJump) isStartJump = false;
				playerState = PlayerState.FallDown;
				bBeginFall = true;
				bAnimFall = false;
				curMelodySoundIdx = 0;
				
				SoundManager.st.Flying.volume = 0.8f;
			}
			
			if (playerState != PlayerState.Die){
				// Waits until the player is falling at more than 0.8 units per second before
				// playing Fall.
				if (bAnimFall == false && vecMove.y < -0.8f){
					bAnimFall = true;
					PlayAnim("Fall");
				}
				
				// The Fast clip set by PlayAnim lasts 1 s before Fly returns.
				if (bAnimLine){
					timerAnimLine += Time.deltaTime;
					if (timerAnimLine > 1){
						bAnimLine = false;
						timerAnimLine = 0;
						PlayAnim("Fly");
					}
				}
			}
			
			// Facing right, turningPosX follows the maximum x. Example: with a maximum of 1.00,
			// the sprite flips left once x drops below 0.93. The left-facing case mirrors this
			// with the minimum.
			if (spriteDirection == 1){
				if (turningPosX < trans.position.x) turningPosX = trans.position.x;
				
				if (trans.position.x < turningPosX - TURNING_POSX){
					vecTemp = transAnimRoot.localScale;
					vecTemp.x = -Mathf.Abs(transAnimRoot.localScale.x);
					transAnimRoot.localScale = vecTemp;
					turningPosX = trans.position.x;
					
					spriteDirection = -1;
					
					timerSameDir = 0;
				}
			}else if (spriteDirection == -1){
				if (turningPosX > trans.position.x) turningPosX = trans.position.x;
				
				if (trans.position.x > turningPosX + TURNING_POSX){
					vecTemp = transAnimRoot.localScale;
					vecTemp.x = Mathf.Abs(transAnimRoot.localScale.x);
					transAnimRoot.localScale = vecTemp;
					turningPosX = trans.position.x;
					
					spriteDirection = 1;
					
					timerSameDir = 0;
				}
			}
			
			// After 10 s without a flip, the StarSpawner and achievement calls fire once; the next
			// flip sets the timer to 0 and re-arms it.
			if (timerSameDir != -1){
				timerSameDir += Time.deltaTime;
				
				if (timerSameDir > 10){
					timerSameDir = -1;
					
					StarSpawner.st.SetAbusingPlay();
					if (SystemManager.st.IsSocialLoggedIn()){
						AchievementManager.st.ProcessOMG();
					}
				}
			}
			

			if (isBoostMode == true){
				timerBoostMode -= Time.deltaTime;
				if (timerBoostMode <= 0){
					TurnOffBoostMode();
				}
			}
			
			if (isAfterBoostInvincible){
				timerAfterBoostInvincible -= Time.deltaTime;
				if (timerAfterBoostInvincible < 0){
					timerAfterBoostInvincible = -1;
					isAfterBoostInvincible = false;
				}
			}
			
			// When the camera's boost action ends while the girl event runs, the event is closed.
			if (isWithGirl && !CameraICanFly.st.bActionBoostMode){
				StopBoostEvent();
			}
			
			// Timer
			if (timerEffectLight != -1){
				timerEffectLight -= Time.deltaTime;
				if (timerEffectLight < 0){
					timerEffectLight = -1;
					EffectLight.SetActive(false);
				}
			}
			
			if (timerInvincible != -1){
				timerInvincible -= Time.deltaTime;
				if (timerInvincible < 0){
					timerInvincible = -1;
				}
			}
			
			if (timerEnemyDelay != -1){
				timerEnemyDelay -= Time.deltaTime;
				if (timerEnemyDelay < 0){
					timerEnemyDelay = -1;
					TurnOffAnimEffect();
				}
			}
		}     
		
		
		/// <summary>
		/// Fades the overlay darker and more transparent each frame and keeps its frames and
		/// materials matched to the live animators. At zero alpha it restarts through
		/// TurnOnAnimEffect, so it pulses until TurnOffAnimEffect runs.
		/// </summary>
		void LateUpdate(){
			if (SystemManager.st.systemState != SystemState.Play && SystemManager.st.systemState != SystemState.PlayEnd) return;
			
			if (stateAnimEffect == 1){
				colorTemp = spriteWhiteBody.color;
				
				fTemp = Time.deltaTime * animEffectSpeed;
				
				colorTemp.a -= fTemp;
				colorTemp.r -= fTemp;
				colorTemp.g -= fTemp;
				colorTemp.b -= fTemp;
				
				spriteWhiteBody.color = colorTemp;
				spriteWhiteWing.color = colorTemp;
				
				if (spriteWhiteBody.spriteId != animBody.Sprite.spriteId){
					spriteWhiteBody.SetSprite(animBody.Sprite.Collection, animBody.Sprite.spriteId);
					spriteWhiteBody.renderer.material = matECPlayerBody;
				}
				
				if (spriteWhiteWing.spriteId != animWing.Sprite.spriteId){
					spriteWhiteWing.SetSprite(animWing.Sprite.Collection, animWing.Sprite.spriteId);
					spriteWhiteWing.renderer.material = matECPlayerWing;
				}
				
				if (colorTemp.a <= 0){
					stateAnimEffect = 0;
					
					TurnOnAnimEffect();
				}
			}
		}
		
		/// <summary>
		/// Stops upward motion, plays the death visuals and sounds, and hands over to the
		/// end-of-play sequence.
		/// </summary>
		void SetDieByTime(){
			playerState = PlayerState.Die;
			vecMove.y = 0;
			
			PlayAnim("Die");
			
			DieRing.SetActive(true);
			
			SoundManager.st.PlayDieByEnemy();		
			SoundManager.st.Flying.Stop();
			SoundManager.st.TickTock.Stop();
			
			if (SystemManager.st.IsSocialLoggedIn()){
				AchievementManager.st.ProcessTimeOver();
			}
			
			PlayToPlayEnd();
			SystemManager.st.PlayToPlayEnd();
			
		}
		
		void SetDieByEnemy(){
			playerState = PlayerState.Die;
			vecMove.y = 0;
			PlayAnim("Die");
			
			DieRing.SetActive(true);
			
			SoundManager.st.PlayDieByEnemy();		
			SoundManager.st.Flying.Stop();
			SoundManager.st.TickTock.Stop();
			
		
			PlayToPlayEnd();
			SystemManager.st.PlayToPlayEnd();
			
			
		}
		
		/// <summary>
		/// Unlike SetDieByTime, vecMove.y is kept, so the body keeps falling and, with
		/// stateIndexDie set to 1, keeps scrolling the view. It also closes a running girl event.
		/// </summary>
		void SetDieOnBottom(){
			playerState = PlayerState.Die;
			
			
			PlayAnim("Die");
			
			DieRing.SetActive(true);
			
			SoundManager.st.PlayDieOnBottom();		
			SoundManager.st.Flying.Stop();
			
			SoundManager.st.TickTock.Stop();
			
			if (isWithGirl){
				isWithGirl = false;
				scriptGirl.StopBoostEvent();
				scriptGirl = null;
				
				SoundManager.st.GirlGoodbye.Play();
			}
			
			
			PlayToPlayEnd();
			SystemManager.st.PlayToPlayEnd();
			
		}
		
		/// <summary>
		/// Each clip name has its own guard flags; for example, Fly is blocked during the girl
		/// event, a hit, the Fast line clip or the Eye clip.
		/// </summary>
		public void PlayAnim(string animName){
			if (animName == "Fly"){
				if (isWithGirl || bAnimHit || bAnimLine || bAnimEye) return;
				
				animBody.AnimationCompleted = null;
				
				animBody.Stop();
				// The body clip is Fly0 or Fly1 according to animIndex, while the wing always
				// plays Fly.
				animBody.Play(animName + animIndex);
				
				animWing.Stop();
				animWing.Play(animName);
				
			}else if (animName == "Eye"){
				if (isWithGirl || bAnimHit || bAnimLine ) return;
				
				bAnimEye = true;
				
				// The completion delegate returns to Fly and clears bAnimEye.
				animBody.AnimationCompleted = EyeCompleteDelegate;
				animBody.Stop();
				animBody.Play(animName);
				
				animWing.Stop();
				animWing.Play("Fly");
				
			}else if (animName == "Fall"){
					// Unlike Fly, Fall ignores bAnimLine and bAnimEye, so it can cut those clips
					// short.
					if (isWithGirl || bAnimHit) return;
					
					animBody.AnimationCompleted = null;
					animBody.Stop();
					animBody.Play("Fly" + animIndex);
					
					animWing.Stop();
					animWing.Play("Fly");
					
			}else if (animName == "Hit" || animName == "Hit1"){
				bAnimHit = true;
				bAnimEye = false;
				// Hit1 keeps the current clip and clears bAnimHit after 0.5 s through the
				// coroutine; Hit plays its clip and hides the wings until the clip completes.
				if (animName == "Hit1"){
				
					StartCoroutine(CoAnimHit());
				}else{
					animBody.AnimationCompleted = HitCompleteDelegate;
					animBody.Stop();
					animBody.Play("Hit");
					
					animWing.renderer.enabled = false;
					spriteWhiteWing.renderer.enabled = false;
				}
				
			}else if (animName == "Love"){
				if (bAnimHit){
					animWing.renderer.enabled = true;
					spriteWhiteWing.renderer.enabled = true;
				}
				
				bAnimHit = false;
				bAnimLine = false;
				bAnimEye = false;
				
				
				animBody.AnimationCompleted = null;
				
				animBody.Stop();
				animBody.Play(animName);
				
				animWing.Stop();
				animWing.Play("Fast");
				
			}else if (animName == "Fast"){
				if (isWithGirl) return;
				
				if (bAnimHit){
					animWing.renderer.enabled = true;
					spriteWhiteWing.renderer.enabled = true;
				}
				
				// bAnimLine makes Update return to Fly after 1 s.
				bAnimLine = true;
				
				bAnimHit = false;
				bAnimEye = false;
				
				timerAnimLine = 0;
				
				animBody.AnimationCompleted = null;
				
				animBody.Stop();
				animBody.Play(animName);
				
				animWing.Stop();
				animWing.Play(animName);
				
			}else if (animName == "Die"){
				
				if (bAnimHit){
					animWing.renderer.enabled = true;
					spriteWhiteWing.renderer.enabled = true;
				}
				
				
				animBody.AnimationCompleted = null;
				
				animBody.Stop();
				// The death pose always uses the Fly1 body clip.
				animBody.Play("Fly" + 1);
				
				animWing.Stop();
				animWing.Play("Fly");
				
			}
		}
		
		IEnumerator CoAnimHit(){	yield return new WaitForSeconds(0.5f);
			HitCompleteDelegate(null, null);
		}
		
		/// <summary>
		/// Also reached from CoAnimHit with null arguments. It restores the wings and replays the
		/// clip for the current state; in Die it plays nothing.
		/// </summary>
		void HitCompleteDelegate(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip) {
			bAnimHit = false;
			
			animWing.renderer.enabled = true;
			spriteWhiteWing.renderer.enabled = true;
				
			if (playerState == PlayerState.JumpUp){
				PlayAnim("Fly");
			}else if (playerState == PlayerState.FallDown){
				PlayAnim("Fall");
			}
		}
		
		void EyeCompleteDelegate(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip) {
			bAnimEye = false;
			
			PlayAnim("Fly");
		}
		
		
		/// <summary>
		/// Enemy hits are ignored during invincibility, for 1 s after a boost and for 1 s after a previous hit.
		/// </summary>
		void OnTriggerEnter(Collider other){
			if (playerState == PlayerState.Die) return;
			
			if (other.tag == "EnemyAttack"){
				// 날라가고 있는 상황은 충돌 무시
				if (isWithGirl || isAfterBoostInvincible) return;
				if (timerInvincible > 0) return;
				if (timerEnemyDelay > 0) return;
				
				if (SystemManager.st.IsSocialLoggedIn()){
					other.GetComponent<EnemyNew>().CollideWithPlayer();
				}
				SetPlayTimerDecrease(Random.Range(5f,7f));
				
				timerEnemyDelay = 1;
				TurnOnAnimEffect();
				
				PlayAnim("Hit1");
				SoundManager.st.AttackedBird.Play();
				
			}else if (other.tag == "EnemyAttackChasing"){
				if (isWithGirl || isAfterBoostInvincible) return;
				if (timerInvincible > 0) return;
				if (timerEnemyDelay > 0) return;
				
				if (SystemManager.st.IsSocialLoggedIn()){
					other.GetComponent<Meteor>().CollideWithPlayer();
				}
				SetPlayTimerDecrease(Random.Range(7f,10f));
				
				timerEnemyDelay = 1;
				TurnOnAnimEffect();
				
				PlayAnim("Hit1");
				SoundManager.st.AttackedBird.Play();

			}else if (other.tag == "EnemyAttackCloud"){
				if (isWithGirl || isAfterBoostInvincible) return;
				if (timerInvincible > 0) return;
				if (timerEnemyDelay > 0) return;
				
				// Cloud hits play the Hit clip but do not start the overlay effect.
				other.GetComponent<EnemyCloud>().RunThunder();
				SetPlayTimerDecrease(Random.Range(7f,10f));
				
				timerEnemyDelay = 1;
				
				PlayAnim("Hit");
				SoundManager.st.AttackedCloud.Play();
			}
			
			
			// Ignored hits have already returned, so the camera shakes only on hits taken.
			if (other.tag == "EnemyAttack" 
			 || other.tag == "EnemyAttackChasing" 
			 || other.tag == "EnemyAttackCloud"){
				CameraActionHit.st.SetQuakeOn1(0.3f);
			}
			
			if (vecMove.x > limitVelX || vecMove.x < -limitVelX) return;
			
			if (other.tag == "Star"){
				CollideWithStar(other.GetComponent<StarNew0>().CollideWithPlayer());
				
			}else if (other.tag == "Girl"){
				scriptGirl = other.GetComponent<Girl>();
				scriptGirl.CollideWithPlayer();
				// The boost rate is addTime / 10, so 8 s of added time gives a 0.5 * 0.8 = 0.4 s
				// boost.
				float addTime = Random.Range(7f,10f);
				SetPlayTimerIncrease(addTime);
				
				TurnOnBoostMode(addTime / 10f);
				
				SystemManager.st.AddScore(1000);
				SoundManager.st.MeetGirl.Play();
				SoundManager.st.PlayMeetGirlVoiceRandom();
				
				if (SystemManager.st.IsSocialLoggedIn()){
					AchievementManager.st.ProcessFirstLove();
					
					AchievementManager.st.Process10thLove();
					AchievementManager.st.Process30thLove();
					AchievementManager.st.Process60thLove();
					AchievementManager.st.Process100thLove();
				}
			}else if (other.tag == "Line"){
				SetPlayTimerIncrease(Random.Range(7f,10f));
				other.GetComponent<Line>().CollideWithPlayer();
				// A line counts as star type 3 for the jump, sound and invincibility.
				CollideWithStar(3);
				
				if (SystemManager.st.IsSocialLoggedIn()){
					AchievementManager.st.Process10Goals();
					AchievementManager.st.Process30Goals();
					AchievementManager.st.Process60Goals();
					AchievementManager.st.Process100Goals();
				}
			}
		}
		
		
		/// <summary>
		/// Touching anything with a star index ends the start jump; -1 does nothing else. Each type
		/// raises vecMove.y to its speed and never lowers it: 0 to jumpVel, 1 to jumpMiddleVel, and
		/// 2 and 3 to jumpEggVel.
		/// </summary>
		void CollideWithStar(int starTypeIndex){
			
			if (isStartJump){
				isStartJump = false;
			}
				
			if (starTypeIndex == -1) return;
			
			bJumpMore = false;
			
			if (starTypeIndex == 0){
				if (vecMove.y < jumpVel){
					jumpIndex = 0;
					timerJump = 0f;
					vecMove.y = jumpVel;
					bJumpMore = true;
				}
				
				PoolManager.Pools["Sound"].Spawn(Prefab_SoundMelody);
				curMelodySoundIdx = (curMelodySoundIdx + 1) % MelodySoundNum;
				
				SystemManager.st.AddScoreOnly(50);
				SystemManager.st.AddStarNum(1);
				
				if (this.playerState == PlayerState.FallDown){
					CameraICanFly.st.SetActionJumpOnFalling();
				}else{
					CameraICanFly.st.SetActionSmallStar();
					
				}
				
				scriptMoveEffect.SetEffectOn();
				SetEffectLight(1);
				
				
			}else if (starTypeIndex == 1){
				
				if (vecMove.y < jumpMiddleVel){
					jumpIndex = 1;
					timerJump = 0f;
					vecMove.y = jumpMiddleVel;
					bJumpMore = true;
				}
				
				PoolManager.Pools["Sound"].Spawn(Prefab_SoundMiddleStar);
				
				SystemManager.st.AddScore(100);
				SystemManager.st.AddStarNum(2);
				
				CameraICanFly.st.SetActionMiddleStar();
				
				scriptMoveEffect.SetEffectOn();
				SetEffectLight(1);
				
			}else if (starTypeIndex == 2){
				
				if (vecMove.y < jumpEggVel){
					jumpIndex = 1;
					timerJump = 0f;
					vecMove.y = jumpEggVel;
					bJumpMore = true;
				}
				
				
				
				PoolManager.Pools["Sound"].Spawn(Prefab_SoundHeart);
				SoundManager.st.Flying.volume = 1f;
				SystemManager.st.AddScore(500);
				
				
				CameraICanFly.st.SetActionHeart();
				SetEffectLight(1.2f);
				
				timerInvincible = 1f;
				
			}else if (starTypeIndex == 3){
				if (vecMove.y < jumpEggVel){
					jumpIndex = 1;
					timerJump = 0f;
					vecMove.y = jumpEggVel;
					bJumpMore = true;
				}
				
				SoundManager.st.PassLine.Play();
				SoundManager.st.PassLine2.Play();
				PoolManager.Pools["Sound"].Spawn(Prefab_SoundHeart);
				SoundManager.st.Flying.volume = 1f;
				SystemManager.st.AddScore(0);
				
				CameraICanFly.st.SetActionHeart();
				
				StartCoroutine(ObjectSpawner.st.SpawnEffectGoal());
				
				timerInvincible = 1f;
				
				PlayAnim("Fast");
			}
			
			// A speed boost during a fall puts the player back in JumpUp.
			if (bJumpMore && playerState != PlayerState.JumpUp){
				playerState = PlayerState.JumpUp;
				if (starTypeIndex == 0){
					PlayAnim("Fly");
				}
				
				SoundManager.st.Flying.volume = 0.7f;
			}
			
			if (starTypeIndex == 1){
				if (!isWithGirl && !bAnimHit && !bAnimLine){
					PlayAnim("Eye");
				}
				
			}
		}
		
		void SetEffectLight(float _time){
			// The light effect is used only with body 0.
			if (bodyIndex != 0) return;
			timerEffectLight = _time;
			EffectLight.SetActive(true);
		}
		
		/// <summary>
		/// Each call adds 0.01, so 100 calls fill it; once full, stateIndexBoostMode 1 stops
		/// further charging.
		/// </summary>
		public void ChargeBoost(){
			if (playerState == PlayerState.Die) return;
			
			if (stateIndexBoostMode != 1){
				curBoost += 0.01f;
				
				if (curBoost >= maxBoost){
					curBoost = maxBoost;
					
					stateIndexBoostMode = 1;
					
				}
			}
		}
		
		// from play to boost
		public void TurnOnBoostMode(float _timeRate){
				isBoostMode = true;
				stateIndexBoostMode = 1;
			
				timerBoostMode = timerBoostModeMax * _timeRate;
				
				timerAfterBoostInvincible = 0;
				
				vecMove.y = boostModeVel / 1;
				playerState = PlayerState.JumpUp;
				isWithGirl = true;

				PlayAnim("Love");
				
				// camera event
				CameraICanFly.st.SetActionBoostMode();
				
				SoundManager.st.Flying.volume = 1;
		}
		
		/// <summary>
		/// Ending a boost grants 1 s of invincibility, counted down in Update.
		/// </summary>
		public void TurnOffBoostMode(){
				isBoostMode = false;
				stateIndexBoostMode = 0;
				
				timerBoostMode = 0;
			
				isAfterBoostInvincible = true;
				timerAfterBoostInvincible = 1;
		}
		
		/// <summary>
		/// scriptGirl must be set; it is assigned by the Girl collision before the boost starts.
		/// </summary>
		public void StopBoostEvent(){
			isWithGirl = false;
			PlayAnim("Fly");
			
			scriptGirl.StopBoostEvent();
			scriptGirl = null;
			SoundManager.st.GirlGoodbye.Play();
		}
		
		
		
		void PlusTimer(float _plusTime){
			timerPlay += _plusTime;
			// Caps play time at startPlayTime.
			if (timerPlay > startPlayTime) timerPlay = startPlayTime;
		}
		
		
		void CollideWithEnemy(){
			timerEnemyDelay = 1;
			
			TurnOnAnimEffect();
		}
		
		/// <summary>
		/// Example: with timerPlay 20 and +8, the target becomes 28; another +9 before it is
		/// reached makes it 37. The target is capped at 60, and the animation starts only if the
		/// target is not below the current time.
		/// </summary>
		void SetPlayTimerIncrease(float _plusTime){
			if (targetTime == 0){
				targetTime = timerPlay + _plusTime;
			}else{
				targetTime += _plusTime;
			}
			
			if (targetTime > startPlayTime){
				targetTime = startPlayTime;
			}
			
			if (targetTime < timerPlay) return;
			
			statePlayTimer = 1;
			scriptDT_PlayTimer.transform.localScale = Vector3.one * scaleTimerLarge;
			SoundManager.st.TimeUp.Play();
			
		}
		
		void SetPlayTimerIncreaseEnd(){
			statePlayTimer = 0;
			targetTime = 0;
			
			if (! isLower10sec){
				scriptDT_PlayTimer.transform.localScale = Vector3.one * scaleTimerNormal;
			}
			
			SoundManager.st.TimeUp.Stop();
		}
		
		/// <summary>
		/// Example: with timerPlay 20 and -6, the target becomes 14. During a rise toward 28, a -6
		/// hit moves the pending target to 22; if the timer is already at 21, the method returns
		/// and the rise continues to 22. A target clamped at 0 leads Update to end the run.
		/// </summary>
		void SetPlayTimerDecrease(float _minusTime){
			if (targetTime == 0){
				targetTime = timerPlay - _minusTime;
			}else{
				targetTime -= _minusTime;
			}
			
			if (targetTime < 0) targetTime = 0;
			
			
			if (targetTime > timerPlay) return;
			
			statePlayTimer = 11;
			scriptDT_PlayTimer.transform.localScale = Vector3.one * scaleTimerLarge;
			
			// 이펙트
			if (SoundManager.st.TimeUp.isPlaying){
				SoundManager.st.TimeUp.Stop();
			}
			
			
		}
		
		
		void SetPlayTimerDecreaseEnd(){
			statePlayTimer = 0;
			targetTime = 0;
			
			
			// Below 10 s the display stays enlarged.
			if (! isLower10sec){
				scriptDT_PlayTimer.transform.localScale = Vector3.one * scaleTimerNormal;
			}
		}
		
		void SetLower10sec(bool _isLower10){
			isLower10sec = _isLower10;
			
			if (isLower10sec){
				scriptDT_PlayTimer.transform.localScale = Vector3.one * scaleTimerLarge;
				scriptFET_PlayTimer.SetEffectOn();
				
				SoundManager.st.TickTock.Play();
				
				
			}else{
				// During a time animation the enlarged scale is kept; the matching end method
				// restores it.
				if (statePlayTimer == 0){
					scriptDT_PlayTimer.transform.localScale = Vector3.one * scaleTimerNormal;
				}
				scriptFET_PlayTimer.SetEffectOff();
				
				SoundManager.st.TickTock.Stop();
			}
		}
		
		public void EffectScalePlayTimer(){
			// Pulses are skipped while a time gain or loss is animating.
			if (statePlayTimer != 0) return;
			
			stateEffectScalePlayTimer = 1;
			curScalePlayTimer = scaleTimerEffect;
		
			scriptDT_PlayTimer.transform.localScale = Vector3.one * scaleTimerEffect;
		
		}
		
		/// <summary>
		/// Starts the overlay dark and half transparent, copying the current frames and materials
		/// so it lines up with the live sprites.
		/// </summary>
		public void TurnOnAnimEffect(){
			stateAnimEffect = 1;
			
			colorTemp.r = 0.12f;
			colorTemp.g = 0.12f;
			colorTemp.b = 0.12f;
			
			colorTemp.a = 0.5f;
			
			
			spriteWhiteBody.color = colorTemp;
			spriteWhiteBody.renderer.enabled = true;
			spriteWhiteBody.SetSprite(animBody.Sprite.Collection, animBody.Sprite.spriteId);
			spriteWhiteBody.renderer.material = matECPlayerBody;
			
			spriteWhiteWing.color = colorTemp;
			spriteWhiteWing.renderer.enabled = true;
			spriteWhiteWing.SetSprite(animWing.Sprite.Collection, animWing.Sprite.spriteId);
			spriteWhiteWing.renderer.material = matECPlayerWing;
			
		}
		
		public void TurnOffAnimEffect(){
			stateAnimEffect = 0;
			
			spriteWhiteBody.renderer.enabled = false;
			spriteWhiteWing.renderer.enabled = false;
		}
}
