/*
 * Pulses a sprite's alpha up at 1.5 per second to 0.6, then down to minA, waiting 0.3 seconds
 * there before it rises again.
 */
using UnityEngine;

public class FadeEffect : MonoBehaviour {
	public tk2dSprite sprite;
	
	float maxA = 0.6f;
	float minA;
	
	float dir = 1.0f;
	float speed = 1.5f;
	
	float timer;
	Color colorTemp = Color.clear;
	
	void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
	}
	void Update () 
	{
		colorTemp = sprite.color;
		colorTemp.a += Time.deltaTime * dir * speed;
		sprite.color = colorTemp;
		
		if( dir == -1.0f )
		{
			if( sprite.color.a <= minA )
			{
				// The timer only counts down while alpha is at or below minA.
				timer -= Time.deltaTime;
				
				if( timer < 0.0f )
				{
					dir *= -1;
				}
			}
		}
		else if( dir == 1.0f )
		{
			if( sprite.color.a >= maxA )
			{
				dir *= -1;
				timer = 0.3f;
			}
		}
	}
}
