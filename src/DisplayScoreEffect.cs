/*
 * Pulses this object's x and y scale once when RunScoreEffect is called. Update raises the scale
 * from 1.0 to 1.4, then lowers it back to 1.0 and goes idle, keeping z at 1. The coroutine runs
 * the same rise and fall on the digit sprites of the linked DisplayNumber, at a slower rate.
 */
using UnityEngine;
using System.Collections;

public class DisplayScoreEffect : MonoBehaviour {

	Vector3 vecTemp = Vector3.zero;
	Transform trans;
	
	const float scaleTime = 0.05f;
	const float scaleMin = 1.0f;
	const float scaleMax = 1.4f;
	float scaleSpeed = 8f;
	
	public DisplayNumber scriptDN;
	
	public int effectStateIndex = 0;	// 0 : none   1 : upper   2 : lower
	int numbersLength;
	float numberScaleMin;
	float numberScaleMax;
	float curScale;
	
	void Awake(){
		trans = transform;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (effectStateIndex == 0){
			return;
		}else if (effectStateIndex == 1){
			// At scaleSpeed 8 and 60 fps each frame adds about 0.133, so the peak of 1.4 is
			// reached and clamped after about three frames.
			curScale += (Time.deltaTime)*scaleSpeed;
			if (curScale > scaleMax){
				curScale = scaleMax;
				// Clamping before switching to state 2 keeps the scale from going past 1.4, and
				// the clamped value is still applied on this frame.
				effectStateIndex = 2;
			}
			vecTemp.Set(curScale, curScale, 1f);
			trans.localScale = vecTemp;
		}else if (effectStateIndex == 2){
			curScale -= (Time.deltaTime)*scaleSpeed;
			if (curScale < scaleMin){
				curScale = scaleMin;
				effectStateIndex = 0;
			}
			vecTemp.Set(curScale, curScale, 1f);
			trans.localScale = vecTemp;
		}		
	}
	
	/// <summary>
	/// Restarts from 1.0 even while a pulse is running, so repeated calls restart the pulse instead
	/// of stacking.
	/// </summary>
	public void RunScoreEffect(){
		effectStateIndex = 1;
		curScale = scaleMin;
		vecTemp.Set(curScale, curScale, 1f);
		trans.localScale = vecTemp;
	}

	public void RunScoreEffectScale(){
	}
	
	IEnumerator CoScoreEffectScale(){
		// Adds one unit per second, so 1.0 to 1.4 takes about 0.4 s, writing the scale to the
		// first numbersLength digit sprites each frame; the second loop lowers it back the same
		// way.
		while (true){
			yield return null;
			curScale += Time.deltaTime;
			if (curScale > scaleMax){
				curScale = scaleMax;
				vecTemp.Set(curScale, curScale, 1f);
				for (int i=0; i<numbersLength; i++){
					scriptDN.NumbersSprite[i].scale = vecTemp;
				}
				break;
			}
			vecTemp.Set(curScale, curScale, 1f);
			for (int i=0; i<numbersLength; i++){
				scriptDN.NumbersSprite[i].scale = vecTemp;
			}
		}
		while (true){
			yield return null;
			curScale -= Time.deltaTime;
			if (curScale < scaleMin){
				curScale = scaleMin;
				vecTemp.Set(curScale, curScale, 1f);
				for (int i=0; i<numbersLength; i++){
					scriptDN.NumbersSprite[i].scale = vecTemp;
				}
				break;
			}
			vecTemp.Set(curScale, curScale, 1f);
			for (int i=0; i<numbersLength; i++){
				scriptDN.NumbersSprite[i].scale = vecTemp;
			}
		}
	}
	
}
