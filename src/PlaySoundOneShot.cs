/*
 * Plays a sound once on spawn and returns itself to the "Sound" pool when it ends. When Clips has
 * entries, the clip is chosen at random from MinIndex to MaxIndex inclusive; otherwise the
 * AudioSource keeps its current clip.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class PlaySoundOneShot : MonoBehaviour {
	AudioSource aud;
	Transform trans;

	public AudioClip[] Clips;
	public int MinIndex;
	public int MaxIndex;

	void Awake ( ) {
		aud= audio;
		trans= transform;
	}
	public void OnSpawned ( ) {
		trans.localPosition= Vector3.zero;
		if (Clips != null && Clips.Length > 0) {
			// The integer Random.Range excludes its upper bound, hence the +1. MinIndex 0 and
			// MaxIndex 2 pick from clips 0, 1 and 2.
			aud.clip= Clips[Random.Range (MinIndex, MaxIndex+1)];
		}
		StartCoroutine (PlayClip ());
	}
	IEnumerator PlayClip ( ) {
		aud.Play ();
		while (aud.isPlaying) {
			yield return null;
		}
		PoolManager.Pools ["Sound"].Despawn (transform);
	}
}
