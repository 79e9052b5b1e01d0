/*
 * Sets Application.targetFrameRate in Awake, only when IsSetTargetFrameRate is enabled.
 */
using UnityEngine;

public class SetTargetFrameRate : MonoBehaviour
{
	public bool IsSetTargetFrameRate = false;
	public int TargetFrameRate = 60;

	void Awake()
	{
		if( IsSetTargetFrameRate )
			Application.targetFrameRate = TargetFrameRate;
	}
}
