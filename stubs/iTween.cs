// A small working replacement of the iTween tween library, written from its callers in src/ (not the
// library itself): one component per tween that moves, scales, tweens a float or punches a scale.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	/// <summary>
	/// Only seven ease types exist here, where iTween defines many more. The default branch of Ease
	/// returns t unchanged, which is the linear curve.
	/// </summary>
	public enum EaseType { linear, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutExpo, easeOutSine }

	enum Kind { Move, Scale, Value, Punch }

	Kind kind;
	Hashtable args;
	string tweenName;
	float time, delay, elapsed;
	bool begun;
	Vector3 from, to;

	/// <summary>
	/// An odd trailing argument is dropped silently here. iTween's Hash instead logs an error and
	/// returns null when it gets an odd count.
	/// </summary>
	public static Hashtable Hash(params object[] pairs) {
		var h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Add(target, Kind.Move, args);
	public static void ScaleTo(GameObject target, Vector3 scale, float time) => Add(target, Kind.Scale, Hash("scale", scale, "time", time));
	public static void ScaleTo(GameObject target, Hashtable args) => Add(target, Kind.Scale, args);
	public static void ValueTo(GameObject target, Hashtable args) => Add(target, Kind.Value, args);
	public static void PunchScale(GameObject target, Hashtable args) => Add(target, Kind.Punch, args);

	public static void StopByName(string name) {
		if (name == null) return;
		foreach (var g in Host.objects.ToArray())
			foreach (var t in g.GetComponents<iTween>())
				if (t.tweenName == name) Destroy(t);
	}

	static void Add(GameObject target, Kind kind, Hashtable args) {
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.tweenName = args["name"] as string;
		t.time = Number(args, "time", 1);
		t.delay = Number(args, "delay", 0);
	}

	static float Number(Hashtable args, string key, float otherwise) => args[key] == null ? otherwise : Convert.ToSingle(args[key]);

	bool Local => args["islocal"] is true;

	void Begin() {
		Transform t = transform;
		switch (kind) {
			case Kind.Move:
				from = Local ? t.localPosition : t.position;
				to = args["position"] is Vector3 p ? p
					: new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
				break;
			case Kind.Scale:
				from = t.localScale;
				to = (Vector3)args["scale"];
				break;
			case Kind.Value:
				from = new Vector3(Number(args, "from", 0), 0, 0);
				to = new Vector3(Number(args, "to", 0), 0, 0);
				break;
			case Kind.Punch:
				from = to = t.localScale;
				break;
		}
	}

	void Update() {
		elapsed += args["ignoretimescale"] is true ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) { begun = true; Begin(); }
		float p = time <= 0 ? 1 : Math.Min((elapsed - delay) / time, 1);
		Vector3 v = p >= 1 ? to : kind == Kind.Punch
			? from + (Vector3)args["amount"] * (MathF.Sin(p * MathF.PI * 6) * (1 - p))
			: from + (to - from) * Ease(args["easetype"] is EaseType e ? e : EaseType.easeOutExpo, p);
		switch (kind) {
			case Kind.Move:
				if (Local) transform.localPosition = v; else transform.position = v;
				break;
			case Kind.Value:
				if (args["onupdate"] is string update) gameObject.SendMessage(update, v.x);
				break;
			default:
				transform.localScale = v;
				break;
		}
		if (p < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string complete) gameObject.SendMessage(complete);
	}

	static float Ease(EaseType e, float t) {
		const float s = 1.70158f, s2 = s * 1.525f;
		switch (e) {
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			case EaseType.easeInOutBack:
				t *= 2;
				if (t < 1) return t * t * ((s2 + 1) * t - s2) / 2;
				t -= 2;
				return (t * t * ((s2 + 1) * t + s2) + 2) / 2;
			case EaseType.easeInElastic: return -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1.075f) * 2 * MathF.PI / 0.3f);
			case EaseType.easeOutExpo: return 1 - MathF.Pow(2, -10 * t);
			case EaseType.easeOutSine: return MathF.Sin(t * MathF.PI / 2);
			default: return t;
		}
	}
}
