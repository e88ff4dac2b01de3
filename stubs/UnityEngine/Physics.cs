// Stand-in for Unity's physics: Rigidbody, axis-aligned Box and Sphere colliders, trigger and
// collision messages each fixed step, raycasts and layer names. LayerMask.layers is the host's side
// (the project settings' names).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public Vector3 velocity;
		Vector3 m_force;
		float m_slowTime;

		public void AddForce(Vector3 force) { m_force += force; }

		/// <summary>Pushes the body as AddForce does; the body does not turn.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

		/// <summary>True once the body has been slow for half a second with nothing pushing it.</summary>
		public bool IsSleeping() { return !isKinematic && m_slowTime >= 0.5f; }

		internal void Integrate(float dt)
		{
			bool pushed = m_force.sqrMagnitude > 0;
			if (!isKinematic) {
				velocity += (m_force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				velocity *= Mathf.Clamp01(1 - drag * dt);
				transform.position += velocity * dt;
			}
			m_force = Vector3.zero;
			m_slowTime = pushed ? 0 : m_slowTime;
		}

		internal void Rest(float dt) { m_slowTime = !isKinematic && velocity.sqrMagnitude < 0.01f ? m_slowTime + dt : 0; }
	}

	public abstract class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;
		internal abstract Vector3 extents { get; }

		/// <summary>The world box around the collider's corners.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 e = extents;
				return Bounds.Around(Enumerable.Range(0, 8).Select(i =>
					transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z))));
			}
		}

		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null)
						return t.gameObject.rigidbody;
				return null;
			}
		}

		/// <summary>
		/// Hits the collider's world bounds box rather than its own shape, so a rotated box or a
		/// sphere is struck where its enclosing axis-aligned box lies. Unity tests the real shape.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			float d;
			hitInfo = new RaycastHit();
			if (!bounds.IntersectRay(ray, out d) || d > distance)
				return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 extents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// A sphere here is the cube around it, for overlaps and for rays alike. In Unity, a
		/// SphereCollider touches only within radius of its centre.
		/// </summary>
		internal override Vector3 extents { get { return Vector3.one * radius; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	public class Collision
	{
		/// <summary>The relative velocity of the two bodies.</summary>
		public Vector3 impactForceSum;
		public ContactPoint[] contacts;
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class LayerMask
	{
		/// <summary>Host side: the layer names of the project settings.</summary>
		public static readonly string[] layers = new string[32];

		static LayerMask() { new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water" }.CopyTo(layers, 0); }

		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		static Collider[] Colliders()
		{
			return Object.FindSceneObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToArray();
		}

		/// <summary>One fixed step: move the bodies, then tell each overlapping pair and part the solid ones.</summary>
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody body in Object.FindSceneObjectsOfType(typeof(Rigidbody)))
				body.Integrate(dt);
			Collider[] all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || a == null || b == null || !a.bounds.Intersects(b.bounds))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool moving = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
					if (!trigger && !moving)
						continue;
					now.Add((a, b));
					bool entered = !s_touching.Contains((a, b));
					if (trigger) {
						string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
						a.gameObject.SendMessage(message, b);
						b.gameObject.SendMessage(message, a);
						continue;
					}
					Vector3 rel = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
					if (ra != null && !ra.isKinematic)
						PushOut(ra, a.bounds, b.bounds);
					else
						PushOut(rb, b.bounds, a.bounds);
					// Only OnCollisionEnter is sent for solid pairs. Unity also sends
					// OnCollisionStay while they touch and OnCollisionExit when they part, and
					// this stub never sends either.
					if (entered) {
						a.gameObject.SendMessage("OnCollisionEnter", Hit(b, rel));
						b.gameObject.SendMessage("OnCollisionEnter", Hit(a, rel));
					}
				}
			foreach ((Collider a, Collider b) in s_touching)
				if (!now.Contains((a, b)) && a != null && b != null && (a.isTrigger || b.isTrigger)) {
					a.gameObject.SendMessage("OnTriggerExit", b);
					b.gameObject.SendMessage("OnTriggerExit", a);
				}
			s_touching = now;
			foreach (Rigidbody body in Object.FindSceneObjectsOfType(typeof(Rigidbody)))
				body.Rest(dt);
		}

		static Collision Hit(Collider other, Vector3 relative)
		{
			return new Collision {
				impactForceSum = relative, collider = other,
				contacts = new[] { new ContactPoint { otherCollider = other } }
			};
		}

		/// <summary>Moves the body out along the axis of least overlap and stops its motion into the other.</summary>
		static void PushOut(Rigidbody body, Bounds mine, Bounds other)
		{
			int axis = 0;
			float best = float.MaxValue, push = 0;
			for (int k = 0; k < 3; k++) {
				float up = other.max[k] - mine.min[k], down = mine.max[k] - other.min[k];
				float d = up < down ? up : -down;
				if (Math.Abs(d) < best) {
					best = Math.Abs(d);
					push = d;
					axis = k;
				}
			}
			Vector3 move = Vector3.zero, v = body.velocity;
			move[axis] = push;
			body.transform.position += move;
			if (v[axis] * push < 0)
				v[axis] = 0;
			body.velocity = v;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			bool found = false;
			RaycastHit hit;
			foreach (Collider c in Colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, distance) && hit.distance < hitInfo.distance) {
					hitInfo = hit;
					found = true;
				}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
	}
}
