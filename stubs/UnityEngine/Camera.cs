// Stand-in for Unity's Camera: perspective or orthographic projection between the screen, the
// viewport and the world. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fov = 60, nearClipPlane = 0.3f, orthographicSize = 5;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor;
		public int cullingMask = -1;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return (Camera)Object.FindSceneObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).tag == "MainCamera"); }
		}

		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		/// <summary>Half the view's height at distance 1 (perspective) or at any distance (orthographic).</summary>
		float HalfHeight(float depth) { return orthographic ? orthographicSize : (float)Math.Tan(fov * 0.5f * Mathf.Deg2Rad) * depth; }

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			return new Vector3((p.x / Screen.width - rect.x) / rect.width, (p.y / Screen.height - rect.y) / rect.height, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			return transform.position + transform.rotation * new Vector3((2 * v.x - 1) * h * aspect, (2 * v.y - 1) * h, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 v = ScreenToViewportPoint(screen);
			v.z = nearClipPlane;
			Vector3 near = ViewportToWorldPoint(v);
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
	}
}
