/*
 * Places this object against a vertical anchor once at Start, in units where half the screen width
 * is 1.
 */
using UnityEngine;

/// <summary>
/// In the editor this makes Start run as well, so the position is also set there.
/// </summary>
[ExecuteInEditMode]
public class UIResolutionSettingPortraitTemp : MonoBehaviour {
	
	Transform trans;
	Vector3 vecTemp = Vector3.zero;
	float halfWidth = 320f;
	float winHalfHeight;
	
	public enum AnchorV{
		Upper,
		Middle,
		Lower,
	}
	public AnchorV anchorV;
	
	public float OffsetY;
	
	
	void Awake(){
		trans = transform;
	}
	
	void Start(){
		SetAnchorPos();
	}
	
	void SetAnchorPos(){
		// Height over width, e.g. 1136/640 = 1.775, is the half-height when half the width is one
		// unit.
		winHalfHeight = (float)Screen.height / (float)Screen.width;
		
		if (anchorV == AnchorV.Lower){
			// OffsetY is counted at 320 per half width, so an offset of 64 lifts the object 0.2
			// above the bottom edge.
			vecTemp.Set(trans.localPosition.x, (-winHalfHeight + OffsetY/halfWidth), trans.localPosition.z);
			trans.localPosition = vecTemp;
		}else if (anchorV == AnchorV.Middle){
			vecTemp.Set(trans.localPosition.x, (OffsetY/halfWidth), trans.localPosition.z);
			trans.localPosition = vecTemp;
		}else if (anchorV == AnchorV.Upper){
			vecTemp.Set(trans.localPosition.x, (winHalfHeight+ OffsetY/halfWidth), trans.localPosition.z);
			trans.localPosition = vecTemp;
		}
	}
	
}
