// Replacement of the NGUI add-on, written from the game's calls: widgets that hold their colour,
// text and sprite; UICamera passing the mouse and keys to fallThrough; tweens; a one-column table;
// SpringPanel; the tooltip; the checkbox and the NGUITools helpers.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour { public Color color = Color.white; }
public class UILabel : UIWidget { public string text = ""; }
public class UISprite : UIWidget { public string spriteName; }

/// <summary>Sends the mouse and keys to fallThrough, as NGUI does when no widget is under the pointer.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;
	public static int currentTouchID = -1;

	void Update()
	{
		GameObject go = fallThrough;
		if (go == null)
			return;
		if (Input.GetMouseButtonDown(0)) {
			currentTouchID = -1;
			go.SendMessage("OnPress", true);
		}
		if (Input.GetMouseButtonUp(0)) {
			go.SendMessage("OnPress", false);
			go.SendMessage("OnClick");
		}
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if (scroll != 0)
			go.SendMessage("OnScroll", scroll);
		foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
			if (Input.GetKeyDown(key))
				go.SendMessage("OnKey", key);
	}
}

/// <summary>
/// Moves a factor from 0 to 1 (or back) over duration seconds, after delay, and applies the eased
/// value; at the end it disables itself and sends callWhenFinished to eventReceiver.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, BounceIn, BackOut }
	public Method method;
	public float duration = 1, delay;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float m_factor, m_startTime;
	bool m_forward = true, m_timed;

	public void Play(bool forward)
	{
		m_forward = forward;
		m_timed = false;
		enabled = true;
	}

	public void Reset()
	{
		m_factor = m_forward ? 0 : 1;
		m_timed = false;
	}

	void Update()
	{
		if (!m_timed) {
			m_timed = true;
			m_startTime = Time.time;
		}
		if (Time.time < m_startTime + delay)
			return;
		float step = duration > 0 ? Time.deltaTime / duration : 1;
		m_factor = Mathf.Clamp01(m_factor + (m_forward ? step : -step));
		Apply(Ease(m_factor));
		if (m_factor == (m_forward ? 1 : 0)) {
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished);
		}
	}

	float Ease(float t)
	{
		if (method == Method.BounceIn)
			return 1 - BounceOut(1 - t);
		if (method == Method.BackOut) {
			t -= 1;
			return t * t * (2.70158f * t + 1.70158f) + 1;
		}
		return t;
	}

	static float BounceOut(float t)
	{
		if (t < 1 / 2.75f)
			return 7.5625f * t * t;
		if (t < 2 / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}

	protected abstract void Apply(float t);

	/// <summary>The tween of type T on go, added when missing, with its duration set.</summary>
	protected static T Get<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
			tween = go.AddComponent<T>();
		tween.duration = duration;
		return tween;
	}

	/// <summary>Plays forward from the start.</summary>
	protected void Restart()
	{
		Play(true);
		Reset();
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Apply(float t) { transform.localPosition = from + (to - from) * t; }
}

public class TweenScale : UITweener
{
	public Vector3 from, to = Vector3.one;
	protected override void Apply(float t) { transform.localScale = from + (to - from) * t; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Get<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.Restart();
		return tween;
	}
}

/// <summary>Tweens the UIWidget colour on its object, else the renderer's material colour.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	Color value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				return widget.color;
			return renderer != null ? renderer.material.color : from;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.color = value;
			else if (renderer != null)
				renderer.material.color = value;
		}
	}

	protected override void Apply(float t) { value = from + (to - from) * t; }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Get<TweenColor>(go, duration);
		tween.from = tween.value;
		tween.to = color;
		tween.Restart();
		return tween;
	}
}

/// <summary>Lays its children out in one column, 32 units apart.</summary>
public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }
	public Direction direction;
	public bool sorted, reverseSort;

	public void Reposition()
	{
		Transform[] children = transform.Cast<Transform>().ToArray();
		if (sorted) {
			children = children.OrderBy(c => c.name, System.StringComparer.Ordinal).ToArray();
			if (reverseSort)
				System.Array.Reverse(children);
		}
		for (int i = 0; i < children.Length; i++) {
			Vector3 p = children[i].localPosition;
			p.y = (direction == Direction.Down ? -32 : 32) * i;
			children[i].localPosition = p;
		}
	}
}

/// <summary>Eases its object's local position toward target and stops there.</summary>
public class SpringPanel : MonoBehaviour
{
	Vector3 m_target;
	float m_strength;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null)
			spring = go.AddComponent<SpringPanel>();
		spring.m_target = pos;
		spring.m_strength = strength;
		spring.enabled = true;
		return spring;
	}

	void Update()
	{
		Vector3 p = transform.localPosition;
		p += (m_target - p) * Mathf.Clamp01(m_strength * Time.deltaTime);
		if ((m_target - p).magnitude < 0.01f) {
			p = m_target;
			enabled = false;
		}
		transform.localPosition = p;
	}
}

/// <summary>The scene's tooltip: a label shown with a text and hidden without one.</summary>
public class UITooltip : MonoBehaviour
{
	public UILabel text;
	static UITooltip s_instance;

	void Awake() { s_instance = this; }

	public static void ShowText(string tooltipText)
	{
		if (s_instance == null || s_instance.text == null)
			return;
		if (string.IsNullOrEmpty(tooltipText)) {
			s_instance.text.gameObject.SetActive(false);
		} else {
			s_instance.text.text = tooltipText;
			s_instance.text.gameObject.SetActive(true);
		}
	}
}

/// <summary>A click toggles it and reports the new state; setting isChecked from code only stores it.</summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);
	public OnStateChange onStateChange;
	bool m_checked;

	public bool isChecked { get { return m_checked; } set { m_checked = value; } }

	void OnClick()
	{
		m_checked = !m_checked;
		if (onStateChange != null)
			onStateChange(m_checked);
	}
}

public static class NGUITools
{
	public static float soundVolume = 1;

	/// <summary>The object and all of its descendants.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		// Children first when showing and last when hiding, so the whole tree wakes or sleeps at once.
		if (!state)
			go.SetActive(false);
		foreach (Transform child in go.transform)
			SetActive(child.gameObject, state);
		if (state)
			go.SetActive(true);
	}

	public static void SetActiveSelf(GameObject go, bool state) { go.SetActive(state); }

	/// <summary>A copy of prefab under parent, at the parent's origin, unrotated, unscaled, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Engine.Clone(prefab, parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>Through an AudioSource on the main camera's object, added when missing.</summary>
	public static void PlaySound(AudioClip clip, float volume = 1)
	{
		Camera cam = Camera.main;
		if (clip == null || cam == null)
			return;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null)
			source = cam.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip, volume * soundVolume);
	}

	/// <summary>The first enabled camera on an active scene object that draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		return Object.FindSceneObjectsOfType(typeof(Camera)).Cast<Camera>()
			.FirstOrDefault(c => c.enabled && (c.cullingMask & (1 << layer)) != 0);
	}
}
