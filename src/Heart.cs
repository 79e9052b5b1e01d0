/*
 * A pooled pickup that rises at a random vertical speed while swinging left and right around a
 * random start column, and pulses its sprite scale up and down. OnSpawned rolls the swing and
 * speed and places the object. Update then moves it, flips the acceleration each time it crosses
 * the start column, and despawns it once it leaves a height band. While the object is above the
 * camera's top edge, TransSign is shown pinned just under that edge at the same x, so the player
 * can see it coming. CollideWithPlayer despawns the object once.
 */
using UnityEngine;

public class Heart : MonoBehaviour {
	Transform trans;
	Vector3 vecTemp= Vector3.zero;
	Vector3 vecMove= Vector3.zero;
	Collider col;
	tk2dSprite sprite;

	public Transform TransSign;

	/// <summary>
	/// Not read or written here.
	/// </summary>
	int stateMove;
	/// <summary>
	/// Sign of the horizontal acceleration, always ±1; Update flips it each time the object crosses
	/// startPosX.
	/// </summary>
	float accDir;
	float moveWidthHalf;
	float moveSpeedRelVar= 1f;
	float moveAccX;
	float moveStartVel;
	float startPosX;
	float curVelY;
	float absSpeedY;

	bool bEaten= false;

	void Awake () {
		trans= transform;
		col= collider;
		sprite= GetComponent <tk2dSprite>( );
	}

	public void OnSpawned ( ) {
		col.enabled= true;
		bEaten= false;

		// Acceleration and starting velocity share a sign, but the first Update after the object
		// moves past startPosX flips accDir, so the object then decelerates away from the start.
		accDir= Random.value < 0.5f ? -1f : 1f;
		moveWidthHalf= Random.Range (0.1f, 0.5f);
		moveSpeedRelVar= Random.Range (0.3f, 0.6f);

		// The start speed v = sqrt(2·a·w) makes the object stop exactly w away from startPosX. For
		// example, r=0.5 gives a=1.5, and w=0.3 gives v≈0.95. The object then swings through ±w
		// around the start.
		moveAccX= 6f * moveSpeedRelVar * moveSpeedRelVar;
		moveStartVel= Mathf.Sqrt (2f * Mathf.Abs (moveAccX) * moveWidthHalf);
		vecMove.x= moveStartVel * accDir;

		vecMove.y= Random.Range (0.5f, 1.5f);

		// Keeps the whole swing, startPosX ± moveWidthHalf, at least 0.2 inside the screen
		// half-width.
		startPosX= Random.Range (-(SystemManager.winHalfWidth - moveWidthHalf - 0.2f), SystemManager.winHalfWidth - moveWidthHalf - 0.2f);
		vecTemp= trans.position;
		vecTemp.x= startPosX;
		trans.position= vecTemp;

		TransSign.gameObject.SetActive (true);
		vecTemp= trans.position;
		// The sign sits 0.6 below the camera's top edge. Update repeats this placement every frame
		// while the sign is active.
		vecTemp.y= SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight - 0.6f;
		TransSign.position= vecTemp;
	}

	public void CollideWithPlayer ( ) {
		// The guard keeps a second contact from despawning the object twice.
		if (bEaten)
			return;

		bEaten= true;
		col.enabled= false;
		PoolManager.Pools ["Pool"].Despawn (trans);
	}

	void Update () {
		// The upper bound is an absolute height, not one relative to the camera. The lower bound
		// trails the moving dead line by half a screen.
		if (trans.position.y > SystemManager.winHeight * 2f || trans.position.y < SystemManager.st.curDeadPosY - SystemManager.winHalfHeight) {
			PoolManager.Pools ["Pool"].Despawn (trans);
			return;
		}

		vecMove.x += Time.deltaTime * accDir * moveAccX;

		trans.Translate (Time.deltaTime * vecMove, Space.World);

		if (accDir > 0f && trans.position.x > startPosX || accDir < 0f && trans.position.x < startPosX) {
			accDir*= -1f;
		}





		scaleCur= sprite.scale.x;
		scaleCur+= Time.deltaTime * scaleDir * scaleSpeed;

		vecTemp.Set (scaleCur, scaleCur, 1f);
		sprite.scale= vecTemp;

		// The pulse runs between scaleBase 1.7 and scaleMax 1.9 at 1 unit per second, so one full
		// cycle takes about 0.4 s.
		if (scaleDir == 1f && scaleCur > scaleMax) {
			scaleDir*= -1f;
		} else if (scaleDir == -1f && scaleCur < scaleBase) {
			scaleDir*= -1f;
		}

		// The sign hides once the object drops into view, and reappears if the object rises above
		// the top edge again.
		if (TransSign.gameObject.activeSelf) {
			vecTemp= trans.position;
			vecTemp.y= SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight - 0.6f;
			TransSign.position= vecTemp;

			if (trans.position.y < SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight)
				TransSign.gameObject.SetActive (false);
		} else if (trans.position.y > SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight) {
			TransSign.gameObject.SetActive (true);
			vecTemp= trans.position;
			vecTemp.y= SystemManager.st.transMainCam.position.y + SystemManager.winHalfHeight - 0.6f;
			TransSign.position= vecTemp;
		}
	}

	float scaleBase= 1.7f;
	float scaleMax= 1.9f;
	float scaleDir= 1f;
	float scaleSpeed= 1f;
	float scaleCur;
}
