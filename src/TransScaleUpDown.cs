/*
 * Pulses the transform's local x and y scale between scaleMin and scaleMax in a named coroutine.
 * The coroutine starts in OnEnable and is restarted by StartEffect or stopped by StopEffect, and
 * both reset scale to 1.
 */
using UnityEngine;
using System.Collections;

public class TransScaleUpDown : MonoBehaviour {
	
	#region Private
	Transform trans;
	
	tk2dSprite sprite;
	
	Vector3 vecTemp = Vector3.zero;
	
	float scaleDir = 1.0f;
	float scaleCur;
	
	#endregion
	
	public float scaleMin = 0.7f;
	public float scaleMax = 0.9f;
	public float scaleSpeed = 1.0f;
	
	void Awake () {
		trans = transform;
	}
	
	void OnEnable () {
		StartCoroutine("CoUpdate");
	}
	
	/// <summary>
	/// scaleDir is not reset here. From scale 1 and growing, the first step passes 0.9 and
	/// reverses, then it shrinks to 0.7 in about 0.3 seconds.
	/// </summary>
	public void StartEffect () {
		trans.localScale = Vector3.one;
		StopCoroutine("CoUpdate");
		StartCoroutine("CoUpdate");
	}
	public void StopEffect()
	{
		trans.localScale = Vector3.one;
		StopCoroutine("CoUpdate");
	}
	
	/// <summary>
	/// The yield comes first, so the first change happens a frame after start.
	/// </summary>
	IEnumerator CoUpdate () {
		while( true ) 
		{
			yield return null;
			
			scaleCur = trans.localScale.x;
			scaleCur += Time.deltaTime * scaleDir * scaleSpeed;
		
			vecTemp.Set(scaleCur, scaleCur, 1.0f);
		
			trans.localScale = vecTemp;
			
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
	
	
}
