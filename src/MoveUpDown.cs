/*
 * Bobs an object up and down in world y between PosLower and PosUpper at Speed units per second.
 */
using UnityEngine;

public class MoveUpDown : MonoBehaviour {
	
	#region Private
	Transform trans;
	
	
	float posCur;	
	
	Vector3 vecMove = Vector3.zero;
	
	#endregion
	#region Public
	public float PosLower = -0.03f;
	public float PosUpper = 0.03f;
	public float Speed = 0.03f;

	#endregion
	
	float dir = 1.0f;
	// Use this for initialization
	void Awake () 
	{
		trans = transform;
		
		// Awake turns the offsets into absolute world heights around the start position, so
		// inspector values are offsets.
		PosUpper += trans.position.y;
		PosLower += trans.position.y;
		
		vecMove.y = dir *Speed;
	}
	
	// Update is called once per frame
	void Update () {
		trans.Translate(Time.deltaTime * vecMove, Space.World);
		
		// && binds tighter than ||, so each direction checks only its own bound.
		if( dir == 1.0f && trans.position.y > PosUpper || dir == -1.0f && trans.position.y < PosLower )
		{
			dir *= -1;
			vecMove.y *= -1;
		}
	}
}
