/*
 * Runs the egg animation through a small state machine. State 1 starts a shake, and two shakes
 * play back to back through the completion callback (states 2 and 3). State 4 then waits 2 seconds
 * and returns to 1, so the shaking repeats until MainMenuToReady. That call sets state 0 and plays
 * the crack, then the break animation and SystemManager.ReadyToPlay once the crack completes.
 */
using UnityEngine;

public class StartEgg : MonoBehaviour {
	tk2dSpriteAnimator anim;

	public AudioSource audsrcEggShake;
	public AudioSource audsrcEggBreak;

	float timer;

	int stateIndex;

	void Awake() {
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	void Update() {
		if(stateIndex == 1) {
			stateIndex = 2;

			anim.Play("EggShake");
			anim.AnimationCompleted = ShakeCompleteDelegate;

			audsrcEggShake.Play();
		} else if(stateIndex == 4) {
			timer += Time.deltaTime;

			if(timer > 2f) {
				stateIndex = 1;
			}
		}
	}

	public void LoadingToMainMenu() {
		stateIndex = 1;
	}

	public void MainMenuToReady() {
		stateIndex = 0;

		anim.Stop();
		anim.Play("EggCrack");
		anim.AnimationCompleted = CrackCompleteDelegate;

		audsrcEggBreak.Play();
	}

	public void PlayEndToMainMenu() {
		stateIndex = 1;
	}

	public void ShakeCompleteDelegate(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip) {
		if(stateIndex == 2) {
			stateIndex = 3;

			anim.Play("EggShake");
			anim.AnimationCompleted = ShakeCompleteDelegate;

			audsrcEggShake.Play();
		} else if(stateIndex == 3) {
			stateIndex = 4;

			timer = 0f;

			// Clearing the callback keeps later clip completions from reaching this handler during
			// the pause.
			anim.AnimationCompleted = null;
		}
	}

	public void CrackCompleteDelegate(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip) {
		anim.Stop();
		anim.Play("EggBreak");
		anim.AnimationCompleted = null;

		SystemManager.st.ReadyToPlay();
	}
}
