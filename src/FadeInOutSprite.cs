/*
 * Fades a tk2d sprite's alpha in or out each frame, driven by a state set from the public SetFade
 * methods, and can notify a target object by SendMessage when a fade ends. Finishing a fade-out
 * deactivates the object, and a fade-out started from loading skips its completion message.
 */
using UnityEngine;

public class FadeInOutSprite : MonoBehaviour
{
	public tk2dSprite sprite;
	/// <summary>
	/// 0 is idle, 1 is fading in, 2 is fading out.
	/// </summary>
	private int stateIndex;
	public GameObject TargetObject;
	public string Message_FadeInComplete = string.Empty;
	public string Message_FadeOutComplete = string.Empty;
	private Color colorTemp = Color.white;
	public float fadeInSpeed = 2f;
	public float fadeOutSpeed = 3.3f;
	private float term = 0.25f;
	private float timer;
	private bool isFromLoadingScene;

	private void Awake()
	{
	}

	private void Update()
	{
		if (stateIndex == 1)
		{
			colorTemp = sprite.color;
			// Alpha rises by fadeInSpeed per second, so at 2 a full fade from zero takes half a
			// second.
			colorTemp.a += Time.deltaTime * fadeInSpeed;
			sprite.color = colorTemp;
			if (colorTemp.a >= 1f)
			{
				colorTemp.a = 1f;
				stateIndex = 0;
				if (TargetObject != null && Message_FadeInComplete != string.Empty)
				{
					TargetObject.SendMessage(Message_FadeInComplete);
				}
			}
		}
		else if (stateIndex == 2)
		{
			colorTemp = sprite.color;
			colorTemp.a -= Time.deltaTime * fadeOutSpeed;
			sprite.color = colorTemp;
			if (colorTemp.a <= 0f)
			{
				colorTemp.a = 0f;
				stateIndex = 0;
				gameObject.active = false;
				if (!isFromLoadingScene)
				{
					if (TargetObject != null && Message_FadeOutComplete != string.Empty)
					{
						TargetObject.SendMessage(Message_FadeOutComplete);
					}
				}
				else
				{
					// The loading flag is cleared here, so only that one fade-out suppresses the
					// message.
					isFromLoadingScene = false;
				}
			}
		}
	}

	public void SetFadeIn()
	{
		stateIndex = 1;
		gameObject.active = true;
		colorTemp = sprite.color;
		colorTemp.a = 0f;
		sprite.color = colorTemp;
	}

	public void SetFadeOut()
	{
		// Speed is reset here because SetFadeOutFromLoading lowers it to 2.
		fadeOutSpeed = 3.3f;
		stateIndex = 2;
		colorTemp = sprite.color;
		colorTemp.a = 1f;
		sprite.color = colorTemp;
	}

	public void SetFadeOutFromLoading()
	{
		gameObject.active = true;
		fadeOutSpeed = 2f;
		isFromLoadingScene = true;
		stateIndex = 2;
		colorTemp = sprite.color;
		colorTemp.a = 1f;
		sprite.color = colorTemp;
	}
}
