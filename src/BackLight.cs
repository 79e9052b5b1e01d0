using UnityEngine;

public class BackLight : MonoBehaviour
{
	private Transform trans;
	public float RotateSpeed;

	private void Awake()
	{
		trans = transform;
	}

	// Update is called once per frame
	void Update () 
	{
		// Turns RotateSpeed degrees per second about local z, whatever the frame rate.
		trans.Rotate(Vector3.forward,Time.deltaTime * RotateSpeed);
	}
}
