/*
 * Shows an integer as digit sprites named PrefixName plus the digit, splitting and laying them out
 * in SetNumber like the other digit displays, and shrinks this whole object when more than four
 * digits come from the value. The localScale is reset to 1 before layout and reduced only after
 * all sprites are placed, so positions are worked out at unit scale. SetFadeOut starts an alpha
 * fade that Update runs until alpha reaches 0, then restores full opacity.
 */
using UnityEngine;
using tk2dRuntime.TileMap;
using Holoville.HOTween;

public class DisplayNumberScaled : MonoBehaviour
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
	private Color colorTemp = Color.white;
	private float sumWidth;
	private int numDisplayed;
	
	void Awake ()
	{
		trans = transform;
		numbers = new int[NumbersSprite.Length];
		transNumbers = new Transform[NumbersSprite.Length];
		for (int i = 0; i < transNumbers.Length; i++) {
			numbers[i] = -1;
			transNumbers[i] = NumbersSprite[i].transform;
		}
		// calculating fixed width
		if (IsFixedWidth) {
			// Keeps the widest of the ten digit bounds, measured on the first sprite.
			for (int i = 9; i >= 0; i--) {
				NumbersSprite[0].SetSprite(PrefixName + i);
				if (fixedWidth < NumbersSprite[0].GetBounds().size.x)
					fixedWidth = NumbersSprite[0].GetBounds().size.x;	
			}
		}
		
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
			// Fade speed is alpha per second, read back from the first sprite; on reaching 0 the
			// fade stops and alpha returns to 1.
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
		// Undoes any earlier shrink, so a six-digit value followed by a three-digit one returns to
		// full size; this also happens when zero is hidden below.
		trans.localScale = Vector3.one;
		// 0을 표시하지 않는 경우
		if (!DisplayZero && number == 0) {
			for (int i = 0; i < NumbersSprite.Length; i++) {
				NumbersSprite[i].renderer.enabled = false;
			}
			return;
		}
		
		int num = number;
		// numDisplayed counts only digits taken from the value, not padding zeros or hidden slots;
		// places past the last sprite are dropped and not counted.
		numDisplayed = 0;
		
		for (int i = 0; i < numbers.Length; i++)
		{
			if (i == 0 && num == 0) {
				numbers[i] = 0;
				numDisplayed = 0;
			}
			else if (num <= 0) {
				// Padding zeros fill slots below DigitsNum; higher empty slots are hidden.
				if(i < DigitsNum) numbers[i] = 0;
				else numbers[i] = -1;
				continue;
			}
			
			numbers[i] = num % 10;
			num /= 10;
			numDisplayed ++;
		}
		
		// fixed width 사용안함
		if (!IsFixedWidth) {
			if (align == Align.AlignLeft) {
				bool isFirstNumber = true;
				// Left layout starts from the most significant digit and steps right by each
				// digit's own width.
				for (int i = (numbers.Length - 1); i >= 0; i--) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(PrefixName + numbers[i]);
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
						NumbersSprite[i].SetSprite(PrefixName + numbers[i]);
						if (i == 0) {
							transNumbers[i].position = trans.position;
						}
						else {
							// Right layout anchors the ones digit and steps left by the width of
							// the neighbour to the right.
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
						NumbersSprite[i].SetSprite(PrefixName + numbers[i]);
						sumWidth += NumbersSprite[i].GetBounds().size.x;
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}
				}
				// Centre layout shifts the ones digit right by half the total width; three digits
				// of width 10 land at +15, +5 and -5. Stopping at the first -1 works since hidden
				// slots only follow visible ones.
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
			if (align == Align.AlignLeft) {
				bool isFirstNumber = true;
				for (int i = (numbers.Length - 1); i >= 0; i--) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(PrefixName + numbers[i]);
						if (isFirstNumber) {
							isFirstNumber = false;
							// Fixed-width layouts use the widest digit for every step, so
							// positions do not move as values change.
							transNumbers[i].position = trans.position + Vector3.right * fixedWidth;
						}
						else {
							vecTemp.Set(transNumbers[i+1].position.x + fixedWidth, transNumbers[i].position.y, transNumbers[i].position.z);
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
						NumbersSprite[i].SetSprite(PrefixName + numbers[i]);
						if (i == 0) {
							transNumbers[i].position = trans.position;
						}
						else {
							vecTemp.Set(transNumbers[i-1].position.x - fixedWidth, transNumbers[i].position.y, transNumbers[i].position.z);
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
						NumbersSprite[i].SetSprite(PrefixName + numbers[i]);
						sumWidth += fixedWidth;
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}
				}
				vecTemp.Set(trans.position.x + (sumWidth / 2f), transNumbers[0].position.y, transNumbers[0].position.z);
				transNumbers[0].position = vecTemp;
				for (int i = 1; i < numbers.Length; i++) {
					if (numbers[i] != -1) {
						vecTemp.Set(transNumbers[i-1].position.x - fixedWidth, transNumbers[i].position.y, transNumbers[i].position.z);
						transNumbers[i].position = vecTemp;
					}
					else {
						break;
					}
				}
			}
		}
		
		// 숫자가 너무 많이 표시되면 크기 조절!
		if (numDisplayed > 4) {
			// Scales the group to the room of four digits: 5 digits give 0.8, 6 give about 0.67.
			vecTemp.Set(4f / numDisplayed, 4f / numDisplayed, 1f);
			trans.localScale = vecTemp;
		}
		
	}

}
