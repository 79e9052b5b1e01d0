/*
 * Shows the player's boost as a horizontally clipped gauge sprite, reading JumpPlayer.st.curBoost
 * every frame, and on request runs a short darkening flash on an overlay sprite. The static st
 * points at the last instance to awaken.
 */
using UnityEngine;

public class GaugeBoost : MonoBehaviour
{
	public static GaugeBoost st;
	private Transform trans;
	private tk2dClippedSprite clippedSprite;
	public tk2dClippedSprite spriteEffect;
	public Material EffectMaterial;
	private float gaugeWidth;
	private int stateSpriteEffect;
	private Vector2 vec2Temp = Vector2.one;
	private Vector3 vecTemp = Vector3.zero;
	private Color colorTemp = Color.clear;
	private float spriteEffectSpeed = 2f;

	private void Awake()
	{
		st = this;
		trans = transform;
		clippedSprite = GetComponent<tk2dClippedSprite>();
		gaugeWidth = clippedSprite.GetBounds().size.x;
	}

	public void Init()
	{
		vec2Temp.Set(0f, 1f);
		clippedSprite.clipTopRight = vec2Temp;
		vecTemp = transform.position;
		vecTemp.z = 0.01f;
	}

	private void Update()
	{
		// curBoost is used directly as the right clip edge, so a value of 0.5 shows the left half
		// of the gauge.
		vec2Temp.Set(JumpPlayer.st.curBoost, 1f);
		clippedSprite.clipTopRight = vec2Temp;
		if (stateSpriteEffect == 1)
		{
			colorTemp = spriteEffect.color;
			// All four channels fall together; starting from 0.8 alpha at speed 2, the flash ends
			// after 0.4 seconds.
			colorTemp.a -= Time.deltaTime * spriteEffectSpeed;
			colorTemp.r -= Time.deltaTime * spriteEffectSpeed;
			colorTemp.g -= Time.deltaTime * spriteEffectSpeed;
			colorTemp.b -= Time.deltaTime * spriteEffectSpeed;
			spriteEffect.color = colorTemp;
			if (colorTemp.a <= 0f)
			{
				stateSpriteEffect = 0;
				spriteEffect.renderer.enabled = false;
			}
			// The overlay follows the gauge's current clip while it fades.
			spriteEffect.clipTopRight = vec2Temp;
			spriteEffect.renderer.material = EffectMaterial;
		}
	}

	public void RunSpriteEffect()
	{
		stateSpriteEffect = 1;
		colorTemp.r = 0.12f;
		colorTemp.g = 0.12f;
		colorTemp.b = 0.12f;
		colorTemp.a = 0.8f;
		spriteEffect.color = colorTemp;
		spriteEffect.renderer.enabled = true;
		vec2Temp.Set(JumpPlayer.st.curBoost, 1f);
		spriteEffect.clipTopRight = vec2Temp;
		spriteEffect.renderer.material = EffectMaterial;
	}
}
