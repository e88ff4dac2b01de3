// Stand-in for the Unity player's loop: the scene's objects, the order of the messages (Awake,
// OnEnable, Start, FixedUpdate, the physics step, Update, coroutines, LateUpdate, OnGUI, end of
// frame, destroys), SendMessage, coroutines, InvokeRepeating, Instantiate's copy and level loads.
// Host side: Frame, LoadLevel, levelLoader and makingAssets are for the program that plays the
// game, not for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static int s_suspended;
		static bool s_inEndOfFrame;
		static int s_pendingLevel = -1;
		static double s_time, s_fixedTime;

		/// <summary>Host side: builds the scene of a level index; Application.LoadLevel asks it.</summary>
		public static Action<int> levelLoader;

		/// <summary>Host side: while true, new GameObjects are prefabs (assets), outside the loop and Find*.</summary>
		public static bool makingAssets;

		internal class Invoke
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		/// <summary>Host side: unloads the scene and builds the level; every Awake and OnEnable run before any Start.</summary>
		public static void LoadLevel(int level)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray())
				DestroyNow(go);
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			s_suspended++;
			try {
				levelLoader(level);
			} finally {
				s_suspended--;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					Wake(go);
		}

		internal static void RequestLoad(int level) { s_pendingLevel = level; }

		/// <summary>Host side: runs one frame of dt seconds.</summary>
		public static void Frame(float dt)
		{
			s_time += dt;
			Time.time = (float)s_time;
			Time.deltaTime = dt;
			Time.frameCount++;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) {
					b.started = true;
					Send(b, "Start", null);
				}
			// Every whole fixed step that fits into the elapsed time runs here, with no cap. Unity
			// limits how far one frame may catch up to Time.maximumDeltaTime, so after a long
			// frame this stub runs more FixedUpdates than Unity would.
			while (s_fixedTime + Time.fixedDeltaTime <= s_time + 1e-6) {
				s_fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			Broadcast("Update");
			foreach (Invoke i in invokes.ToArray())
				if (i.owner == null)
					invokes.Remove(i);
				else if (i.next <= Time.time + 1e-4f) {
					i.next += i.rate;
					Send(i.owner, i.method, null);
				}
			RunCoroutines(false);
			Broadcast("LateUpdate");
			GUILayout.drawn.Clear();
			Broadcast("OnGUI");
			GUILayout.clicked = null;
			s_inEndOfFrame = true;
			RunCoroutines(true);
			s_inEndOfFrame = false;
			for (int i = 0; i < toDestroy.Count; i++)
				DestroyNow(toDestroy[i]);
			toDestroy.Clear();
			Input.EndFrame();
			if (s_pendingLevel >= 0) {
				int level = s_pendingLevel;
				s_pendingLevel = -1;
				LoadLevel(level);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Send(b, message, null);
		}

		/// <summary>
		/// Calls a message method, private ones too; an exception, or an argument the method can't
		/// take, is logged, as Unity does.
		/// </summary>
		internal static void Send(MonoBehaviour b, string message, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), message, arg != null);
			if (m == null)
				return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) };
			if (args != null && args[0] != null && !ps[0].ParameterType.IsInstanceOfType(args[0])) {
				Debug.LogError("Failed to call function " + message + " of class " + b.GetType().Name
					+ ": it takes a " + ps[0].ParameterType.Name + ", not a " + arg.GetType().Name);
				return;
			}
			try {
				m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			MethodInfo found;
			if (s_methods.TryGetValue((type, name, hasArg), out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && m.GetParameters().Length < 2)
					.OrderBy(m => m.GetParameters().Length == (hasArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
			return s_methods[(type, name, hasArg)] = found;
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType(arg))
				return arg ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
			try {
				if (arg is IConvertible && type.IsPrimitive)
					return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
			} catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) {
			}
			return arg;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more = false;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
			}
			if (!more || !coroutines.Contains(c)) {
				coroutines.Remove(c);
				return;
			}
			// Only WaitForSeconds and WaitForEndOfFrame are told apart. Any other yielded value,
			// including a Coroutine returned by StartCoroutine, resumes on the next frame. Unity
			// instead holds a routine that yields another coroutine until that one finishes.
			object y = c.routine.Current;
			c.atEndOfFrame = y is WaitForEndOfFrame;
			c.resumeTime = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
			c.resumeFrame = Time.frameCount + (c.atEndOfFrame && !s_inEndOfFrame ? 0 : 1);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == null)
					coroutines.Remove(c);
				else if (c.atEndOfFrame == endOfFrame && Time.frameCount >= c.resumeFrame && Time.time + 1e-4f >= c.resumeTime && coroutines.Contains(c))
					Step(c);
		}

		static void Wake(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.destroyed && go.activeInHierarchy) {
					if (!b.awoken) {
						b.awoken = true;
						Send(b, "Awake", null);
					}
					if (b.enabled && !b.destroyed)
						Send(b, "OnEnable", null);
				}
			// An AudioSource with a clip plays when it wakes, as playOnAwake does.
			foreach (AudioSource source in go.components.OfType<AudioSource>())
				if (source.clip != null && source.enabled && go.activeInHierarchy)
					source.Play();
		}

		internal static void Added(Component c)
		{
			if (s_suspended == 0 && !c.gameObject.isAsset && c is MonoBehaviour && c.gameObject.activeInHierarchy) {
				MonoBehaviour b = (MonoBehaviour)c;
				b.awoken = true;
				Send(b, "Awake", null);
				if (b.enabled)
					Send(b, "OnEnable", null);
			}
		}

		/// <summary>Wakes and enables, or disables and stops the coroutines of, a subtree that changed.</summary>
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (s_suspended > 0 || go.isAsset)
				return;
			if (nowActive)
				Wake(go);
			else
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
					if (b.awoken && b.enabled)
						Send(b, "OnDisable", null);
					b.StopAllCoroutines();
				}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, nowActive);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj != null && !toDestroy.Contains(obj))
				toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				foreach (Transform child in go.transform)
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray().Reverse())
					Gone(c, go.activeInHierarchy);
				objects.Remove(go);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
			} else if (comp != null && !(comp is Transform)) {
				Gone(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
			}
			if (!(obj is Transform))
				obj.destroyed = true;
		}

		static void Gone(Component c, bool active)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken) {
				if (active && b.enabled)
					Send(b, "OnDisable", null);
				Send(b, "OnDestroy", null);
			}
			if (b != null)
				b.StopAllCoroutines();
			c.destroyed = true;
		}

		/// <summary>
		/// Instantiate's copy: the hierarchy, each component's fields, and references to objects of the
		/// original pointing at their copies; the copy is a scene object, woken once it is whole.
		/// </summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool assets = makingAssets;
			makingAssets = false;
			s_suspended++;
			GameObject copy;
			try {
				copy = CopyTree(original, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
				copy.name = original.name + "(Clone)";
				copy.transform.Attach(parent);
			} finally {
				s_suspended--;
				makingAssets = assets;
			}
			if (copy.activeInHierarchy)
				ActiveChanged(copy, true);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { layer = original.layer, tag = original.tag };
			copy.SetActive(original.activeSelf);
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Skip(1))
				map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in original.transform)
				CopyTree(child.gameObject, map).transform.Attach(copy.transform);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every instance field declared below the base classes is copied, private and
			// unserialized ones too, and arrays and lists get new copies with their references
			// remapped. Unity's Instantiate copies only serialized fields, so a private field
			// without SerializeField takes the original's value here but starts from its
			// initializer in Unity.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour)
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object found;
			if (value is Object && map.TryGetValue((Object)value, out found))
				return found;
			if (value is Array) {
				Array copy = (Array)((Array)value).Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
