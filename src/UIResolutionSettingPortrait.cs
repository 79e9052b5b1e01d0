/*
 * Places a UI element vertically at the top, middle or bottom of the screen when it awakens,
 * including in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIResolutionSettingPortrait : MonoBehaviour
{
	public enum AnchorV
	{
		Upper,
		Middle,
		Lower
	}

	private Transform trans;
	public AnchorV anchorV;
	/// <summary>
	/// OffsetY is divided by this, so an offset of 32 moves the element 0.1 units.
	/// </summary>
	private float halfWidth = 320f;
	public float OffsetY;
	private Vector3 vecTemp = Vector3.zero;

	private void Awake()
	{
		trans = transform;
		SetAnchorPos();
	}

	private void Start()
	{
	}

	private void SetAnchorPos()
	{
		if (anchorV == AnchorV.Lower)
		{
			// Lower anchors to the bottom edge, -winHalfHeight, plus the scaled offset.
			vecTemp.Set(trans.localPosition.x, -SystemManager.winHalfHeight + OffsetY / halfWidth, trans.localPosition.z);
			trans.localPosition = vecTemp;
		}
		else if (anchorV == AnchorV.Middle)
		{
			vecTemp.Set(trans.localPosition.x, OffsetY / halfWidth, trans.localPosition.z);
			trans.localPosition = vecTemp;
		}
		else if (anchorV == AnchorV.Upper)
		{
			vecTemp.Set(trans.localPosition.x, SystemManager.winHalfHeight + OffsetY / halfWidth, trans.localPosition.z);
			trans.localPosition = vecTemp;
		}
	}
}
