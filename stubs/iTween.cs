// Working replacement for the iTween tweening library: MoveTo, MoveBy and RotateTo over frames
// along the named curves, ending exactly on the target, then the oncomplete message.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutBack }

	bool rotate, local;
	Vector3 from, to;
	float duration, elapsed;
	EaseType ease;
	string oncomplete;
	GameObject oncompletetarget;

	/// <summary>Keys are looked up ignoring case, so "easeType" and "easetype" are one key.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, false, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true, false); }

	static void Launch(GameObject target, Hashtable args, bool rotate, bool relative)
	{
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.rotate == rotate).ToArray())
			target.Remove(old);
		iTween tween = target.AddComponent<iTween>();
		tween.rotate = rotate;
		tween.local = relative || args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.from = tween.Current();
		Vector3 goal = relative ? Vector3.zero : tween.from;
		// Only x, y, z, time, easetype, islocal, oncomplete and oncompletetarget are read here;
		// other keys that iTween honours, such as delay, have no effect in this stub.
		if (args.ContainsKey("x")) goal.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) goal.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) goal.z = Convert.ToSingle(args["z"]);
		tween.to = relative ? tween.from + goal : goal;
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		// Without an easetype this stub eases linearly, whereas iTween's default ease is
		// easeOutExpo.
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
	}

	Vector3 Current()
	{
		if (rotate) return transform.localEulerAngles;
		return local ? transform.localPosition : transform.position;
	}

	void Apply(Vector3 v)
	{
		if (rotate) transform.localEulerAngles = v;
		else if (local) transform.localPosition = v;
		else transform.position = v;
	}

	static float Curve(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeOutBack: { const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
			default: return t;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < duration)
		{
			Apply(from + (to - from) * Curve(ease, elapsed / duration));
			return;
		}
		Apply(to);
		gameObject.Remove(this);
		if (!string.IsNullOrEmpty(oncomplete)) oncompletetarget.SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);
	}
}
