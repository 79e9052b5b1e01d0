/*
 * Shows a tilting, fading sign. StartShowTilt activates it, resets rotation and alpha, and starts
 * an endless swing between -10 and +10 degrees on z. The swing is chained through iTween
 * oncomplete callbacks, which are called by name, so those methods must stay public with those
 * names. The fade-in takes about 0.85 seconds, then CoFadeOut holds for 3 seconds, fades out and
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class ShowTilt : MonoBehaviour {
	public tk2dSprite sprite;

	Color colorTemp = Color.clear;

	Vector3 vecStartEulerAngles = Vector3.zero;

	void Awake()
	{
		// Awake captures the starting angles so every show begins from the same pose.
		vecStartEulerAngles = transform.localEulerAngles;
	}
	public void StartShowTilt()
	{
		gameObject.SetActive(true);
		transform.localEulerAngles = vecStartEulerAngles;

		colorTemp = sprite.color;
		colorTemp.a = 0.0f;
		sprite.color = colorTemp;
		
		iTween.RotateTo(gameObject, iTween.Hash("z",-10.0f,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad, "oncomplete", "OnCompleteRotate0"));
		StartCoroutine(CoFadeIn());
	}
	public void OnCompleteRotate0()
	{
		iTween.RotateTo(gameObject, iTween.Hash("z",10.0f,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad, "oncomplete", "OnCompleteRotate1"));
	}
	public void OnCompleteRotate1()
	{
		iTween.RotateTo(gameObject, iTween.Hash("z",-10.0f,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad, "oncomplete", "OnCompleteRotate0"));		
	}
	IEnumerator CoFadeIn () 
	{
		while( true )
		{
			yield return null;
			
			colorTemp = sprite.color;
			colorTemp.a += Time.deltaTime  * 1.0f;
			sprite.color = colorTemp;

			
			// Alpha is capped at 0.85 before the fade-out is chained.
			if( colorTemp.a >= 0.85f )
			{
				colorTemp.a = 0.85f;
				sprite.color = colorTemp;
				
				break;
			}
		}
		StartCoroutine(CoFadeOut());
	}

	IEnumerator CoFadeOut () 
	{
		yield return new WaitForSeconds(3.0f);
		while( true )
		{
			yield return null;
			
			colorTemp = sprite.color;
			colorTemp.a -= Time.deltaTime  * 1.0f;
			sprite.color = colorTemp;

			
			if( colorTemp.a <= 0.0f )
			{
				gameObject.SetActive(false);
				
				break;
			}
		}
	}
}
