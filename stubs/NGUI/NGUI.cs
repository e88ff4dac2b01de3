// Replacement of the NGUI add-on (skeleton: declared so the build passes).
using System.Collections;
using UnityEngine;

public class UIWidget : MonoBehaviour { public Color color = Color.white; }
public class UILabel : UIWidget { public string text = ""; }
public class UISprite : UIWidget { public string spriteName; }

public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;
	public static int currentTouchID = -1;
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut, BackOut }
	public Method method;
	public float duration = 1, delay;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public void Play(bool forward) { }
	public void Reset() { }
}

public class TweenPosition : UITweener { public Vector3 from, to; }
public class TweenScale : UITweener
{
	public Vector3 from, to = Vector3.one;
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) { return go.AddComponent<TweenScale>(); }
}
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	public static TweenColor Begin(GameObject go, float duration, Color color) { return go.AddComponent<TweenColor>(); }
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }
	public Direction direction;
	public bool sorted, reverseSort;
	public void Reposition() { }
}

public class SpringPanel : MonoBehaviour
{
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) { return null; }
}

public class UITooltip : MonoBehaviour
{
	public static void ShowText(string tooltipText) { }
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);
	public OnStateChange onStateChange;
	public bool isChecked;
}

public static class NGUITools
{
	public static float soundVolume = 1;
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
	public static void SetActiveSelf(GameObject go, bool state) { go.SetActive(state); }
	public static GameObject AddChild(GameObject parent, GameObject prefab) { return (GameObject)Object.Instantiate(prefab); }
	public static void PlaySound(AudioClip clip, float volume = 1) { }
	public static Camera FindCameraForLayer(int layer) { return null; }
}
