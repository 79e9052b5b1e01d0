/*
 * While switched on, fades a group of tk2d sprites from full alpha down to 0.3 and back, over and
 * over, until SetEffectOff makes them opaque white.
 */
using UnityEngine;

public class FadeEffectTimer : MonoBehaviour {

	Color colorTemp = Color.white;
	
	public tk2dSprite[] sprites;
	int numSprites;
	float fadeSpeed = 4f;
	
	int stateIndex = 0;	// 0 : none   1 : minus   2 : plus
	
	void Start(){
		// Set in Start, so a SetEffectOff call before Start loops over no sprites.
		numSprites = sprites.Length;
	}
	
	public void SetEffectOn(){
		stateIndex = 1;
	}
	
	public void SetEffectOff(){
		stateIndex = 0;
		for (int i=0; i<numSprites; i++){
			sprites[i].color = Color.white;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (stateIndex == 1){
			// Every sprite copies the first sprite's colour. At fadeSpeed 4, one dip from 1 to 0.3
			// takes about 0.175 s.
			colorTemp = sprites[0].color;
			colorTemp.a -= Time.deltaTime *fadeSpeed;
			for (int i=0; i<numSprites; i++){
				sprites[i].color = colorTemp;
			}
			if (colorTemp.a <= 0.3f){
				stateIndex = 2;
			}
		}else if (stateIndex == 2){
			colorTemp = sprites[0].color;
			colorTemp.a += Time.deltaTime *fadeSpeed;
			for (int i=0; i<numSprites; i++){
				sprites[i].color = colorTemp;
			}
			if (colorTemp.a >= 1f){
				stateIndex = 1;
			}
		}
	}
}
