/*
 * A pooled collectible (gold, diamond or egg) that moves vertically at the speed given to SetUp,
 * and can bounce horizontally between two limits after SetMoving. When the player collects it,
 * CollideWithPlayer hides it and turns off its collider and trail. Update then waits trail.time
 * before despawning, so the trail can finish fading. Falling below the screen bottom goes through
 * the same delayed despawn.
 */
using UnityEngine;

public class Star : MonoBehaviour {
	Vector3 vecMove= Vector3.zero;
	Vector3 vecTemp= Vector3.zero;
	Transform trans;
	tk2dSprite sprite;
	Collider col;
	TrailRenderer trail;

	int typeIndex;
	// 0 : gold
	// 1 : diamond
	// 2 : egg

	int colorIndex;

	bool bVisible;
	bool bMovingH;
	bool bEaten;

	float leftLimit;
	float rightLimit;
	float direction;
	float speedH;

	float timerDespawn;

	/// <summary>
	/// While this is set, Update does no movement and only counts down to the despawn.
	/// </summary>
	bool bWaitDespawn= false;

	void Awake ( ) {
		trans= transform;
		sprite= GetComponent <tk2dSprite>( );
		col= collider;
		trail= GetComponent <TrailRenderer>( );
	}

	void Start ( ) {
	}

	public void OnSpawned ( ) {}

	public void OnDespawned ( ) {
		trans.parent= null;
	}

	void DespawnThis ( ) {
		bWaitDespawn= true;
		timerDespawn= 0f;
	}

	/// <summary>
	/// Resets the collected state, picks the sprite by type, and scales it. Diamonds get a random
	/// color 0 to 4. Unknown types fall back to gold. Returns the sprite's half-width from its
	/// bounds so the caller can space items.
	/// </summary>
	public float SetUp (int _typeIndex, float _speedV, float _scale) {
		typeIndex= _typeIndex;

		bWaitDespawn= false;
		bMovingH= false;
		bEaten= false;
		col.enabled= true;
		renderer.enabled= true;

		if (typeIndex == 0) {
			sprite.SetSprite ("Star0");
		} else if (typeIndex == 1) {
			colorIndex= UnityEngine.Random.Range (0, 5);
			sprite.SetSprite ("Star" + typeIndex + "_" + colorIndex);
		} else if (typeIndex == 2) {
			sprite.SetSprite ("Egg");
		} else {
			typeIndex= 0;
			sprite.SetSprite ("Star0");
		}
		vecMove.y= _speedV;

		vecTemp.Set (_scale, _scale, 1f);
		sprite.scale= vecTemp;
		return sprite.GetBounds( ).extents.x;
	}

	/// <summary>
	/// Like SetUp, but uses the Bean sprite set, with diamond colors 0 to 6. It leaves the
	/// collider, renderer, speed and scale unchanged.
	/// </summary>
	public float SetTypeIndex (int _typeIndex) {
		typeIndex= _typeIndex;

		bMovingH= false;
		bEaten= false;

		if (typeIndex == 0) {
			sprite.SetSprite ("Bean0");
		} else if (typeIndex == 1) {
			colorIndex= Random.Range (0, 7);
			sprite.SetSprite ("Bean" + typeIndex + "_" + colorIndex);
		} else if (typeIndex == 2) {
			sprite.SetSprite ("Egg");
		} else {
			typeIndex= 0;
			sprite.SetSprite ("Bean0");
		}

		return sprite.GetBounds( ).extents.x;
	}

	/// <summary>
	/// The horizontal step uses vecMove.x times direction, so _dir is expected to be exactly 1 or
	/// -1; with any other value the bounce checks never match.
	/// </summary>
	public void SetMoving (float _leftLimit, float _rightLimit, float _dir, float _speedH) {
		bMovingH= true;

		leftLimit= _leftLimit;
		rightLimit= _rightLimit;
		direction= _dir;
		speedH= _speedH;
		vecMove.x= _speedH;
	}

	///
	/// <summary>Return Type of Star : gold = 0, diamond = 1</summary>
	///
	public int CollideWithPlayer ( ) {
		// Returns -1 when already collected. Otherwise it returns typeIndex, which is 2 for an
		// egg.
		if (bEaten) {
			return -1;
		}

		bEaten= true;
		col.enabled= false;
		renderer.enabled= false;
		if (trail != null)
			trail.enabled= false;

		DespawnThis ( );
		return typeIndex;
	}

	void Update () {
		if (bWaitDespawn) {
			if (trail != null) {
				timerDespawn+= Time.deltaTime;
				if (timerDespawn > trail.time) {
					PoolManager.Pools ["Pool"].Despawn (trans);
				}
			} else {
				PoolManager.Pools ["Pool"].Despawn (trans);
			}
			return;
		}

		trans.Translate (Time.deltaTime * Vector3.up * vecMove.y, Space.World);

		// Bottom of the screen plus a 0.2 margin, measured in world y.
		if (trans.position.y < -SystemManager.winHalfHeight - 0.2f) {
			DespawnThis ( );
		}

		if (bMovingH) {
			trans.Translate (Time.deltaTime * Vector3.right * vecMove.x * direction, Space.World);

			if (direction == 1f) {
				// Clamping to the limit before flipping direction keeps the item from overshooting
				// and flipping back and forth outside the range.
				if (trans.position.x >= rightLimit) {
					vecTemp= trans.position;
					vecTemp.x= rightLimit;
					trans.position= vecTemp;
					direction*= -1f;
				}
			} else if (direction == -1f) {
				if (trans.position.x <= leftLimit) {
					vecTemp= trans.position;
					vecTemp.x= leftLimit;
					trans.position= vecTemp;
					direction*= -1f;
				}
			}
		}
	}
}
