/*
 * Scrolls a background layer vertically with ScrollObject and cross-fades it from one season's
 * artwork to the next. Four sprites form two pairs, indexes 0–1 and 2–3. One pair shows the
 * current season at alpha 0.8 while the other holds the next season hidden, and the pairs swap
 * roles after every fade. CoUpdate runs from Start; Init sets the season and layout, and
 * ChangeSeason starts a fade that ends by calling DayManager.CompleteChangeSeason.
 */
using UnityEngine;
using System.Collections;

public class BgLayerVerticalMoveSeason : MonoBehaviour
{	
	const int SEASON_NUM = 4;
	const int SPRITE_DISPLAY_NUM = 2;
	const int SPRITESET_NUM = 4;

	Transform trans;
	tk2dSprite sprite;

	public tk2dSprite[] sprites;
	public Transform ScrollObject;
	Vector3 vecTemp = Vector3.zero;
	Color colorTemp = Color.white;
	Color colorSideBase = new Color(1f, 1f, 1f, 0.8f);

	/// <summary>
	/// Indexed [season, 0, set]; ids come from names built as PrefixName + season + "_" + 0 + "_" +
	/// set, so season 2, set 3 reads PrefixName followed by "2_0_3".
	/// </summary>
	int[,,] spriteIds;

	int curSeasonIndex;
	int nextSeasonIndex;
	int curDisplaySpriteStartIndex;
	int nextDisplaySpriteStartIndex;

	public string PrefixName;
	public int SpriteIndex;
	int firstSpriteIndex;
	
	public float RelativePosY;

	float firstStartPosY;
	float startPosY;
	float lastScrollObjectPosY;

	public float updateTime;
	int i;
	float fadeSpeed;

	void Awake() {
		trans = transform;
		sprite = GetComponent<tk2dSprite>();

		spriteIds = new int[SEASON_NUM, 1, SPRITESET_NUM];
		for(int i = 0 ; i < SEASON_NUM ; i++) {
			for(int j = 0 ; j < 1 ; j++) {
				for(int k = 0 ; k < SPRITESET_NUM ; k++) {
					spriteIds[i,j,k] = sprites[0].GetSpriteIdByName(PrefixName + i + "_" + j + "_" + k);
				}
			}
		}

		firstStartPosY = trans.localPosition.y;
		startPosY = firstStartPosY;
		firstSpriteIndex = SpriteIndex;
	}

	void Start() {
		StartCoroutine(CoUpdate());
	}

	public void Init(int _seasonIndex) {
		curSeasonIndex = _seasonIndex;
		nextSeasonIndex = (curSeasonIndex + 1) % SEASON_NUM;
				
		curDisplaySpriteStartIndex = 0;
		nextDisplaySpriteStartIndex = SPRITE_DISPLAY_NUM;

		startPosY = firstStartPosY;
		vecTemp = trans.localPosition;
		vecTemp.y = startPosY;
		trans.localPosition = vecTemp;
		
		SpriteIndex = firstSpriteIndex;
		// ChangeSeason starts the fade by name, which is what lets this name-based stop end it.
		StopCoroutine("CoChangeSeason");

		colorTemp = Color.white;
		colorTemp.a = 0f;

		sprites[0].SetSprite(spriteIds[curSeasonIndex, 0, SpriteIndex]);
		sprites[0].renderer.enabled = true;
		sprites[0].color = colorSideBase;
				
		// The second sprite of a pair shows the set two steps on, wrapping at 4; with SpriteIndex
		// 3 it shows set 1.
		sprites[1].SetSprite(spriteIds[curSeasonIndex, 0, (SpriteIndex + 2) % SPRITESET_NUM]);
		sprites[1].renderer.enabled = true;
		sprites[1].color = colorSideBase;
		
		sprites[2].SetSprite(spriteIds[nextSeasonIndex, 0, SpriteIndex]);
		sprites[2].renderer.enabled = false;
		sprites[2].color = colorTemp;
		
		sprites[3].SetSprite(spriteIds[nextSeasonIndex, 0, (SpriteIndex + 2) % SPRITESET_NUM]);
		sprites[3].renderer.enabled = false;
		sprites[3].color = colorTemp;
	}

	IEnumerator CoUpdate() {
		while(true) {
			yield return new WaitForSeconds(updateTime);

			// 카메라가 움직이거나 게임 스피드가 빨라진 상황
			if(ScrollObject.position.y != lastScrollObjectPosY) {
				vecTemp = trans.localPosition;
				// Position follows ScrollObject scaled by RelativePosY; startPosY moves with each
				// 4.8 jump below, so this formula stays continuous after a jump.
				vecTemp.y = startPosY + ScrollObject.position.y * RelativePosY;
				trans.localPosition = vecTemp;
				
				// 게임속도 증가
				if(ScrollObject.position.y < lastScrollObjectPosY) {
					if(trans.localPosition.y < -0.8f) {
						trans.Translate(Vector3.up * 4.8f);
						startPosY += 4.8f;

						// Adding 6 or adding 2, modulo 4, gives the same set (1 becomes 3), so
						// after a 4.8 jump either direction advances the pair by two sets.
						SpriteIndex = (SpriteIndex + 6) % SPRITESET_NUM;
				
						sprites[curDisplaySpriteStartIndex].SetSprite(spriteIds[curSeasonIndex, 0, SpriteIndex]);
						sprites[curDisplaySpriteStartIndex + 1].SetSprite(spriteIds[curSeasonIndex, 0, (SpriteIndex + 2) % SPRITESET_NUM]);

						sprites[nextDisplaySpriteStartIndex].SetSprite(spriteIds[nextSeasonIndex, 0, SpriteIndex]);
						sprites[nextDisplaySpriteStartIndex + 1].SetSprite(spriteIds[nextSeasonIndex, 0, (SpriteIndex + 2) % SPRITESET_NUM]);
					}
				// 게임속도 감소
				} else {
					if(trans.localPosition.y > 4f) {
						trans.Translate(Vector3.up * -4.8f);
						startPosY -= 4.8f;
						
						SpriteIndex = (SpriteIndex + 2) % SPRITESET_NUM;

						sprites[curDisplaySpriteStartIndex].SetSprite(spriteIds[curSeasonIndex, 0, SpriteIndex]);
						sprites[curDisplaySpriteStartIndex + 1].SetSprite(spriteIds[curSeasonIndex, 0, (SpriteIndex + 2) % SPRITESET_NUM]);

						sprites[nextDisplaySpriteStartIndex].SetSprite(spriteIds[nextSeasonIndex, 0, SpriteIndex]);
						sprites[nextDisplaySpriteStartIndex + 1].SetSprite(spriteIds[nextSeasonIndex, 0, (SpriteIndex + 2) % SPRITESET_NUM]);
					}
				}

				lastScrollObjectPosY = ScrollObject.position.y;
			}
		}
	}

	public void ChangeSeason(float _fadeSpeed) {
		fadeSpeed = _fadeSpeed;

		colorTemp = Color.white;
		colorTemp.a = 0f;

		for(i = 0 ; i < SPRITE_DISPLAY_NUM ; i++) {
			sprites[nextDisplaySpriteStartIndex + i].renderer.enabled = true;
			sprites[nextDisplaySpriteStartIndex + i].color = colorTemp;
		}

		StartCoroutine("CoChangeSeason");
	}

	IEnumerator CoChangeSeason() {
		while(true) {
			yield return new WaitForSeconds(0.01f);

			colorTemp = sprites[curDisplaySpriteStartIndex].color;
			// Time.deltaTime is the last frame's duration, not the 0.01-second wait; with
			// fadeSpeed 2 and 0.02-second frames, alpha moves 0.04 per step and takes about 20
			// steps to reach 0.8.
			colorTemp.a -= Time.deltaTime * fadeSpeed;

			for(i = 0 ; i < SPRITE_DISPLAY_NUM ; i++) {
				sprites[curDisplaySpriteStartIndex + i].color = colorTemp;
			}

			colorTemp = sprites[nextDisplaySpriteStartIndex].color;
			colorTemp.a += Time.deltaTime * fadeSpeed;

			// Only the incoming pair is clamped, at 0.8, and reaching that value ends the fade.
			if(colorTemp.a >= colorSideBase.a) {
				colorTemp.a = colorSideBase.a;
			}

			for(i = 0 ; i < SPRITE_DISPLAY_NUM ; i++) {
				sprites[nextDisplaySpriteStartIndex + i].color = colorTemp;
			}

			if(sprites[nextDisplaySpriteStartIndex].color.a >= colorSideBase.a) {
				curSeasonIndex = (curSeasonIndex + 1) % SEASON_NUM;
				nextSeasonIndex = (nextSeasonIndex + 1) % SEASON_NUM;
				
				// The faded-out pair is preloaded with the season after the new one and hidden,
				// ready to be the incoming pair next time.
				sprites[curDisplaySpriteStartIndex].SetSprite(spriteIds[nextSeasonIndex, 0, SpriteIndex]);
				sprites[curDisplaySpriteStartIndex].renderer.enabled = false;
				
				sprites[curDisplaySpriteStartIndex + 1].SetSprite(spriteIds[nextSeasonIndex, 0, (SpriteIndex + 2) % SPRITESET_NUM]);
				sprites[curDisplaySpriteStartIndex + 1].renderer.enabled = false;
				
				// Pairs swap roles: a current start of 0 becomes 2 and a next start of 2 becomes
				// 0.
				curDisplaySpriteStartIndex = (curDisplaySpriteStartIndex + SPRITE_DISPLAY_NUM) % 4;
				nextDisplaySpriteStartIndex = (nextDisplaySpriteStartIndex + SPRITE_DISPLAY_NUM) % 4;
				
				DayManager.st.CompleteChangeSeason();

				break;
			}
		}
	}
}
