/*
 * Pulses a sprite's x and y scale between scaleMin and scaleMax at scaleSpeed per second. It
 * starts from the sprite's current scale and reverses after passing a bound by one frame's step.
 */
using UnityEngine;

public class ScaleUpDown : MonoBehaviour {
	#region Private
	tk2dSprite sprite;

	Vector3 vecTemp = Vector3.zero;
	
	float scaleDir = 1.0f;
	float scaleCur;

	#endregion

	public float scaleMin = 0.7f;
	public float scaleMax = 0.9f;
	public float scaleSpeed = 1.0f;

	void Awake () {
		sprite = GetComponent<tk2dSprite>();
	}
	
	void Update () {
		scaleCur = sprite.scale.x;
		scaleCur += Time.deltaTime * scaleDir * scaleSpeed;
		
		vecTemp.Set(scaleCur, scaleCur, 1.0f);
		
		sprite.scale = vecTemp;
		
		if( scaleDir == 1.0f && scaleCur > scaleMax )
		{
			scaleDir *= -1;
		}
		else if( scaleDir == -1.0f && scaleCur < scaleMin )
		{
			scaleDir *= -1;
		}
	}
	
	
}
