using UnityEngine;

public class ScrollVertical : MonoBehaviour {

	Transform trans;
	
	public float RelativeSpeed = 1; 
	
	void Awake () {
		// Cached in Awake so the transform property is looked up only once.
		trans = transform;
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
