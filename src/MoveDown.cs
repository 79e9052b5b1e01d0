/*
 * During play, moves this object straight down in world space each frame by (curScrollSpeed *
 * RelativeSpeed + AbsSpeed) * deltaTime.
 */
using UnityEngine;

public class MoveDown : MonoBehaviour {

	Transform trans;
	
	public float AbsSpeed;
	public float RelativeSpeed = 1; 
	
	void Awake () {
		trans = transform;
	}


	// Update is called once per frame
	void Update () {
		if (SystemManager.st.systemState != SystemState.Play) {
			return;
		}
		
		trans.Translate(Time.deltaTime*(Vector3.down)*(SystemManager.st.curScrollSpeed*RelativeSpeed + AbsSpeed), Space.World);
	}
	
	
	
}
