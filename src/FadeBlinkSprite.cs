/*
 * Blinks a tk2d sprite by moving its alpha at 2 per second down to 0 and back up to 1, holding at
 * full opacity for about 0.2 s on each peak.
 */
using UnityEngine;

public class FadeBlinkSprite : MonoBehaviour {

	Color colorTemp = Color.white;
	public tk2dSprite sprite;
	float maxA = 1f;
	float minA;
	
	float dir = 1f;		// 1, -1
	float speed = 2f;
	
	float timer;
	
	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
		colorTemp = sprite.color;
		colorTemp.a += Time.deltaTime *dir *speed;
		sprite.color = colorTemp;
		
		if (dir == -1){
			if (sprite.color.a <= minA){
				dir *= -1f;
				// The hold timer is set only here, so the first peak after start flips back at
				// once.
				timer = 0.2f;
			}
		}else if (dir == 1){
			if (sprite.color.a >= maxA){
				timer -= Time.deltaTime;
				if (timer < 0f){
					dir *= -1f;
				}
			}
		}
	}
}
