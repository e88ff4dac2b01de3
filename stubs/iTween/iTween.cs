// Replacement of the iTween add-on, written from the game's calls and what the names promise: each
// tween is an iTween component on its object, run in Update on Time.deltaTime and destroyed when it
// ends. Hash keys are read without regard to case; ease and loop types come as enums or strings.
using UnityEngine;
using System.Collections;
using System.Linq;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine, easeInCubic, easeOutCubic, easeOutElastic, easeInOutExpo }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Path, MoveBy, Scale, Rotate, Color, Value, PunchScale, PunchRotation, Fade }

	static GameObject s_fade;

	Kind kind;
	float time, delay, elapsed, lookAhead;
	EaseType ease;
	LoopType loop;
	bool paused, done, isColor, orient;
	string onComplete, onUpdate;
	GameObject completeTarget;
	// From and to: positions, scales, Euler angles, or a float in x; for a punch, the rest value
	// and the amount.
	Vector3 v0, v1;
	Color c0, c1;
	Quaternion q0;
	Vector3[] path;
	Light m_light;
	Material m_material;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	// Nothing has to be warmed up in this replacement.
	public static void Init(GameObject target) { }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in Of(target))
			t.End();
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween t in Of(target))
			t.paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween t in Of(target))
			t.paused = false;
	}

	/// <summary>Along "path" at "speed" (units a second), starting on its first point.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tw = Add(target, Kind.Path, args);
		tw.path = (Vector3[])Arg(args, "path");
		object speed = Arg(args, "speed");
		if (speed != null)
			tw.time = PathLength(tw.path) / F(speed, 1);
		tw.orient = true.Equals(Arg(args, "orienttopath"));
		tw.lookAhead = Mathf.Max(F(Arg(args, "lookahead"), 0), .001f);
		tw.Apply(0);
	}

	/// <summary>By x, y and z along the object's own axes.</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		iTween tw = Add(target, Kind.MoveBy, args);
		Transform t = target.transform;
		tw.v0 = t.position;
		tw.v1 = t.position + t.rotation * XYZ(args, Vector3.zero);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tw = Add(target, Kind.Scale, args);
		tw.v0 = target.transform.localScale;
		tw.v1 = (Vector3)Arg(args, "scale");
	}

	/// <summary>Sets the Euler angles given now and turns back, the short way, to the rotation it had.</summary>
	public static void RotateFrom(GameObject target, Hashtable args)
	{
		iTween tw = Add(target, Kind.Rotate, args);
		Transform t = target.transform;
		tw.q0 = t.rotation;
		tw.v1 = t.eulerAngles;
		tw.v0 = XYZ(args, tw.v1);
		for (int i = 0; i < 3; i++) {
			float d = (tw.v0[i] - tw.v1[i]) % 360;
			tw.v0[i] = tw.v1[i] + (d > 180 ? d - 360 : d < -180 ? d + 360 : d);
		}
		t.rotation = Quaternion.Euler(tw.v0);
	}

	/// <summary>A Light's colour if the object has one, else its renderer's material colour.</summary>
	public static void ColorTo(GameObject target, Color color, float time)
	{
		Light l = target.GetComponent<Light>();
		Renderer r = target.GetComponent<Renderer>();
		if (l == null && r == null)
			return;
		iTween tw = Add(target, Kind.Color, Hash("time", time));
		tw.m_light = l;
		tw.m_material = l == null ? r.material : null;
		tw.c0 = l != null ? l.color : r.material.color;
		tw.c1 = color;
	}

	/// <summary>Sends "onupdate" to the object each frame with the float or Color between "from" and "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tw = Add(target, Kind.Value, args);
		object from = Arg(args, "from"), to = Arg(args, "to");
		tw.isColor = from is Color;
		if (tw.isColor) {
			tw.c0 = (Color)from;
			tw.c1 = (Color)to;
		} else {
			tw.v0.x = F(from, 0);
			tw.v1.x = F(to, 0);
		}
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Punch(target, Kind.PunchScale, amount, time);
	}

	public static void PunchRotation(GameObject target, Vector3 amount, float time)
	{
		Punch(target, Kind.PunchRotation, amount, time);
	}

	/// <summary>A decaying shake of up to amount about the rest value; a new punch takes over the rest value of a running one.</summary>
	static void Punch(GameObject target, Kind kind, Vector3 amount, float time)
	{
		iTween old = Running(target, kind, null);
		Transform t = target.transform;
		iTween tw = Add(target, kind, Hash("time", time));
		tw.v1 = amount;
		tw.q0 = old != null ? old.q0 : t.localRotation;
		tw.v0 = old != null ? old.v0 : kind == Kind.PunchScale ? t.localScale : t.localRotation.eulerAngles;
	}

	public static GameObject CameraFadeAdd()
	{
		return CameraFadeAdd(null);
	}

	/// <summary>
	/// The fade over the screen, made once: its renderer's material.color.a is the amount, 0 clear to
	/// 1 black. The stand-in's materials hold no texture, so the texture is not kept.
	/// </summary>
	public static GameObject CameraFadeAdd(Texture2D texture)
	{
		if (s_fade == null) {
			s_fade = new GameObject("iTween Camera Fade");
			s_fade.AddComponent<MeshRenderer>().material.color = new Color(0, 0, 0, 0);
		}
		return s_fade;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		GameObject fade = CameraFadeAdd();
		iTween tw = Add(fade, Kind.Fade, args);
		tw.m_material = fade.renderer.material;
		tw.v0.x = tw.m_material.color.a;
		tw.v1.x = F(Arg(args, "amount"), 0);
	}

	public static void CameraFadeFrom(float amount, float time)
	{
		Material m = CameraFadeAdd().renderer.material;
		m.color = new Color(m.color.r, m.color.g, m.color.b, amount);
		CameraFadeTo(Hash("amount", 0, "time", time));
	}

	/// <summary>Length of the spline through the points, summed over short steps.</summary>
	public static float PathLength(Vector3[] path)
	{
		float length = 0;
		int steps = path.Length * 20;
		Vector3 prev = PointOnPath(path, 0);
		for (int i = 1; i <= steps; i++) {
			Vector3 p = PointOnPath(path, (float)i / steps);
			length += Vector3.Distance(prev, p);
			prev = p;
		}
		return length;
	}

	/// <summary>
	/// A Catmull-Rom spline through every point, with a control point extrapolated past each end;
	/// percent 0 is the first point, 1 the last, the segments spread evenly; a little past 1 goes
	/// on along the last segment.
	/// </summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length;
		if (n < 2)
			return path[0];
		float u = percent * (n - 1);
		int i = System.Math.Max(0, System.Math.Min(n - 2, Mathf.FloorToInt(u)));
		float t = u - i;
		Vector3 a = i > 0 ? path[i - 1] : 2 * path[0] - path[1];
		Vector3 b = path[i], c = path[i + 1];
		Vector3 d = i + 2 < n ? path[i + 2] : 2 * path[n - 1] - path[n - 2];
		return 0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * (t * t) + (3 * b - a - 3 * c + d) * (t * t * t));
	}

	void Update()
	{
		if (paused || done)
			return;
		elapsed += Time.deltaTime;
		float run = elapsed - delay;
		if (run < 0)
			return;
		if (loop == LoopType.none && run >= time - 1e-4f) {
			Apply(1);
			End();
			if (onComplete != null && completeTarget != null)
				completeTarget.SendMessage(onComplete);
			return;
		}
		float p = run / time;
		if (loop == LoopType.loop)
			p -= Mathf.Floor(p);
		else if (loop == LoopType.pingPong) {
			p %= 2;
			if (p > 1)
				p = 2 - p;
		}
		Apply(Ease(ease, p));
	}

	void Apply(float e)
	{
		switch (kind) {
		case Kind.Path:
			Vector3 pos = PointOnPath(path, e), ahead = PointOnPath(path, e + lookAhead) - pos;
			transform.position = pos;
			if (orient && ahead.sqrMagnitude > 1e-8f)
				transform.rotation = Quaternion.LookRotation(ahead);
			break;
		case Kind.MoveBy:
			transform.position = L(v0, v1, e);
			break;
		case Kind.Scale:
			transform.localScale = L(v0, v1, e);
			break;
		case Kind.Rotate:
			transform.rotation = e == 1 ? q0 : Quaternion.Euler(L(v0, v1, e));
			break;
		case Kind.Color:
			if (m_light != null)
				m_light.color = L(c0, c1, e);
			else
				m_material.color = L(c0, c1, e);
			break;
		case Kind.Value:
			if (onUpdate != null)
				gameObject.SendMessage(onUpdate, isColor ? (object)L(c0, c1, e) : L(v0.x, v1.x, e));
			break;
		case Kind.Fade:
			Color f = m_material.color;
			f.a = L(v0.x, v1.x, e);
			m_material.color = f;
			break;
		case Kind.PunchScale:
			transform.localScale = e == 1 ? v0 : v0 + v1 * Shake(e);
			break;
		case Kind.PunchRotation:
			transform.localRotation = e == 1 ? q0 : Quaternion.Euler(v0 + v1 * Shake(e));
			break;
		}
	}

	void End()
	{
		done = true;
		Destroy(this);
	}

	/// <summary>Three swings that die away: out to about the amount, back past the rest, and so on.</summary>
	static float Shake(float p)
	{
		return (float)(System.Math.Sin(p * 6 * System.Math.PI) * (1 - p) * (1 - p));
	}

	static float Ease(EaseType ease, float p)
	{
		double x = p;
		switch (ease) {
		case EaseType.easeInOutSine:
			return (float)((1 - System.Math.Cos(x * System.Math.PI)) / 2);
		case EaseType.easeInCubic:
			return p * p * p;
		case EaseType.easeOutCubic:
			return 1 - (1 - p) * (1 - p) * (1 - p);
		case EaseType.easeOutElastic:
			return p <= 0 || p >= 1 ? p : (float)(System.Math.Pow(2, -10 * x) * System.Math.Sin((10 * x - 0.75) * 2 * System.Math.PI / 3) + 1);
		case EaseType.easeInOutExpo:
			if (p <= 0 || p >= 1)
				return p;
			return (float)(x < 0.5 ? System.Math.Pow(2, 20 * x - 10) / 2 : (2 - System.Math.Pow(2, 10 - 20 * x)) / 2);
		}
		return p;
	}

	// Unclamped, as elastic easing overshoots; exactly b at the end.
	static float L(float a, float b, float e) { return e == 1 ? b : a + (b - a) * e; }
	static Vector3 L(Vector3 a, Vector3 b, float e) { return e == 1 ? b : a + (b - a) * e; }
	static Color L(Color a, Color b, float e) { return e == 1 ? b : a + (b - a) * e; }

	/// <summary>A new tween, replacing a running one of the same kind (and onupdate) on the object.</summary>
	static iTween Add(GameObject go, Kind kind, Hashtable args)
	{
		string upd = Arg(args, "onupdate") as string;
		iTween old = Running(go, kind, upd);
		if (old != null)
			old.End();
		iTween tw = go.AddComponent<iTween>();
		tw.kind = kind;
		tw.onUpdate = upd;
		tw.time = F(Arg(args, "time"), 1);
		tw.delay = F(Arg(args, "delay"), 0);
		tw.ease = E(Arg(args, "easetype"), EaseType.linear);
		tw.loop = E(Arg(args, "looptype"), LoopType.none);
		tw.onComplete = Arg(args, "oncomplete") as string;
		tw.completeTarget = Arg(args, "oncompletetarget") as GameObject ?? go;
		return tw;
	}

	static iTween Running(GameObject go, Kind kind, string upd)
	{
		return System.Array.Find(Of(go), t => t.kind == kind && t.onUpdate == upd);
	}

	/// <summary>The object's running tweens: an ended one waits for the end of the frame to be destroyed.</summary>
	static iTween[] Of(GameObject go) { return go.components.OfType<iTween>().Where(t => t != null && !t.done).ToArray(); }

	static object Arg(Hashtable args, string key)
	{
		foreach (DictionaryEntry d in args)
			if (string.Equals(d.Key as string, key, System.StringComparison.OrdinalIgnoreCase))
				return d.Value;
		return null;
	}

	static float F(object o, float def)
	{
		return o == null ? def : System.Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
	}

	static T E<T>(object o, T def) where T : struct
	{
		return o == null ? def : o is T ? (T)o : (T)System.Enum.Parse(typeof(T), o.ToString(), true);
	}

	static Vector3 XYZ(Hashtable args, Vector3 v)
	{
		for (int i = 0; i < 3; i++)
			v[i] = F(Arg(args, "xyz".Substring(i, 1)), v[i]);
		return v;
	}
}
