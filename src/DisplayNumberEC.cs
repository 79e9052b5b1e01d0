/*
 * Shows an integer with one tk2dSprite per digit, setting each sprite by the name PrefixName plus
 * the digit and giving it EffectMaterial. SetNumber both splits the value into numbers[], where -1
 * hides a slot, and lays the sprites out around this object's position. Init, called from Awake,
 * starts a colour cycle that Update runs each frame: all digits darken and fade, and when alpha
 * reaches 0 RunSpriteEffect restores the starting colour. Nothing in this class clears that state,
 * so the cycle keeps repeating.
 */
using UnityEngine;
using tk2dRuntime.TileMap;
using Holoville.HOTween;

public class DisplayNumberEC : MonoBehaviour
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
	
	public Material EffectMaterial;
	private int stateSpriteEffect;
	
	private Vector3 vecTemp = Vector3.zero;
	private float spriteEffectSpeed = 2f;
	private Color colorTemp = Color.clear;
	private float sumWidth;

	void Awake ()
	{
		trans = transform;
		numbers = new int[NumbersSprite.Length];
		transNumbers = new Transform[NumbersSprite.Length];
		for (int i = 0; i < transNumbers.Length; i++) {
			// -1 marks a slot that the layout in SetNumber hides.
			numbers[i] = -1;
			transNumbers[i] = NumbersSprite[i].transform;
		}
		// calculating fixed width
		if (IsFixedWidth) {
			for (int i = 9; i >= 0; i--) {
				// Tries all ten digits on the first sprite and keeps the widest bounds, leaving
				// that sprite on digit 0 with EffectMaterial.
				NumbersSprite[0].SetSprite(PrefixName + i);
				NumbersSprite[0].renderer.material = EffectMaterial;
				if (fixedWidth < NumbersSprite[0].GetBounds().size.x)
					fixedWidth = NumbersSprite[0].GetBounds().size.x;	
			}
		}
		
		Init();
	}
	
	public void Init ()
	{
		SetNumber(0);
		RunSpriteEffect();
	}
	
	public void RunSpriteEffect() {
		stateSpriteEffect = 1;
		// Start of each cycle: dark grey at alpha 0.8.
		colorTemp.r = 0.12f; colorTemp.g = 0.12f; colorTemp.b = 0.12f; colorTemp.a = 0.8f;
		
		for (int i = 0; i < numbers.Length; i++) {
			NumbersSprite[i].color = colorTemp;
		}
	}
	
	void Update ()
	{
		if (stateSpriteEffect == 1) {
			colorTemp = NumbersSprite[0].color;
			// At spriteEffectSpeed 2 the 0.12 colour channels reach 0 after about 0.06 s and alpha
			// after 0.4 s; only alpha restarts the cycle, and the colour is read back from the
			// first sprite each frame.
			colorTemp.a -= Time.deltaTime * spriteEffectSpeed;
			colorTemp.r -= Time.deltaTime * spriteEffectSpeed;
			colorTemp.g -= Time.deltaTime * spriteEffectSpeed;
			colorTemp.b -= Time.deltaTime * spriteEffectSpeed;
			
			for (int i = 0; i < numbers.Length; i++) {
				NumbersSprite[i].color = colorTemp;
			}
			
			if (colorTemp.a <= 0f) {
				RunSpriteEffect();
			}
			
			
		}
	}

	public void SetNumber(int number)
	{
		// 0을 표시하지 않는 경우
		if (!DisplayZero && number == 0) {
			// Hides every sprite and leaves numbers[] unchanged.
			for (int i = 0; i < NumbersSprite.Length; i++) {
				NumbersSprite[i].renderer.enabled = false;
			}
			return;
		}
		
		int num = number;
		
		// Fills from the ones digit up: five sprites, DigitsNum 2 and value 7 give 7, 0, -1, -1,
		// -1, shown as 07. Places past the last sprite are dropped.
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
		
		// fixed width 사용안함
		if (!IsFixedWidth) {
			if (align == Align.AlignLeft) {
				bool isFirstNumber = true;
				// Starts from the most significant visible digit, one own width right of this
				// object, and steps right by each digit's own width.
				for (int i = (numbers.Length - 1); i >= 0; i--) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(PrefixName + numbers[i]);
						// Each shown digit receives EffectMaterial right after its sprite is set.
						NumbersSprite[i].renderer.material = EffectMaterial;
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
						NumbersSprite[i].renderer.material = EffectMaterial;
						if (i == 0) {
							transNumbers[i].position = trans.position;
						}
						else {
							// Ones digit at this object's position; each higher digit steps left
							// by the width of the digit to its right.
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
						NumbersSprite[i].renderer.material = EffectMaterial;
						sumWidth += NumbersSprite[i].GetBounds().size.x;
					}
					else {
						NumbersSprite[i].renderer.enabled = false;
					}
				}
				// Half the total width puts the ones digit right of the anchor so the group is
				// centred; the break is enough because hidden slots only follow visible ones.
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
			// Fixed-width layouts use the widest digit measured in Awake for every step, with no
			// scaling.
			if (align == Align.AlignLeft) {
				bool isFirstNumber = true;
				for (int i = (numbers.Length - 1); i >= 0; i--) {
					if (numbers[i] != -1) {
						NumbersSprite[i].renderer.enabled = true;
						NumbersSprite[i].SetSprite(PrefixName + numbers[i]);
						NumbersSprite[i].renderer.material = EffectMaterial;
						if (isFirstNumber) {
							isFirstNumber = false;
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
						NumbersSprite[i].renderer.material = EffectMaterial;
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
						NumbersSprite[i].renderer.material = EffectMaterial;
						// Three visible digits of width 12 give sumWidth 36, placing them at +18,
						// +6 and -6.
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
	}

}
