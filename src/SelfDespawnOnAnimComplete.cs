/*
 * Plays an animation on spawn and returns the object to the pool named PoolName when the clip
 * completes.
 */
using UnityEngine;

public class SelfDespawnOnAnimComplete : MonoBehaviour {
	Transform trans;
	GameObject gobj;

	tk2dSpriteAnimator anim;
	
	public string PoolName;
	
	public string AnimNamePrefix = string.Empty;
	public int MinIndex;
	public int MaxIndex;
	
	void Awake() 
	{
		trans = transform;
		gobj = gameObject;
		anim = GetComponent<tk2dSpriteAnimator>();

		if( anim != null )
			anim.AnimationCompleted = SelfDespawn;
	}
	public void OnSpawned()
	{
		anim.Stop();
		// Without a prefix or with MaxIndex 0, the default clip plays. Otherwise a suffix from
		// MinIndex to MaxIndex inclusive is chosen: 1 to 3 gives 1, 2 or 3.
		if( MaxIndex == 0 || AnimNamePrefix == string.Empty )
		{
			anim.Play();
		}
		else
		{
			anim.Play( AnimNamePrefix + Random.Range(MinIndex, MaxIndex+1));
		}
	}
	public void DespawnThis()
	{
		// The activeSelf check skips the despawn when the object is already inactive.
		if( gobj.activeSelf )
		{
			PoolManager.Pools[PoolName].Despawn(trans);
		}
	}
	public void SelfDespawn(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		if( gobj.activeSelf )
		{
			PoolManager.Pools[PoolName].Despawn(trans);
		}
	}
}
