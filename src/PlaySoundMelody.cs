/*
 * Plays the clip at the player's current melody index, then returns itself to the "Sound" pool
 * when playback ends. The index must be within Clips.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundMelody : MonoBehaviour {
	AudioSource aud;
	Transform trans;

	public AudioClip[] Clips;

	void Awake ( ) {
		aud= audio;
		trans= transform;
	}
	public void OnSpawned ( ) {
		aud.clip= Clips[JumpPlayer.st.curMelodySoundIdx];
		StartCoroutine (PlayClip ());
	}
	IEnumerator PlayClip ( ) {
		aud.Play ();
		while (aud.isPlaying) {
			yield return null;
		}
		PoolManager.Pools ["Sound"].Despawn (trans);
	}
}
