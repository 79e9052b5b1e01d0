/*
 * Drives one pooled background cloud. Start turns the inspector margins into absolute left and
 * bottom limits. OnSpawned matches the sprite alpha to DayManager's day state and starts a
 * position check every 0.1 seconds, and ChangeDay starts a fade toward the other state. The
 * position check wraps the cloud from the left limit back to the right screen edge, and it returns
 * the cloud to its pool once the cloud falls below the bottom limit.
 */
using UnityEngine;
using System.Collections;

public class BgCloud : MonoBehaviour {
	Transform trans;
	tk2dSprite sprite;

	// Inspector
	public string PoolName;
	public string SpriteNamePrefix;
	public float SpeedX;
	public float OffsetX;
	public float OffsetY;

	// Vector
	Vector3 vecTemp = Vector3.zero;
	Vector3 vecMove = Vector3.zero;
	
	// Day & Night
	int stateDay;
	float timerChangeDay;
	float timeChange = 1f;
	Color colorDay = new Color(1f, 1f, 1f, 0.5f);
	Color colorNight = new Color(1f, 1f, 1f, 0.125f);
	Color colorSub = Color.clear;

	void Awake() {
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
	}

	void Start() {
		// Example: winHalfWidth 3 and OffsetX 1 give a left limit of -4, and winHalfHeight 5 and
		// OffsetY 0.5 give a bottom limit of -15.5; Start runs once per instance, so pooled reuse
		// keeps these converted values.
		OffsetX = -SystemManager.winHalfWidth - OffsetX;
		OffsetY = - SystemManager.winHalfHeight * 3f - OffsetY;

		vecMove = Vector3.left * SpeedX;
	}

	public void OnSpawned() {
		stateDay = DayManager.st.stateDay;

		// States as used here are 0 day, 1 fading day to night, 10 night and 11 fading night to
		// day; during a fade the shared timer and duration are copied so the cloud joins the fade
		// at its current point.
		if(DayManager.st.stateDay == 0) {
			sprite.color = colorDay;
		} else if(DayManager.st.stateDay == 10) {
			sprite.color = colorNight;
		} else {
			timerChangeDay = DayManager.st.timerChangeDay;
			timeChange = DayManager.st.timeChange;

			if(stateDay == 1) {
				colorSub = colorNight - colorDay;
			} else if(stateDay == 11) {
				colorSub = colorDay - colorNight;
			}

			StartCoroutine(CoChangeDay());
		}

		StartCoroutine(CoCheckPosition());
	}

	/// <summary>
	/// Meant for states 0 and 10; the increment moves to the matching fade state 1 or 11.
	/// </summary>
	public void ChangeDay() {
		if(stateDay == 0) {
			colorSub = colorNight - colorDay;
		} else if(stateDay == 10) {
			colorSub = colorDay - colorNight;
		}
		timerChangeDay = 0f;
		timeChange = DayManager.st.timeChange;

		stateDay++;

		StartCoroutine(CoChangeDay());
	}
	
	IEnumerator CoChangeDay() {
		while(true) {
			timerChangeDay += Time.deltaTime;

			if(stateDay == 1) {
				if(timerChangeDay > timeChange) {
					timerChangeDay = timeChange;
					stateDay = 10;
					break;
				} else {
					// Linear fade: halfway through day to night the alpha is 0.5 + (-0.375 × 0.5)
					// = 0.3125.
					sprite.color = colorDay + colorSub * (timerChangeDay / timeChange);
				}
			} else if(stateDay == 11) {
				if(timerChangeDay > timeChange) {
					timerChangeDay = timeChange;
					stateDay = 0;
					break;
				} else {
					sprite.color = colorNight + colorSub * (timerChangeDay / timeChange);
				}
			}

			yield return new WaitForSeconds(0.01f);
		}
	}

	IEnumerator CoCheckPosition() {
		while(true) {
			yield return new WaitForSeconds(0.1f);

			if(trans.position.x < OffsetX) {
				vecTemp = trans.position;
				vecTemp.x = SystemManager.winHalfWidth;
				trans.position = vecTemp;
			}
			
			if(trans.position.y < OffsetY) {
				PoolManager.Pools[PoolName].Despawn(trans);
			}
		}
	}

	public void SetSpriteIndex(int idx) {
		sprite.spriteId = sprite.GetSpriteIdByName(SpriteNamePrefix + idx);
	}
}
