/*
 * Counts a DisplayNumber up from 0 to a target over 1.5 seconds while the CountScore sound plays;
 * the timed finish or ForceStopCounting shows the exact target and stops the sound.
 */
using UnityEngine;

public class CountNumber : MonoBehaviour
{
	public DisplayNumber scriptDisplayNumber;
	
	int stateIndex;
	float timer;
	float countingTime;
	float targetNumber;
	
	void Start ()
	{
	}
	
	public void StartCounting(int _targetNumber) {
		if (_targetNumber == 0) stateIndex = 0;
		else stateIndex = 1;
		scriptDisplayNumber.SetNumber(0);
		timer = 0f;
		targetNumber = _targetNumber;
		countingTime = 1.5f;
		SoundManager.st.CountScore.Play();
	}
	
	public void ForceStopCounting() {
		stateIndex = 0;
		timer = 0f;
		scriptDisplayNumber.SetNumber((int) targetNumber);
		SoundManager.st.CountScore.Stop();
	}
	
	void Update ()
	{
		if (stateIndex == 1) {
			timer += Time.deltaTime;
			if (timer >= countingTime) {
				stateIndex = 0;
				timer = 0f;
				scriptDisplayNumber.SetNumber((int) targetNumber);
				SoundManager.st.CountScore.Stop();
				// Only the timed finish reaches this; ForceStopCounting leaves the menu state
				// alone.
				UIManager.st.SetMainMenuState(0);
			}
			else {
				// Linear: target 200 at timer 0.75 shows 100.
				scriptDisplayNumber.SetNumber((int) (targetNumber * (timer / countingTime)));
			}
		}
	}
}
