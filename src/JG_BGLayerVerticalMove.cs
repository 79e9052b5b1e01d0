/*
 * Moves one background sprite vertically in proportion to ScrollObject. When the sprite drifts
 * below -0.8 or above 4, it jumps 4.8 units the other way and steps through four sprite frames so
 * the scroll appears continuous. Init restores the position and frame captured in Start, so it
 * must not run before Start.
 */
using UnityEngine;
using System.Collections;

public class JG_BGLayerVerticalMove : MonoBehaviour
{	
	const int SPRITESET_NUM = 4;
	
	Transform trans;
	tk2dSprite sprite;
	
	public Transform ScrollObject;
	Vector3 vecTemp = Vector3.zero;
	

	int[] spriteIds;

	public string PrefixName;
	public int SpriteIndex;
	int firstSpriteIndex;
	
	public float RelativePosY;

	float firstStartPosY;
	float startPosY;
	float lastScrollObjectPosY;

	public float updateTime = 0.01f;

	void Awake() {
		trans = transform;
		sprite = GetComponent<tk2dSprite>();

		spriteIds = new int[SPRITESET_NUM];
		for(int i = 0 ; i < SPRITESET_NUM ; i++) {
			// Frames are named PrefixName followed by 0 to 3.
			spriteIds[i] = sprite.GetSpriteIdByName(PrefixName + i);
		}
	}

	void Start() {
		firstStartPosY = trans.localPosition.y;
		startPosY = firstStartPosY;

		firstSpriteIndex = SpriteIndex;

		StartCoroutine(CoUpdate());
	}

	public void Init() {
		startPosY = firstStartPosY;
		vecTemp = trans.localPosition;
		vecTemp.y = startPosY;
		trans.localPosition = vecTemp;
		
		sprite.SetSprite(spriteIds[firstSpriteIndex]);
		SpriteIndex = firstSpriteIndex;
	}

	IEnumerator CoUpdate() {
		while(true) {
			yield return new WaitForSeconds(updateTime);

			// 카메라가 움직이거나 게임 스피드가 빨라진 상황
			if(ScrollObject.position.y != lastScrollObjectPosY) {
				vecTemp = trans.localPosition;
				// Example: startPosY 0, RelativePosY 0.5 and ScrollObject at y -2 give -1, which
				// is below -0.8, so the sprite moves to 3.8 and startPosY becomes 4.8, keeping the
				// next computed position continuous.
				vecTemp.y = startPosY + ScrollObject.position.y * RelativePosY;
				trans.localPosition = vecTemp;
				
				// 게임속도 증가
				if(ScrollObject.position.y < lastScrollObjectPosY) {
					if(trans.localPosition.y < -0.8f) {
						trans.Translate(Vector3.up * 4.8f);
						startPosY += 4.8f;
						

						SpriteIndex = (SpriteIndex + 6) % SPRITESET_NUM;
				
						sprite.SetSprite(spriteIds[SpriteIndex]);
					}
				// 게임속도 감소
				} else {
					if(trans.localPosition.y > 4f) {
						trans.Translate(Vector3.up * -4.8f);
						startPosY -= 4.8f;
						

						SpriteIndex = (SpriteIndex + 2) % SPRITESET_NUM;

						sprite.SetSprite(spriteIds[SpriteIndex]);
					}
				}

				lastScrollObjectPosY = ScrollObject.position.y;
			}
		}
	}
}
