/*
 * Draws an integer as one tk2dSprite per digit, with NumbersSprite[0] holding the ones digit and
 * higher indices holding higher places. SetNumber breaks the value into numbers[], where -1 marks
 * a hidden slot, and AlignNumbers turns that array into enabled sprites placed around this
 * object's position. Spacing comes from each sprite's bounds or from one shared widest-digit
 * width. SetFadeOut drives an alpha fade in Update, and RunScaleEffect runs a coroutine that grows
 * then shrinks the digits, re-aligning them every frame.
 */
using UnityEngine;
using tk2dRuntime.TileMap;
using System.Collections;
using Holoville.HOTween;

public class DisplayNumber : MonoBehaviour
{
	public enum Align { AlignLeft = 0, AlignCenter, AlignRight };
	
	private Transform trans;
	public Align align;
	public int DigitsNum;
	public bool DisplayZero = true;
	
	public bool IsFixedWidth;
	private float fixedWidth;
	
	public string PrefixName = "Number_";
	public tk2dSprite[] NumbersSprite;
	private Transform[] transNumbers;
	private int[] numbers;
	
	private int stateFade;
	private float fadeOutSpeed;

	private Vector3 vecTemp = Vector3.zero;
	private int[] spriteIds = new int[10]; // for caching id
	private Color colorTemp = Color.white;

	private bool isFirstNumber;
	private float sumWidth;

	public float scaleTime = 0.05f;
	public float RelativeScaleMax = 1.4f;
	private float scaleSpeed;
	private float scaleMin;
	private float scaleMax;
	private float curScale;
	private Vector3 vecCurScale = Vector3.one;

	private float curFixedWidth;

	void Awake ()
	{
		trans = transform;
		numbers = new int[NumbersSprite.Length];
		transNumbers = new Transform[NumbersSprite.Length];
		for (int i = 0; i < transNumbers.Length; i++) {
			numbers[i] = -1;
			transNumbers[i] = NumbersSprite[i].transform;
		}
		for (int i = 0; i < 10; i++) {
			// Ids are looked up once, by PrefixName plus the digit, in the first sprite's
			// collection and reused for every digit sprite.
			spriteIds[i] = NumbersSprite[0].GetSpriteIdByName(PrefixName + i);
		}
		// calculating fixed width
		if (IsFixedWidth) {
			// Tries all ten digits on the first sprite and keeps the widest bounds; the loop ends
			// with that sprite showing digit 0.
			for (int i = 9; i >= 0; i--) {
				NumbersSprite[0].SetSprite(spriteIds[i]);
				if (fixedWidth < NumbersSprite[0].GetBounds().size.x)
					fixedWidth = NumbersSprite[0].GetBounds().size.x;	
			}
		}
		
		// animation 관련 초기화
		InitScaleVariables();

		// Must follow InitScaleVariables, since SetNumber's layout reads vecCurScale and
		// curFixedWidth, which are set there.
		Init();
	}
	
	public void Init ()
	{
		SetNumber(0);
	}
	
	public void SetFadeOut(float _speed) {
		stateFade = 2;
		fadeOutSpeed = _speed;
	}
	
	void Update ()
	{
		if (stateFade == 2) {
			// Alpha is read back from the first sprite, lowered and copied to all; at speed 2 an
			// opaque number fades in about 0.5 s, after which alpha is put back to 1 and the fade
			// stops.
			colorTemp = NumbersSprite[0].color;
			colorTemp.a -= Time.deltaTime * fadeOutSpeed;
			
			for (int i = 0; i < NumbersSprite.Length; i++) {
				NumbersSprite[i].color = colorTemp;
			}
			
			if (colorTemp.a <= 0f) {
				colorTemp.a = 1f;
				stateFade = 0;
				for (int i = 0; i < NumbersSprite.Length; i++) {
					NumbersSprite[i].color = colorTemp;
				}
			}
		}
	}

	public void SetNumber(int number)
	{
		// 0을 표시하지 않는 경우
		if (!DisplayZero && number == 0) {
			// Hides every sprite without touching numbers[], so the previous digits stay stored
			// there and a later AlignNumbers call enables them again.
			for (int i = 0; i < NumbersSprite.Length; i++) {
				NumbersSprite[i].renderer.enabled = false;
			}
			return;
		}
		
		int num = number;
		
		// Fills from the ones digit up. With five sprites, DigitsNum 3 and number 42, slots become
		// 2, 4, 0, -1, -1, shown as 042. Places past the last sprite are dropped, and a negative
		// number is handled like an exhausted one, giving padding zeros or hidden slots.
		for (int i = 0; i < numbers.Length; i++)
		{
			if (i == 0 && num == 0) {
				numbers[i] = 0;
			}
			else if (num <= 0) {
				if(i < DigitsNum) numbers[i] = 0;
				else numbers[i] = -1;
				continue;
			}
			
			numbers[i] = num % 10;
			num /= 10;
		}

		AlignNumbers();
	}

	public void AlignNumbers() {
		// fixed width 사용안함
		if (!IsFixedWidth) {
			if (align == Align.AlignLeft) {
				isFirstNumber = true;
				// Walks from the highest slot, so the first visible sprite is the most significant
				// digit; it sits one own width right of this object and each following digit one
				// own width further right. Widths 10 and value 42 put 4 at +10 and 2 at +20.
				for (int i = (numbers.Length - 1); i >= 0; i--) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(spriteIds[numbers[i]]);
						NumbersSprite[i].scale = vecCurScale;
						if (isFirstNumber) {
							isFirstNumber = false;
							transNumbers[i].position = trans.position + Vector3.right * NumbersSprite[i].GetBounds().size.x;
						}
						else {
							vecTemp.Set(transNumbers[i+1].position.x + NumbersSprite[i].GetBounds().size.x, transNumbers[i].position.y, transNumbers[i].position.z);
							transNumbers[i].position = vecTemp;
						}
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}
				}
			}
			else if (align == Align.AlignRight) {
				for (int i = 0; i < numbers.Length; i++) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(spriteIds[numbers[i]]);
						NumbersSprite[i].scale = vecCurScale;
						if (i == 0) {
							transNumbers[i].position = trans.position;
						}
						else {
							// The ones digit sits on this object's position and each higher digit
							// steps left by the width of the digit to its right, so value 42 with
							// widths 10 puts 2 at 0 and 4 at -10.
							vecTemp.Set(transNumbers[i-1].position.x - NumbersSprite[i-1].GetBounds().size.x, transNumbers[i].position.y, transNumbers[i].position.z);
							transNumbers[i].position = vecTemp;
						}
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}
				}
			}
			else if (align == Align.AlignCenter) {
				sumWidth = 0f;
				for (int i = 0; i < numbers.Length; i++) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(spriteIds[numbers[i]]);
						NumbersSprite[i].scale = vecCurScale;
						sumWidth += NumbersSprite[i].GetBounds().size.x;
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}
				}
				// The ones digit goes half the total width right of the anchor and the rest step
				// left from it; three digits of width 10 land at +15, +5 and -5. Breaking at the
				// first -1 is enough because hidden slots only ever follow visible ones.
				vecTemp.Set(trans.position.x + (sumWidth / 2f), transNumbers[0].position.y, transNumbers[0].position.z);
				transNumbers[0].position = vecTemp;
				for (int i = 1; i < numbers.Length; i++) {
					if (numbers[i] != -1) {
						vecTemp.Set(transNumbers[i-1].position.x - NumbersSprite[i-1].GetBounds().size.x, transNumbers[i].position.y, transNumbers[i].position.z);
						transNumbers[i].position = vecTemp;
					}
					else {
						break;
					}
				}
			}
		}
		// fixed width 사용
		else {
			// Same layouts, but every step uses curFixedWidth, the widest digit scaled by the
			// running effect, so positions do not shift as digit shapes change.
			if (align == Align.AlignLeft) {
				isFirstNumber = true;
				for (int i = (numbers.Length - 1); i >= 0; i--) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(spriteIds[numbers[i]]);
						NumbersSprite[i].scale = vecCurScale;
						if (isFirstNumber) {
							isFirstNumber = false;
							transNumbers[i].position = trans.position + Vector3.right * curFixedWidth;
						}
						else {
							vecTemp.Set(transNumbers[i+1].position.x + curFixedWidth, transNumbers[i].position.y, transNumbers[i].position.z);
							transNumbers[i].position = vecTemp;
						}
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}	
				}
			}
			else if (align == Align.AlignRight) {
				for (int i = 0; i < numbers.Length; i++) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(spriteIds[numbers[i]]);
						NumbersSprite[i].scale = vecCurScale;
						if (i == 0) {
							transNumbers[i].position = trans.position;
						}
						else {
							vecTemp.Set(transNumbers[i-1].position.x - curFixedWidth, transNumbers[i].position.y, transNumbers[i].position.z);
							transNumbers[i].position = vecTemp;
						}
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}
				}
			}
			else if (align == Align.AlignCenter) {
				sumWidth = 0f;
				for (int i = 0; i < numbers.Length; i++) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(spriteIds[numbers[i]]);
						NumbersSprite[i].scale = vecCurScale;

						sumWidth += curFixedWidth;
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}
				}

				vecTemp.Set(trans.position.x + sumWidth / 2f, transNumbers[0].position.y, transNumbers[0].position.z);
				transNumbers[0].position = vecTemp;
				for (int i = 1; i < numbers.Length; i++) {
					if (numbers[i] != -1) {
						vecTemp.Set(transNumbers[i-1].position.x - curFixedWidth, transNumbers[i].position.y, transNumbers[i].position.z);
						transNumbers[i].position = vecTemp;
					}
					else {
						break;
					}
				}
			}
		}
	}

	private void InitScaleVariables() {
		// The first sprite's current x scale is the resting size; with RelativeScaleMax 1.4 and
		// scaleTime 0.05, scale 1 gives scaleMax 1.4 and scaleSpeed 8 per second.
		scaleMin = NumbersSprite[0].scale.x;
		scaleMax = scaleMin * RelativeScaleMax;
		scaleSpeed = (scaleMax - scaleMin) / scaleTime;
		curScale = scaleMin;
		vecCurScale.Set(curScale, curScale, 1f);

		curFixedWidth = fixedWidth;
	}

	public void RunScaleEffect() {
		curScale = scaleMin;
		curFixedWidth = fixedWidth;
		// Restarting cancels a running effect and begins again from the resting size.
		StopAllCoroutines();
		StartCoroutine(CoScaleEffect());
	}

	private IEnumerator CoScaleEffect() {
		// scale up
		while (true) {
			yield return null;
			curScale += Time.deltaTime * scaleSpeed;
			// Clamping makes the exact equality test below reachable.
			if (curScale > scaleMax) curScale = scaleMax;
			vecCurScale.Set(curScale, curScale, 1f);

			// Keeps fixed spacing in step with the digit scale: fixedWidth 20 at scale 1.2 over a
			// resting 1 gives 24.
			curFixedWidth = fixedWidth * curScale / scaleMin;

			// Runs every frame because AlignNumbers is what copies vecCurScale onto the sprites.
			AlignNumbers();

			if (curScale == scaleMax) {
				break;
			}
		}

		// scale down
		while (true) {
			yield return null;
			
			curScale -= Time.deltaTime * scaleSpeed;
			if (curScale < scaleMin) curScale = scaleMin;
			vecCurScale.Set(curScale, curScale, 1f);
			
			curFixedWidth = fixedWidth * curScale / scaleMin;
			
			AlignNumbers();
			
			if (curScale == scaleMin) {
				break;
			}	
		}


	}

}
