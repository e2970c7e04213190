// Stand-in for iTween (the tween library): each tween is an iTween component on the tweened object that moves
// (also along a path), rotates, scales, punches or tweens a value over frames with the real easing curves, then
// sends its oncomplete message (default target: the tweened object) and destroys itself. Looping tweens never
// complete. Hash keys are case-insensitive. A newer tween of the same kind replaces a running one on the object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
		easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
		easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, bounce, easeInBounce,
		easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, elastic, easeInElastic, easeOutElastic,
		easeInOutElastic, punch
	}
	public enum LoopType { none, loop, pingPong }

	public string type, method;
	public float time, delay;
	public EaseType easeType;
	public LoopType loopType;
	public bool isRunning;

	Dictionary<string, object> args;
	Func<float, float> ease;
	bool isLocal, realTime, reverse, done;
	float waited, elapsed;
	Vector3 from, to, lastOffset;
	Vector3[] path;
	object fromValue, toValue;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
		var h = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) h.Add(args[i], args[i + 1]);
		return h;
	}

	/// <summary>Adds a tween component ahead of time (a zero move that ends at once).</summary>
	public static void Init(GameObject target) { Launch(target, "move", "by", Hash("amount", Vector3.zero, "time", 0f)); }

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", "to", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", "to", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotate", "by", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", "to", args); }

	/// <summary>Sets the given scale at once and tweens back to the object's current scale.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		var a = Clean(args);
		Vector3 current = target.transform.localScale, start = a.TryGetValue("scale", out var s) ? AsVector(s, current, false, "scale") : current;
		foreach (var axis in new[] { "x", "y", "z" }) if (a.ContainsKey(axis)) start[Axis(axis)] = Convert.ToSingle(a[axis]);
		target.transform.localScale = start;
		a["scale"] = current; a.Remove("x"); a.Remove("y"); a.Remove("z");
		Launch(target, "scale", "to", a);
	}

	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, "punch", "position", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punch", "scale", args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void PunchRotation(GameObject target, Vector3 amount, float time) { Launch(target, "punch", "rotation", Hash("amount", amount, "time", time)); }

	/// <summary>Tweens from "from" to "to" (float, Vector2, Vector3, Color or Rect), sending each value to onupdate.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", "to", args); }

	/// <summary>Stops and removes every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) t.Dispose();
	}

	static Dictionary<string, object> Clean(IDictionary args)
	{
		var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) d[e.Key.ToString()] = e.Value;
		return d;
	}

	static void Launch(GameObject target, string type, string method, IDictionary args)
	{
		var a = args as Dictionary<string, object> ?? Clean(args);
		var t = target.AddComponent<iTween>();
		t.type = type; t.method = method; t.args = a;
		t.time = a.TryGetValue("time", out var tm) ? Convert.ToSingle(tm) : 1f;
		t.delay = a.TryGetValue("delay", out var dl) ? Convert.ToSingle(dl) : 0f;
		t.isLocal = a.TryGetValue("islocal", out var il) && (bool)il;
		t.realTime = a.TryGetValue("ignoretimescale", out var it) && (bool)it;
		t.loopType = !a.TryGetValue("looptype", out var lt) ? LoopType.none : lt is LoopType l ? l : (LoopType)Enum.Parse(typeof(LoopType), lt.ToString(), true);
		t.easeType = !a.TryGetValue("easetype", out var et) ? EaseType.easeOutExpo : et is EaseType e ? e : (EaseType)Enum.Parse(typeof(EaseType), et.ToString(), true);
		t.ease = Curve(t.easeType);
	}

	void Update()
	{
		if (done) return;
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!isRunning)
		{
			if (waited < delay) { waited += dt; if (waited < delay) return; }
			if (!Begin()) return;
		}
		elapsed += dt;
		float p = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(reverse ? 1f - p : p);
		if (p >= 1f) Complete();
	}

	bool Begin()
	{
		foreach (var other in GetComponents<iTween>())
		{
			if (other == this || !other.isRunning || other.type != type || other.method != method || type == "value") continue;
			if (SameArgs(other.args)) { Dispose(); return false; }
			other.Dispose();
		}
		Transform tr = transform;
		switch (type)
		{
			case "move":
				from = isLocal ? tr.localPosition : tr.position;
				if (args.TryGetValue("path", out var p) && p != null) { BuildPath(p); break; }
				to = method == "by" ? from + AsVector(Get("amount"), Vector3.zero, false, "position") : AsVector(Get("position"), from, isLocal, "position");
				Axes(method == "by");
				break;
			case "rotate":
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				if (method == "by")
				{
					to = AsVector(Get("amount"), Vector3.zero, false, "rotation");
					Axes(false);
					to = from + to * 360f;
				}
				else
				{
					to = AsVector(Get("rotation"), from, isLocal, "rotation");
					Axes(false);
					for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.DeltaAngle(from[i], to[i]);
				}
				break;
			case "scale":
				from = tr.localScale;
				to = AsVector(Get("scale"), from, true, "scale");
				Axes(false);
				break;
			case "punch":
				to = AsVector(Get("amount"), Vector3.zero, false, "position");
				Axes(false);
				lastOffset = Vector3.zero;
				break;
			case "value":
				// Missing "from" or "to" keys are taken as null here with no check. iTween's
				// ValueTo instead logs an error and adds no tween unless onupdate, from and to are
				// all given.
				fromValue = Get("from"); toValue = Get("to");
				break;
		}
		isRunning = true;
		Callback("onstart", null);
		return !done;
	}

	void Apply(float p)
	{
		Transform tr = transform;
		float e = ease(p);
		switch (type)
		{
			case "move":
				Vector3 pos = path != null ? PathPoint(e) : from + (to - from) * e;
				if (isLocal) tr.localPosition = pos; else tr.position = pos;
				if (path != null && args.TryGetValue("orienttopath", out var o) && (bool)o)
				{
					Vector3 ahead = PathPoint(Mathf.Min(1f, e + (args.TryGetValue("lookahead", out var la) ? Convert.ToSingle(la) : 0.05f)));
					if (ahead != pos) tr.LookAt(isLocal && tr.parent != null ? tr.parent.TransformPoint(ahead) : ahead);
				}
				break;
			case "rotate":
				if (isLocal) tr.localEulerAngles = from + (to - from) * e; else tr.eulerAngles = from + (to - from) * e;
				break;
			case "scale":
				tr.localScale = from + (to - from) * e;
				break;
			case "punch":
				// A decaying swing that is back at zero when the tween ends; applied as a change so it adds to other motion.
				float k = p <= 0f || p >= 1f ? 0f : Mathf.Pow(2f, -10f * p) * Mathf.Sin(p * 2f * Mathf.PI / 0.3f);
				Vector3 offset = to * k, delta = offset - lastOffset;
				lastOffset = offset;
				if (method == "position") { if (isLocal) tr.localPosition += delta; else tr.position += delta; }
				else if (method == "scale") tr.localScale += delta;
				else tr.localEulerAngles += delta;
				break;
			case "value":
				Callback("onupdate", Interpolate(fromValue, toValue, e));
				return;
		}
		if (args.ContainsKey("onupdate")) Callback("onupdate", Get("onupdateparams"));
	}

	void Complete()
	{
		if (loopType == LoopType.none) { Dispose(); Callback("oncomplete", Get("oncompleteparams")); return; }
		elapsed = 0f;
		if (loopType == LoopType.pingPong) reverse = !reverse;
	}

	void Dispose()
	{
		isRunning = false; done = true;
		Destroy(this);
	}

	void Callback(string key, object value)
	{
		if (!args.TryGetValue(key, out var m) || m == null) return;
		args.TryGetValue(key + "target", out var t);
		GameObject target = t is GameObject g ? g : t is Component c ? c.gameObject : gameObject;
		if (target == null) return;
		if (m is string s) target.SendMessage(s, value, SendMessageOptions.DontRequireReceiver);
		else if (m is Action<object> a) a(value);
	}

	object Get(string key) { return args.TryGetValue(key, out var v) ? v : null; }

	bool SameArgs(Dictionary<string, object> other)
	{
		if (other.Count != args.Count) return false;
		foreach (var kv in args)
			if (!other.TryGetValue(kv.Key, out var v) || !Equals(v, kv.Value)) return false;
		return true;
	}

	void Axes(bool add)
	{
		foreach (var axis in new[] { "x", "y", "z" })
			if (args.ContainsKey(axis)) to[Axis(axis)] = (add ? from[Axis(axis)] : 0f) + Convert.ToSingle(args[axis]);
	}

	static int Axis(string axis) { return axis == "x" ? 0 : axis == "y" ? 1 : 2; }

	/// <summary>A Vector3 argument, or a Transform's position/rotation/scale; fallback when absent.</summary>
	static Vector3 AsVector(object v, Vector3 fallback, bool local, string what)
	{
		if (v is Vector3 v3) return v3;
		if (v is Vector2 v2) return new Vector3(v2.x, v2.y, fallback.z);
		if (v is Transform t)
			return what == "scale" ? t.localScale : what == "rotation" ? (local ? t.localEulerAngles : t.eulerAngles) : (local ? t.localPosition : t.position);
		return fallback;
	}

	void BuildPath(object p)
	{
		var pts = new List<Vector3>();
		if (p is Vector3[] vs) pts.AddRange(vs);
		else if (p is Transform[] ts) foreach (var t in ts) pts.Add(isLocal ? t.localPosition : t.position);
		bool moveToPath = !args.TryGetValue("movetopath", out var mp) || (bool)mp;
		if (moveToPath && (pts.Count == 0 || pts[0] != from)) pts.Insert(0, from);
		if (pts.Count == 1) pts.Add(pts[0]);
		// Catmull-Rom control points: the ends are extended by mirroring their neighbours.
		pts.Insert(0, pts[0] + (pts[0] - pts[1]));
		int n = pts.Count;
		pts.Add(pts[n - 1] + (pts[n - 1] - pts[n - 2]));
		path = pts.ToArray();
	}

	Vector3 PathPoint(float t)
	{
		int sections = path.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		if (i < 0) i = 0;
		float u = t * sections - i;
		Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	static object Interpolate(object a, object b, float e)
	{
		if (a is Vector3 v3) return v3 + ((Vector3)b - v3) * e;
		if (a is Vector2 v2) return v2 + ((Vector2)b - v2) * e;
		if (a is Color c) return c + ((Color)b - c) * e;
		if (a is Rect r)
		{
			Rect rb = (Rect)b;
			return new Rect(r.x + (rb.x - r.x) * e, r.y + (rb.y - r.y) * e, r.width + (rb.width - r.width) * e, r.height + (rb.height - r.height) * e);
		}
		float fa = Convert.ToSingle(a), fb = Convert.ToSingle(b);
		return fa + (fb - fa) * e;
	}

	/// <summary>The easing curve: each family's ease-in shape, mirrored for ease-out and joined for in-out.</summary>
	static Func<float, float> Curve(EaseType type)
	{
		string n = type.ToString();
		if (type == EaseType.linear || type == EaseType.punch) return t => t;
		if (type == EaseType.spring) return t => (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		if (type == EaseType.bounce) n = "easeOutBounce";
		if (type == EaseType.elastic) n = "easeOutElastic";
		Func<float, float> f;
		if (n.EndsWith("Quad")) f = t => t * t;
		else if (n.EndsWith("Cubic")) f = t => t * t * t;
		else if (n.EndsWith("Quart")) f = t => t * t * t * t;
		else if (n.EndsWith("Quint")) f = t => t * t * t * t * t;
		else if (n.EndsWith("Sine")) f = t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
		else if (n.EndsWith("Expo")) f = t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		else if (n.EndsWith("Circ")) f = t => 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
		else if (n.EndsWith("Back")) f = t => t * t * (2.70158f * t - 1.70158f);
		else if (n.EndsWith("Bounce")) f = t => 1f - BounceOut(1f - t);
		else f = t => t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
		if (n.StartsWith("easeInOut")) return t => t < 0.5f ? f(2f * t) / 2f : 1f - f(2f - 2f * t) / 2f;
		if (n.StartsWith("easeOut")) return t => 1f - f(1f - t);
		return f;
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
	}
}
