using UnityEngine;

public class ScrollBgRoot : MonoBehaviour
{
	private Transform trans;
	
	public Transform ScrollObject;
	public float RelativePosY;
	private Vector3 vecTemp = Vector3.zero;

	private void Awake()
	{
		trans = transform;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
        vecTemp = trans.localPosition;
        // Local y tracks world height times RelativePosY, so height 10 with 0.5 gives 5; x and z
        // stay.
        vecTemp.y = ScrollObject.position.y * RelativePosY;
        trans.localPosition = vecTemp;
	}
}
