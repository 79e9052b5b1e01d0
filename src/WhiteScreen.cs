/*
 * Screen-flash singleton: Awake hides the object, RunEffect shows it, and Update, which runs only
 * while the object is active, hides it again after about 0.02 seconds.
 */
using UnityEngine;

public class WhiteScreen : MonoBehaviour {
	public static WhiteScreen st;

	GameObject go;

	float timer;

	void Awake() {
		st = this;

		go = gameObject;
		go.SetActive(false);
		renderer.enabled = true;
	}

	public void RunEffect() {
		go.SetActive(true);
		timer = 0.02f;
	}

	void Update(){
		timer -= Time.deltaTime;

		if(timer < 0f) {
			go.SetActive(false);
		}
	}
}
