/*
 * Drives the camera rig's vertical offset every frame from the player's state, read through the
 * JumpPlayer and SystemManager singletons. The SetAction methods record which reaction to play in
 * stateIndex (1–3 small star, 10–12 middle star, 15–17 heart, 20–22 boost). While the player
 * rises, Update steps those states: it lowers the rig toward a limit, waits for the player's
 * upward speed to drop, then returns it to startPos. Falling eases the rig down toward
 * fallLimitPos. Death plays its own short downward move, even outside Play, before calling
 * JumpPlayer.SetDieState2.
 */
using UnityEngine;

public class CameraICanFly : MonoBehaviour {
	public static CameraICanFly st;

	Transform trans;
	
	float middleStarLimitPos;
	float heartLimitPos;
	float fallLimitPos;
	float timerFall;
	float boostModeLimitPos;
	float tempDist;
	
	Vector3 startPos = Vector3.zero;

	int stateIndex = 0;
	float sjCurMovedDistance = 0;
	float sjMaxDistance = 0.2f;
	float sjMoveSpeed = 0.2f;
	float sjTempDist;
	float sjTimer;
	
	bool bJumpOnFalling;
	
	public bool bActionBoostMode;
	
	void Awake () {
		st = this;
		// The parent is moved, not this object, so every Translate below shifts the whole rig.
		trans = transform.parent;
		
	}

    void Start()
    {
        startPos = trans.position;
        // Every limit is measured down from the same point by a fraction of the window height;
        // deeper reactions use larger fractions. With winHeight 10, the drops are 4.5 (fall and
        // middle star, which share a formula), 5.5 (heart) and 6 (boost).
        fallLimitPos = JumpPlayer.st.upperLimit + SystemManager.winHalfHeight - SystemManager.winHeight * 0.45f;

        middleStarLimitPos = JumpPlayer.st.upperLimit + SystemManager.winHalfHeight - SystemManager.winHeight * 0.45f;
        heartLimitPos = JumpPlayer.st.upperLimit + SystemManager.winHalfHeight - SystemManager.winHeight * 0.55f;
        boostModeLimitPos = JumpPlayer.st.upperLimit + SystemManager.winHalfHeight - SystemManager.winHeight * 0.6f;
    }
	
	public void Init () {
		stateIndex = 0;
		bJumpOnFalling = false;
		timerFall = 0;
	}
	
	void Update () {
		if(JumpPlayer.st.playerState == PlayerState.Die){
			// The rig moves down at speed 1 for 0.4 s. Then velDie rises by 3 per second, so it
			// reaches zero after about 0.33 s, and the rig eases to a stop.
			if(JumpPlayer.st.stateIndexDie == 1){
				if(stateIndexDie == 1){
					timerFall += Time.deltaTime;
					if(timerFall > 0.4f){
						stateIndexDie = 2;
					}
					
					trans.Translate(Time.deltaTime * Vector3.up * velDie, Space.World);
				}else if(stateIndexDie == 2){
					
					velDie += Time.deltaTime * 3f;
					if(velDie > 0){
						stateIndexDie = 0;
						JumpPlayer.st.SetDieState2();
						return;
					}
					
					trans.Translate(Time.deltaTime * Vector3.up * velDie, Space.World);
				}
			}
		}
	
		if(SystemManager.st.systemState != SystemState.Play){
			return;
		}

		if(JumpPlayer.st.playerState == PlayerState.JumpUp){
			if(bJumpOnFalling){
				tempDist = Time.deltaTime * 2;
				// Clamping to startPos.y keeps the rise from overshooting and ends the recovery at
				// the exact start height.
				if(trans.position.y + tempDist > startPos.y){
					bJumpOnFalling = false;
					tempDist = startPos.y - trans.position.y;
				}
				
				trans.Translate(Vector3.up * tempDist, Space.World);
			}else{
				if(stateIndex == 1){
					sjTempDist = Time.deltaTime * sjMoveSpeed;
					// At speed 0.2 with a 0.2 limit, the dip takes about 1 s. The last step is
					// trimmed so the total drop is exactly sjMaxDistance.
					if(sjTempDist + sjCurMovedDistance > sjMaxDistance){
						sjTempDist = sjMaxDistance - sjCurMovedDistance;
						stateIndex = 2;
						sjTimer = 0;
					}
					sjCurMovedDistance += sjTempDist;
					trans.Translate(Vector3.up * -sjTempDist, Space.World);
				}else if(stateIndex == 2){
					sjTimer += Time.deltaTime;
					if(sjTimer > 0.08f){
						stateIndex = 3;
					}
				}else if(stateIndex == 3){
					sjTempDist = Time.deltaTime * sjMoveSpeed;
					// Only the distance still recorded in sjCurMovedDistance is climbed back, so
					// the rig returns to where the dip began.
					if(sjCurMovedDistance - sjTempDist < 0){
						sjTempDist = sjCurMovedDistance;
						stateIndex = 0;
					}
					sjCurMovedDistance -= sjTempDist;
					trans.Translate(Vector3.up * sjTempDist, Space.World);
				}else if(stateIndex == 10){
					sjTempDist = Time.deltaTime * 1.5f;
					if(trans.position.y - sjTempDist < middleStarLimitPos){
						sjTempDist = trans.position.y - middleStarLimitPos;
						stateIndex = 11;
					}
					// If the rig is already below the limit, the trimmed step is negative or zero,
					// and it is skipped instead of pulling the rig upward.
					if(sjTempDist > 0.0f){
						trans.Translate(Vector3.up * -sjTempDist, Space.World);
					}
				}else if(stateIndex == 11){
					if(JumpPlayer.st.vecMove.y < 3){
						stateIndex = 12;
					}
				}else if(stateIndex == 12){
					sjTempDist = Time.deltaTime * 0.7f;
					if(trans.position.y + sjTempDist > startPos.y){
						sjTempDist = startPos.y - trans.position.y;
						stateIndex = 0;
					}
					trans.Translate(Vector3.up * sjTempDist, Space.World);
				}else if(stateIndex == 15){
					sjTempDist = Time.deltaTime * 1.0f;
					if(trans.position.y - sjTempDist < heartLimitPos){
						sjTempDist = trans.position.y - heartLimitPos;
						stateIndex = 16;
					}
					if(sjTempDist > 0.0f){
						trans.Translate(Vector3.up * -sjTempDist, Space.World);
					}
				}else if(stateIndex == 16){
					// The rig can sit below the heart limit when a heart interrupts the deeper
					// boost return, so it is raised back to that limit.
					if(trans.position.y < heartLimitPos){
						sjTempDist = Time.deltaTime * 1.0f;
						if(trans.position.y + sjTempDist > heartLimitPos){
							sjTempDist = heartLimitPos - trans.position.y;
						}
						trans.Translate(Vector3.up * sjTempDist, Space.World);
					}
					if(JumpPlayer.st.vecMove.y < 3.5f){
						stateIndex = 17;
					}
				}else if(stateIndex == 17){
					sjTempDist = Time.deltaTime * 1.0f;
					if(bActionBoostMode){
						// The boost flag is cleared once the rig passes halfway between
						// boostModeLimitPos and startPos.
						if(trans.position.y + sjTempDist > startPos.y - (startPos.y - boostModeLimitPos) * 0.5f){
							bActionBoostMode = false;
						}
					}
					if(trans.position.y + sjTempDist > startPos.y){
						sjTempDist = startPos.y - trans.position.y;
						stateIndex = 0;
					}
					trans.Translate(Vector3.up * sjTempDist, Space.World);
				}else if(stateIndex == 20){
					sjTempDist = Time.deltaTime * 1.0f;
					if(trans.position.y - sjTempDist < boostModeLimitPos){
						sjTempDist = trans.position.y - boostModeLimitPos;
						stateIndex = 21;
					}
					if(sjTempDist > 0.0f){
						trans.Translate(Vector3.up * -sjTempDist, Space.World);
					}
				}else if(stateIndex == 21){
					if(JumpPlayer.st.vecMove.y < 3.5f){
						stateIndex = 22;
					}
				}else if(stateIndex == 22){
					sjTempDist = Time.deltaTime * 1.0f;
					if(bActionBoostMode){
						if(trans.position.y + sjTempDist > startPos.y - (startPos.y - boostModeLimitPos) * 0.5f){
							bActionBoostMode = false;
						}
					}
					if(trans.position.y + sjTempDist > startPos.y){
						sjTempDist = startPos.y - trans.position.y;
						stateIndex = 0;
					}
					trans.Translate(Vector3.up * sjTempDist, Space.World);
				}
			}
		}else if(JumpPlayer.st.playerState == PlayerState.FallDown){
			timerFall += Time.deltaTime;
			if(timerFall < 0.5f){
				// Speed grows linearly from 0 to 0.5 over the first 0.5 s of a fall, then stays at
				// 0.5.
				sjTempDist = Time.deltaTime * 0.5f * timerFall * 2f;
			}else{
				sjTempDist = Time.deltaTime * 0.5f;
			}
			
			if(trans.position.y - sjTempDist < fallLimitPos){
				sjTempDist = trans.position.y - fallLimitPos;
			}
			
			// If the rig is below fallLimitPos, the clamped step is negative, so this moves it
			// back up to the limit.
			if(sjTempDist != 0.0f){
				trans.Translate(Vector3.up * -sjTempDist, Space.World);
			}
		}
	}
	
	/// <summary>
	/// Ignored during a recovery rise or any larger reaction. A pickup in the pause restarts the
	/// wait, and a pickup while returning resumes the dip from the current depth.
	/// </summary>
	public void SetActionSmallStar(){
		if(bJumpOnFalling){
			return;
		}
		
		if(stateIndex >= 10){
			return;
		}
		sjTimer = 0;
		if(stateIndex == 1){return;}
		if(stateIndex == 0){
			stateIndex = 1;
			sjCurMovedDistance = 0;
		}else if(stateIndex == 2){
			sjTimer = 0;
		}else if(stateIndex == 3){
			stateIndex = 1;
		}
	}

	/// <summary>
	/// Cancels a recovery rise and replaces small-star or middle-star states, but never a heart or
	/// boost.
	/// </summary>
	public void SetActionMiddleStar(){
		if(bJumpOnFalling){
			bJumpOnFalling = false;
		}
		
		if(stateIndex >= 15){
			return;
		}
		
		stateIndex = 10;
	}

	public void SetActionHeart(){
		if(bJumpOnFalling){
			bJumpOnFalling = false;
		}
		// A heart is refused during the boost's descent and wait, but is allowed once the boost is
		// returning in state 22.
		if(stateIndex != 22 && stateIndex >= 20){
			return;
		}
		
		stateIndex = 15;
	}
	
	public void SetActionBoostMode(){
		stateIndex = 20;
		bActionBoostMode = true;
	}
	
	/// <summary>
	/// Resetting timerFall makes the next fall start again from the slow end of its ramp.
	/// </summary>
	public void SetActionJumpOnFalling(){
		bJumpOnFalling = true;
		timerFall = 0;
	}
	
	int stateIndexDie = 0;
	float velDie = 0;
	/// <summary>
	/// A negative velDie makes the die motion in Update start downward.
	/// </summary>
	public void SetActionDie(){
		stateIndexDie = 1;
		timerFall = 0;
		velDie = -1;
	}

}
