/*
 * Shrinks a pooled sprite from full size at 2 scale units per second and despawns it to "Pool"
 * once x scale goes below zero, about half a second after OnSpawned.
 */
using UnityEngine;

public class EffectEatStar : MonoBehaviour {
	tk2dSprite sprite;

	Vector3 vecTemp = Vector3.zero;


	void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
	}
	public void OnSpawned()
	{
		sprite.scale = Vector3.one;
	}
	void Update () {
		vecTemp = sprite.scale;
		vecTemp -= Time.deltaTime * Vector3.one * 2.0f;
		if( vecTemp.x < 0.0f )
		{
			PoolManager.Pools["Pool"].Despawn(transform);
		}
		
		sprite.scale = vecTemp;
	}
}
