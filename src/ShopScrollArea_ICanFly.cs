/*
 * Sizes the shop scroll area to the screen height and moves the bottom mask to the lower edge of
 * the visible area.
 */
using UnityEngine;

public class ShopScrollArea_ICanFly : MonoBehaviour
{
	public tk2dUIScrollableArea scrollArea;
	public Transform TransBottomMask;

	private void Start()
	{
		Init();
	}

	public void Init()
	{
		scrollArea.VisibleAreaLength = scrollArea.transform.localPosition.y + SystemManager.winHeight - 0.3125f;
		Vector3 localPosition = TransBottomMask.localPosition;
		localPosition.y = -scrollArea.VisibleAreaLength;
		TransBottomMask.localPosition = localPosition;
	}
}
