/*
 * A pooled object that, once the player touches it, turns off its collider and fades its sprite
 * alpha at 5 per second. It despawns when the alpha reaches zero, about 0.2 s from full opacity.
 * OnSpawned restores scale, color and collider for reuse.
 */
using UnityEngine;

public class Line : MonoBehaviour {
	Transform trans;
	Color colorTemp= Color.clear;
	tk2dSprite sprite;

	int stateIndex;

	void Awake () {
		trans= transform;
		sprite= GetComponent <tk2dSprite>( );
	}

	public void OnSpawned ( ) {
		stateIndex= 0;
		collider.enabled= true;
		sprite.scale= Vector3.one;
		sprite.color= Color.white;
	}

	public void CollideWithPlayer ( ) {
		// State 1 is the only state Update acts on. State 0 leaves the line idle.
		stateIndex= 1;
		collider.enabled= false;
	}

	void Update () {
		if (stateIndex == 1) {
			colorTemp= sprite.color;
			colorTemp.a-= Time.deltaTime * 5f;
			sprite.color= colorTemp;
			if (colorTemp.a <= 0f) {
				PoolManager.Pools ["Pool"].Despawn (trans);
			}
		}
	}
}
