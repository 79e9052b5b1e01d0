/*
 * Raises an object by 0.03 in local y at 0.3 units per second, then lowers it back and snaps it to
 * its start. States: 0 idle, 1 rising, 2 at top, 3 falling.
 */
using UnityEngine;

public class MoveEffect : MonoBehaviour {
	Transform trans;

	Vector3 vecTemp = Vector3.zero;

	float upperLimit = 0.03f;

	int stateIndex;

	float timer;

	float startPosY;
	float speed;


	void Awake()
	{
		trans = transform;
		
		startPosY = trans.localPosition.y;
		
		// Awake turns upperLimit from an offset into an absolute local y.
		upperLimit = trans.localPosition.y + upperLimit;
	}
	/// <summary>
	/// When falling, this restarts the rise from the current height. It is ignored while rising,
	/// and at the top it resets the timer.
	/// </summary>
	public void SetEffectOn()
	{
		if( stateIndex == 0 || stateIndex == 3 )
		{
	        stateIndex = 1;
		}
		else if( stateIndex == 1 )
		{
			return;
		}
		else if( stateIndex == 2 )
		{
			timer = 0.0f;
		}
	}
	void Update () {
		if( stateIndex == 1 )
		{
			trans.Translate(Time.deltaTime * Vector3.up * 0.3f, Space.World);
			if( trans.localPosition.y > upperLimit )
			{
				timer = 0.0f;
				stateIndex = 2;
			}
	    }
		else if( stateIndex == 2 )
		{
			timer += Time.deltaTime;
			// The timer starts at 0, so state 2 ends on the first frame with positive deltaTime.
			if( timer > 0.0f )
			{
				stateIndex = 3;
			}

		}
		else if( stateIndex == 3 )
		{
			trans.Translate(Time.deltaTime * Vector3.down * 0.3f, Space.World);
			if( trans.localPosition.y < startPosY )
			{
				timer =0.0f;
				stateIndex = 0;
				
				vecTemp.Set(trans.localPosition.x, startPosY, trans.localPosition.z);
				trans.localPosition = vecTemp;
			}

		}
	}
	
	
	
}
