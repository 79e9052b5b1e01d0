/*
 * Works like DisplayTime but drives DisplayNumberEC displays, sending truncated whole seconds to
 * one and truncated hundredths to the other.
 */
using UnityEngine;

public class DisplayTimeEC : MonoBehaviour {

	[HideInInspector]
	public GameObject go;
	public DisplayNumberEC scriptDN_MilliSec;
	public DisplayNumberEC scriptDN_Sec;
	
	void Awake(){
		go = gameObject;
	}
	
	public void Init(){
		scriptDN_Sec.SetNumber( 0);
		scriptDN_MilliSec.SetNumber( 0);
	}

	public void SetTime(float timeSec){
		scriptDN_Sec.SetNumber( (int)timeSec);
		// The casts truncate, so 1.999 s gives 1 and 199.
		scriptDN_MilliSec.SetNumber( (int)(timeSec*100.0f));
	}
}
