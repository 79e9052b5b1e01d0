/*
 * A pooled star that plays a rotate animation and pulses its scale. After SetMoving it moves both
 * vertically and horizontally, bouncing between limits. CoScaleUpDown runs from spawn, and also
 * despawns the star once it falls below the dead line. On collection all coroutines stop, the star
 * plays its eaten clip, spawns an effect and shrinks to zero before despawning. Vertical speed is
 * applied only inside CoMoveH, so a star that never gets SetMoving is not moved by this script.
 */
using UnityEngine;
using System.Collections;

public class StarNew0 : MonoBehaviour {
	const float SPRITE_HALF_WIDTH= 0.12f;

	Vector3 vecMove= Vector3.zero;
	Vector3 vecTemp= Vector3.zero;
	Vector3 vecEffectOffset= new Vector3 (0f, 0.1f, 0f);

	Transform trans;
	tk2dSprite sprite;
	tk2dSpriteAnimator anim;
	Collider col;

	int typeIndex; // 0 : gold | 1 : diamond
	int colorIndex;

	bool bVisible;
	bool bMovingH;
	bool bEaten;

	float leftLimit;
	float rightLimit;
	float direction;
	float speedH;
	float spriteHalfHeight;
	/// <summary>
	/// scaleBase is the prefab's sprite scale captured in Awake. It is the lower pulse bound and
	/// the reference for the eaten pop.
	/// </summary>
	float scaleBase;
	float scaleMax;
	float scaleCur;

	bool isAnimed;
	float delayAnim;

	float scaleDir= 1f;
	float scaleSpeed= 0.7f;

	float timerDespawn;
	bool bWaitDespawn;

	void Awake ( ) {
		trans= transform;
		sprite= GetComponent <tk2dSprite>( );
		anim= GetComponent <tk2dSpriteAnimator>( );
		col= collider;

		scaleBase= sprite.scale.x;
		scaleMax= scaleBase;
	}

	public void OnSpawned ( ) {
		bWaitDespawn= false;
		isAnimed= false;

		StartCoroutine (CoScaleUpDown ());
	}

	void DespawnThis ( ) {
		PoolManager.Pools ["Pool"].Despawn (trans);
	}

	void DespawnWait ( ) {
		bWaitDespawn= true;
		timerDespawn= 0f;
	}

	/// <summary>
	/// indexPos staggers delayAnim by 0.1 s per position, so index 3 waits 0.3 s. The rotate clip
	/// starts at a random time up to 1.06 s so neighbouring stars are out of step. Diamonds get
	/// colors 0 to 3 and a larger pulse peak, 1.6 against gold's 1.3.
	/// </summary>
	public void SetUp (int _typeIndex, float _speedV, float _scale, int indexPos) {
		typeIndex= _typeIndex;
		vecMove.Set (0f, _speedV, 0f);

		delayAnim= indexPos * 0.1f;

		bWaitDespawn= false;
		bMovingH= false;
		bEaten= false;
		col.enabled= true;
		renderer.enabled= true;

		if (typeIndex == 0) {
			anim.PlayFrom ("Star0_Rotate", Random.Range (0f, 1.06f));
			scaleMax= 1.3f;
		} else if (typeIndex == 1) {
			colorIndex= UnityEngine.Random.Range (0, 4);
			anim.PlayFrom ("Star1_" + colorIndex + "_Rotate", Random.Range (0f, 1.06f));
			scaleMax= 1.6f;
		}

		scaleCur= Random.Range (scaleBase, scaleMax);
		vecTemp.Set (scaleCur, scaleCur, 1f);
		sprite.scale= vecTemp;

		// This multiplies the persistent field, so each SetUp keeps the 0.7 magnitude but may flip
		// the sign again from its previous value.
		scaleSpeed*= (Random.value < 0.5f ? 1f : -1f);
	}

	public void SetMoving (float _leftLimit, float _rightLimit, float _dir, float _speedH) {
		bMovingH= true;

		leftLimit= _leftLimit;
		rightLimit= _rightLimit;
		direction= _dir;
		speedH= _speedH;
		vecMove.x= _speedH;

		StartCoroutine (CoMoveH ());
	}

	///
	/// <summary>Return Type of Star : gold = 0, diamond = 1</summary>
	///
	public int CollideWithPlayer ( ) {
		if (bEaten) {
			return -1;
		}

		bEaten= true;
		col.enabled= false;
		// Stops the pulse and horizontal-move coroutines, so the eaten effect's scale is not
		// overwritten.
		StopAllCoroutines ();
		RunDespawnEffect ();
		return typeIndex;
	}

	void RunDespawnEffect ( ) {
		if (typeIndex == 0) {
			anim.Play ("Star0_Eaten");
		} else {
			anim.Play ("Star1_" + colorIndex + "_Eaten");
			if (SystemManager.st.IsSocialLoggedIn ()) {
				// Color 2 counts as red, 0 as green, 1 as blue and 3 as purple. Nothing is counted
				// unless signed in.
				if (colorIndex == 2) {
					AchievementManager.st.Process100RedStars ();
				} else if (colorIndex == 0) {
					AchievementManager.st.Process100GreenStars ();
				} else if (colorIndex == 1) {
					AchievementManager.st.Process100BlueStars ();
				} else if (colorIndex == 3) {
					AchievementManager.st.Process100PuppleStars ();
				}
			}
		}

		// Pops the star to 1.5 × scaleBase. CoEaten then shrinks it at 11 per second: with
		// scaleBase 1, that takes about 0.14 s.
		scaleCur= scaleBase * 1.5f;
		vecTemp.Set (scaleCur, scaleCur, 1f);
		sprite.scale= vecTemp;

		trans.Translate (vecEffectOffset, Space.World);
		// The star has already moved up by the offset, so the effect appears 0.2 above the star's
		// original spot.
		ObjectSpawner.st.SpawnEffectEatStar (trans.position + vecEffectOffset);

		StartCoroutine (CoEaten ());
	}

	IEnumerator CoEaten ( ) {
		while (true) {
			yield return null;
			scaleCur-= Time.deltaTime * 11f;
			if (scaleCur < 0f) {
				scaleCur= 0f;
				DespawnThis ();
				break;
			} else {
				vecTemp.Set (scaleCur, scaleCur, 1f);
				sprite.scale= vecTemp;
			}
		}
	}

	float lastUpdateTimeScale;
	float deltaTimeScale;
	IEnumerator CoScaleUpDown ( ) {
		while (true) {
			lastUpdateTimeScale= Time.time;
			// Steps only every 0.07 s, but measures the real elapsed time so the pulse rate does
			// not depend on the wait.
			yield return new WaitForSeconds (0.07f);
			deltaTimeScale= Time.time - lastUpdateTimeScale;

			scaleCur= sprite.scale.x;
			scaleCur+= deltaTimeScale * scaleSpeed;

			if (scaleCur > scaleMax && scaleSpeed > 0f) {
				scaleCur= scaleMax;
				scaleSpeed*= -1f;
			} else if (scaleCur < scaleBase && scaleSpeed < 0f) {
				scaleCur= scaleBase;
				scaleSpeed*= -1f;
			}

			vecTemp.Set (scaleCur, scaleCur, 1f);
			sprite.scale= vecTemp;

			// The 0.12 sprite half-width makes the star despawn as soon as it starts to cross the
			// dead line.
			if (trans.position.y < SystemManager.st.curDeadPosY + SPRITE_HALF_WIDTH) {
				DespawnThis ();
				break;
			}
		}
	}

	IEnumerator CoCheckAnimPos ( ) {
		while (true) {
			yield return new WaitForSeconds (0.02f);
			// Polls every 0.02 s. Once the condition holds, it marks the star as animated and
			// starts AnimDelay a single time.
			if (trans.position.y < JumpPlayer.st.trans.position.y + -(trans.position.x - 1f) + 1f) {
				isAnimed= true;
				StartCoroutine (AnimDelay ());
				break;
			}
		}
	}

	IEnumerator CoMoveH ( ) {
		while (true) {
			yield return null;
			trans.Translate (Time.deltaTime * new Vector3 (vecMove.x * direction, vecMove.y, 0f), Space.World);

			if (trans.position.x > rightLimit && direction == 1f) {
				vecTemp= trans.position;
				vecTemp.x= rightLimit;
				trans.position= vecTemp;
				direction*= -1f;
			} else if (trans.position.x < leftLimit && direction == -1f) {
				vecTemp= trans.position;
				vecTemp.x= leftLimit;
				trans.position= vecTemp;
				direction*= -1f;
			}
		}
	}

	IEnumerator AnimDelay ( ) {
		yield return new WaitForSeconds (delayAnim);
		if (typeIndex == 0) {
			anim.Play ("Star0_Rotate");
		} else {
			anim.Play ("Star1_" + colorIndex + "_Rotate");
		}
	}

	/// <summary>
	/// Restarts the rotate clip, then clears AnimationCompleted so this handler runs only once.
	/// </summary>
	void RotateCompleteDelegate (tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip) {
		anim.Stop ();
		if (typeIndex == 0) {
			anim.Play ("Star0_Rotate");
		} else {
			anim.Play ("Star1_" + colorIndex + "_Rotate");
		}

		anim.AnimationCompleted= null;
	}
}
