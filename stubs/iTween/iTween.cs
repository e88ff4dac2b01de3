// Replacement of the iTween add-on (skeleton: declared so the build passes).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine, easeInCubic, easeOutCubic, easeOutElastic, easeInOutExpo }
	public enum LoopType { none, loop, pingPong }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void Init(GameObject target) { }
	public static void Stop(GameObject target) { }
	public static void Pause(GameObject target) { }
	public static void Resume(GameObject target) { }
	public static void MoveTo(GameObject target, Hashtable args) { }
	public static void MoveBy(GameObject target, Hashtable args) { }
	public static void ScaleTo(GameObject target, Hashtable args) { }
	public static void RotateFrom(GameObject target, Hashtable args) { }
	public static void ColorTo(GameObject target, Color color, float time) { }
	public static void ValueTo(GameObject target, Hashtable args) { }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { }
	public static void PunchRotation(GameObject target, Vector3 amount, float time) { }
	public static GameObject CameraFadeAdd() { return null; }
	public static GameObject CameraFadeAdd(Texture2D texture) { return null; }
	public static void CameraFadeTo(Hashtable args) { }
	public static void CameraFadeFrom(float amount, float time) { }
	public static float PathLength(Vector3[] path) { return 0; }
	public static Vector3 PointOnPath(Vector3[] path, float percent) { return path[0]; }
}
