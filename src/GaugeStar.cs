/*
 * Restarts the "Effect" animation on demand through RunEffect, reached via the static st instance.
 */
using UnityEngine;

public class GaugeStar : MonoBehaviour
{
	public static GaugeStar st;
	private tk2dSpriteAnimator anim;

	private void Awake()
	{
		st = this;
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	public void RunEffect()
	{
		anim.Stop();
		anim.Play("Effect");
	}
}
