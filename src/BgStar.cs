/*
 * Makes a star twinkle. Each enable picks a random scale from 0.3 to 1 and clears the alpha. Every
 * 0 to 0.3 seconds it then sets a random alpha of 0.3–0.9 times rateAlpha; rateAlpha stays 0,
 * which keeps the star invisible, until SetRateAlpha is called.
 */
using UnityEngine;
using System.Collections;

public class BgStar : MonoBehaviour {
	Transform trans;
	tk2dSprite sprite;

	Vector3 vecTemp = Vector3.zero;
	Color colorTemp = Color.white;

	float timerMaintain;

	float rateAlpha;

	float scale;

	void Awake() {
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
	}

	void OnEnable() {
		scale = Random.Range(0.3f, 1f);
		vecTemp.Set(scale, scale, 1f);
		sprite.scale = vecTemp;

		colorTemp = sprite.color;
		colorTemp.a = 0;
		sprite.color = colorTemp;

		StartCoroutine(CoUpdate());
	}

	public void SetRateAlpha(float _rateAlpha) {
		rateAlpha = _rateAlpha;
	}

	IEnumerator CoUpdate() {
		while(true) {
			yield return new WaitForSeconds(timerMaintain);

			timerMaintain = Random.Range(0, 0.3f);

			colorTemp = sprite.color;
			colorTemp.a = Random.Range(0.3f, 0.9f) * rateAlpha;
			sprite.color = colorTemp;
		}
	}
}
