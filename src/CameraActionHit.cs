/*
 * Shakes this object's transform sideways for a set time, and other code reaches it through the
 * static st set in Awake. A SetQuakeOn1 call starts a shake by moving the transform by a random x
 * offset. Update then, every quakeTerm seconds, takes back the last offset and applies a new one
 * with the opposite sign. When the timer runs out it takes back the last offset, so the shake
 * leaves no net movement. Start must run before any SetQuakeOn1 call, because trans is assigned
 * there.
 */
using UnityEngine;

public class CameraActionHit : MonoBehaviour {

	#region ** 격진 처리
	private Transform trans;
	private Camera cam;
	
	private float lastQuakeVal;
	private bool isQuaking = false;
	/// <summary>
	/// Offset now applied to the transform, kept so exactly this amount can be subtracted before
	/// the next offset is added.
	/// </summary>
	private Vector3 lastQuakeVector = Vector3.zero;
	private Vector3 quakeDirection = Vector3.zero;
	
	private float intensity;
	private float timer;
	
	private float quakeTimer;
	private float quakeTerm = 0.04f;
	
	private float freq;
	private float duration;
	private float sign = 1;
	
	//0.01 ~ 0.035
	private float minIntensity = .01f;
	private float maxIntensity = 0.035f;
	#endregion
	
	public static CameraActionHit st;
	
	void Awake () {
		st = this;
	}

	// Use this for initialization
	void Start () {
		trans = transform;
		cam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		//Quake
		if (isQuaking && timer > 0)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				timer = 0;
				intensity = 0;
				trans.Translate(-lastQuakeVector);
				isQuaking = false;
			}
			else
			{
				quakeTimer -= Time.deltaTime;
				if(quakeTimer <= 0)
				{
					trans.Translate(-lastQuakeVector);
					sign *= -1;
					lastQuakeVector.Set(Random.Range(minIntensity, maxIntensity)*sign, 0f, 0);
					trans.Translate(lastQuakeVector);
					quakeTimer = quakeTerm;
				}
			}
			
		}
	}

	public void SetQuakeOn1(float _duration)
	{
		// Take back an offset still in place so a restarted shake does not add to the old one.
		if (isQuaking) trans.Translate(-lastQuakeVector);
		isQuaking = true;
		timer = _duration;
		duration = _duration;
		quakeTimer = quakeTerm;
		lastQuakeVector.Set(Random.Range(minIntensity, maxIntensity)*sign, 0f, 0);
		trans.Translate(lastQuakeVector);
	}
	
	public void SetQuakeOn1(float _intensity, float _duration)
	{
		if (isQuaking) trans.Translate(-lastQuakeVector);
		isQuaking = true;
		intensity = _intensity;
		timer = _duration;
		duration = _duration;
		quakeTimer = quakeTerm;
		lastQuakeVector.Set(Random.value*intensity, 0f, 0);
		trans.Translate(lastQuakeVector);
	}


}
