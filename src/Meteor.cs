/*
 * A pooled bee or mosquito enemy that first appears as a warning sign and then falls. In state 1
 * the sign tracks the player's x for chaseTime seconds. In state 2 CoFadeOutSign grows and fades
 * the sign. In state 3 the enemy falls at AbsSpeed with its collider on, parented to the scrolling
 * layer. SetDie knocks it away along the player's velocity. A white overlay animator flashes a set
 * number of times through TurnOnAnimEffect and Update. SetUp is meant to follow OnSpawned, since
 * OnSpawned zeroes timerChase and SetUp reloads it.
 */
using UnityEngine;
using System.Collections;

public class Meteor : MonoBehaviour {
	const float WARNING_OFFSET_Y= -0.4f;

	Transform trans;
	Vector3 vecTemp= Vector3.zero;
	/// <summary>
	/// Horizontal chase velocity. SetUp replaces its x with the chase speed.
	/// </summary>
	Vector3 vecMoveH= Vector3.right * 0.5f;
	Vector3 vecScaleSign= new Vector3 (1f, 1f, 1f);
	Vector3 vecHit= Vector3.zero;
	Collider col;
	tk2dSpriteAnimator animEnemy;
	Color colorTemp= Color.clear;

	public tk2dSpriteAnimator animWhite;

	public Material EffectMaterial;
	public AudioSource audSrcBee;

	/// <summary>
	/// Fall speed in world units per second, used only in state 3.
	/// </summary>
	public float AbsSpeed;

	bool isPassed= false;

	float timerChase;
	int stateIndex;
	float chaseTime;
	float warningLineHeight;
	float dir;
	float animEffectSpeed= 2f;

	/// <summary>
	/// Chooses the fall clips and achievements: 0 is a bee, and any other value plays the mosquito
	/// clips.
	/// </summary>
	public int TypeIndex;

	/// <summary>
	/// The sprite scale set up in the prefab, captured in Awake. It is restored when the fall
	/// starts, because the sign phase uses vecScaleSign instead.
	/// </summary>
	Vector3 vecScaleBase;

	bool isDead= false;

	/// <summary>
	/// How many more white flashes remain, and whether a flash is currently fading.
	/// </summary>
	int countAnimEffect;
	int stateAnimEffect;

	void Awake () {
		trans= transform;
		col= collider;
		animEnemy= GetComponent <tk2dSpriteAnimator>( );

		vecScaleBase= animEnemy.Sprite.scale;
	}

	public void OnSpawned ( ) {
		isDead= false;
		isPassed= false;
		timerChase= 0f;
		// State 1 is the sign chase. The collider stays off until the fall begins.
		stateIndex= 1;
		col.enabled= false;
		animEnemy.Stop ();
		animWhite.Stop ();
		animEnemy.Play ("Sign");

		animEnemy.Sprite.scale= vecScaleSign;

		audSrcBee.volume= 0.8f;
		audSrcBee.Play ();

		TurnOffAnimEffect ();
	}

	public void OnDespawned ( ) {
		TurnOffAnimEffect ();
		audSrcBee.Stop ();
	}

	public void SetUp (float _speedV, float _speedH, float _chaseTime) {
		AbsSpeed= _speedV;
		vecMoveH.x= _speedH;
		chaseTime= _chaseTime;
		timerChase= chaseTime;

		vecTemp= trans.localPosition;
		vecTemp.x= Random.Range (-0.7f, 0.7f);
		// Puts the sign 0.4 below the top edge in the parent's local space, at a random x within
		// ±0.7.
		vecTemp.y= (SystemManager.winHalfHeight + WARNING_OFFSET_Y);
		trans.localPosition= vecTemp;

		animEnemy.Sprite.color= Color.white;
		trans.localScale= Vector3.one;
	}

	public void CollideWithPlayer ( ) {
		// Only counts toward achievements when signed in. A TypeIndex other than 0 or 1 counts
		// nothing. Contact alone does not kill the enemy; SetDie does that.
		if (SystemManager.st.IsSocialLoggedIn ()) {
			if (TypeIndex == 0) {
				AchievementManager.st.Process10Bees ();
			} else if (TypeIndex == 1) {
				AchievementManager.st.Process10Mosquitos ();
			}
		}
	}

	void Update () {
		if (trans.position.y < SystemManager.st.curDeadPosY) {
			PoolManager.Pools ["Pool"].Despawn (trans);
		}

		// Each flash starts at grey 0.12 with alpha 0.5 and fades at 2 per second, so it lasts
		// 0.25 s. Three flashes take about 0.75 s.
		if (stateAnimEffect == 1) {
			colorTemp= animWhite.Sprite.color;
			colorTemp.a-= Time.deltaTime * animEffectSpeed;
			colorTemp.r-= Time.deltaTime * animEffectSpeed;
			colorTemp.g-= Time.deltaTime * animEffectSpeed;
			colorTemp.b-= Time.deltaTime * animEffectSpeed;
			animWhite.Sprite.color= colorTemp;

			if (colorTemp.a <= 0f) {
				stateAnimEffect= 0;
				--countAnimEffect;

				if (countAnimEffect <= 0)
					TurnOffAnimEffect ();
				else
					TurnOnAnimEffect ();
			}
		}

		if (stateIndex == 1) {
			dir= JumpPlayer.st.trans.position.x - trans.position.x;
			// A 0.01 dead zone stops the sign from jittering back and forth once it lines up with
			// the player.
			if (dir > 0.01f || dir < -0.01f) {
				trans.Translate (Time.deltaTime * vecMoveH * (dir > 0f ? 1f : -1f), Space.World);
			}

			timerChase-= Time.deltaTime;
			if (timerChase < 0f) {
				// State 2 holds the enemy still while CoFadeOutSign runs; that coroutine sets
				// state 3 when it finishes.
				stateIndex= 2;
				StartCoroutine (CoFadeOutSign ());
			}

			return;
		}

		if (stateIndex == 2) {
			return;
		}
		

		if (stateIndex == 3) {
			trans.Translate (Vector3.down * Time.deltaTime * AbsSpeed, Space.World);
		}

		// After SetDie the enemy keeps the player's velocity from the moment of the hit. It
		// despawns outside fixed world bounds: ±(half-width + 0.2) in x, and above 8 or below -1
		// in y.
		if (isDead) {
			trans.Translate (Time.deltaTime * vecHit, Space.World);
			if (trans.position.x > SystemManager.winHalfWidth + 0.2f || trans.position.x < -SystemManager.winHalfWidth - 0.2f || trans.position.y > 8f || trans.position.y < -1f) {
				PoolManager.Pools ["Pool"].Despawn (trans);
			}
		}
	}

	public void SetSpeed (float _speed) {
		AbsSpeed= _speed;
	}

	public void SetDie () {
		if (isDead)
			return;

		isDead= true;
		// The velocity is copied at the moment of the hit, so later changes to the player's motion
		// do not steer the knocked-away enemy.
		vecHit= JumpPlayer.st.vecMove;
		col.enabled= false;
	}

	public void TurnOnAnimEffect ( ) {
		stateAnimEffect= 1;
		colorTemp.r= 0.12f;
		colorTemp.g= 0.12f;
		colorTemp.b= 0.12f;
		colorTemp.a= 0.5f;
		animWhite.Sprite.color= colorTemp;

		animWhite.renderer.enabled= true;
	}

	public void TurnOffAnimEffect ( ) {
		stateAnimEffect= 0;
		animWhite.Sprite.color= Color.clear;
		animWhite.renderer.enabled= false;
	}

	IEnumerator CoFadeOutSign ( ) {
		while (true) {
			yield return null;
			vecTemp= trans.localScale;
			// Scale grows and alpha falls at 6 per second, so the sign vanishes after about 1/6 s
			// at roughly twice its size.
			vecTemp.x+= Time.deltaTime * 6f;
			vecTemp.y= vecTemp.x;
			trans.localScale= vecTemp;

			colorTemp= animEnemy.Sprite.color;
			colorTemp.a-= Time.deltaTime * 6f;
			animEnemy.Sprite.color= colorTemp;

			if (colorTemp.a <= 0f) {
				stateIndex= 3;
				animEnemy.Sprite.color= Color.white;
				trans.localScale= Vector3.one;
				// Resets the look the sign changed, nudges the enemy up 0.1, and moves it under
				// the scrolling layer so it scrolls with the level while it falls.
				trans.Translate (Vector3.up * 0.1f, Space.World);
				trans.parent= SystemManager.st.transScrollObject;
				col.enabled= true;
				animEnemy.Sprite.scale= vecScaleBase;
				animEnemy.Stop ();
				animWhite.Stop ();
				if (TypeIndex == 0) {
					animEnemy.Play ("Bee_Fall");
					animWhite.Play ("Bee_Fall");
				} else {
					animEnemy.Play ("Mosquito_Fall");
					animWhite.Play ("Mosquito_Fall");
				}

				audSrcBee.volume= 1f;

				countAnimEffect= 3;
				TurnOnAnimEffect ();
				break;
			}
		}
	}
}
