// Stand-in for the Unity player loop. Not a Unity API: the hooks the host and the tests use to
// load a scene, turn prefabs into templates and step frames. It does what the editor and player
// would: Awake at load and on Instantiate, Start in the first frame, then FixedUpdate and physics,
// mouse messages, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> theObjects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> theDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> theBehaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> theStarts = new List<MonoBehaviour>();
		static readonly List<Coroutine> theCoroutines = new List<Coroutine>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> theMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static bool isLoaded, isCloning;
		internal static int theFrame;
		internal static double theTime;
		static GameObject theMouseTarget;

		// Set by Application.Quit; the host stops reading commands.
		public static bool isQuit { get; internal set; }
		// Errors the scripts threw; each is printed to standard error, as Unity's console would.
		public static int errorCount { get; private set; }

		// Clears the world: every object is destroyed, time and input start again, Random is seeded.
		public static void Reset(int seed)
		{
			foreach (GameObject o in theObjects) { o.isDestroyed = true; foreach (Component c in o.theComponents) c.isDestroyed = true; }
			theObjects.Clear(); theDestroys.Clear(); theBehaviours.Clear(); theStarts.Clear(); theCoroutines.Clear();
			isLoaded = isQuit = false;
			theFrame = 0; theTime = 0; errorCount = 0;
			theMouseTarget = null;
			Random.theGenerator = new System.Random(seed);
			Input.Clear();
			Screen.SetResolution(800, 600, false);
			PlayerPrefs.Load();
			Physics.Changed();
		}

		// Turns a built hierarchy into a prefab: a template that is never updated or found.
		public static GameObject Prefab(GameObject root)
		{
			root.isPrefab = true;
			theObjects.Remove(root);
			foreach (Transform child in root.transform.theChildren) Prefab(child.gameObject);
			Physics.Changed();
			return root;
		}

		// The scene load: every component of every scene object gets Awake.
		public static void Load()
		{
			isLoaded = true;
			foreach (GameObject o in theObjects.ToArray()) foreach (Component c in o.theComponents.ToArray()) Awake(c);
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.isAwake) return;
			b.isAwake = true;
			theBehaviours.Add(b);
			theStarts.Add(b);
			Call(b, "Awake", null);
		}

		static bool IsAlive(Component c) { return !c.isDestroyed && c.gameObject.isLive; }

		// One frame of 0.02 s.
		public static void Step()
		{
			// Each step is a fixed 0.02 s and FixedUpdate runs exactly once per step, whereas
			// Unity runs FixedUpdate as many times as its fixed timestep fits the frame's real
			// time, which can be zero or several.
			theFrame++;
			theTime = theFrame * 0.02;
			theStarts.RemoveAll(b => !IsAlive(b));
			foreach (MonoBehaviour b in theStarts.ToArray())
			{
				if (!b.enabled) continue;
				theStarts.Remove(b);
				b.isStarted = true;
				Call(b, "Start", null);
			}
			CallAll("FixedUpdate");
			Physics.Step();
			MouseMessages();
			CallAll("Update");
			for (int i = 0; i < theCoroutines.Count; i++) if (IsReady(theCoroutines[i])) Advance(theCoroutines[i]);
			CallAll("LateUpdate");
			// As in Unity, a mouse release gets an OnGUI pass of its own before the repaint.
			if (Input.theMouseUpFrame == theFrame) GuiPass(true);
			GuiPass(false);
			for (int i = 0; i < theCoroutines.Count; i++)
			{
				Coroutine c = theCoroutines[i];
				if (c.isEndOfFrame && !c.isDone && IsAlive(c.theOwner)) Advance(c);
			}
			theCoroutines.RemoveAll(c => c.isDone || !IsAlive(c.theOwner));
			Destroys();
		}

		/// <summary>
		/// Unity calls OnGUI once per GUI event, including a Layout pass and a Repaint pass every
		/// frame; here OnGUI runs once per frame, plus the extra release pass.
		/// </summary>
		static void GuiPass(bool isRelease)
		{
			GUI.isReleasePass = isRelease;
			GUI.theRecords.Clear();
			foreach (MonoBehaviour b in theBehaviours.ToArray())
			{
				if (!IsAlive(b) || !b.enabled || !b.isStarted) continue;
				GUI.matrix = Matrix4x4.identity;
				GUI.tooltip = string.Empty;
				GUI.theGroups.Clear();
				Call(b, "OnGUI", null);
			}
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour b in theBehaviours.ToArray()) if (IsAlive(b) && b.enabled && b.isStarted) Call(b, name, null);
		}

		static void MouseMessages()
		{
			if (theMouseTarget && Input.theMouseUpFrame == theFrame)
			{
				Send(theMouseTarget, "OnMouseUp", null);
				theMouseTarget = null;
			}
			else if (theMouseTarget && Input.theMouseHeld) Send(theMouseTarget, "OnMouseDrag", null);
			if (Input.theMouseDownFrame == theFrame && Camera.main)
			{
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Camera.main.farClipPlane))
				{
					theMouseTarget = hit.collider.gameObject;
					Send(theMouseTarget, "OnMouseDown", null);
				}
			}
		}

		static void Destroys()
		{
			List<KeyValuePair<Object, float>> due = theDestroys.FindAll(d => d.Value <= theTime + 1e-5);
			if (due.Count == 0) return;
			theDestroys.RemoveAll(d => d.Value <= theTime + 1e-5);
			foreach (KeyValuePair<Object, float> d in due)
			{
				if (d.Key.isDestroyed) continue;
				GameObject o = d.Key as GameObject;
				if (o != null)
				{
					if (o.transform.theParent != null) o.transform.theParent.theChildren.Remove(o.transform);
					Remove(o);
				}
				else
				{
					Component c = (Component)d.Key;
					c.isDestroyed = true;
					c.gameObject.theComponents.Remove(c);
				}
			}
			theBehaviours.RemoveAll(b => b.isDestroyed);
			Physics.Changed();
		}

		static void Remove(GameObject o)
		{
			o.isDestroyed = true;
			theObjects.Remove(o);
			foreach (Component c in o.theComponents) c.isDestroyed = true;
			foreach (Transform child in o.transform.theChildren) Remove(child.gameObject);
		}

		// Messages: the method of that name on each script of the object, whatever its visibility,
		// with or without its one parameter. One that returns IEnumerator starts as a coroutine.
		internal static bool Send(GameObject o, string name, object value)
		{
			bool isReceived = false;
			foreach (Component c in o.theComponents.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.isDestroyed && Call(b, name, value)) isReceived = true;
			}
			return isReceived;
		}

		static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { value is IConvertible && ps[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, ps[0].ParameterType) : value };
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e) { Report(b, name, e.InnerException); }
			return true;
		}

		static MethodInfo Method(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!theMethods.TryGetValue(type, out methods)) theMethods[type] = methods = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (methods.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return methods[name] = found;
		}

		static void Report(MonoBehaviour b, string name, Exception e)
		{
			errorCount++;
			Console.Error.WriteLine("error: " + b.GetType().Name + "." + name + " on " + b.gameObject.name + ": " + e);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { theRoutine = routine, theOwner = owner };
			theCoroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool IsReady(Coroutine c)
		{
			if (c.isDone || c.isEndOfFrame || !IsAlive(c.theOwner)) return false;
			if (c.theAwaited != null) return c.theAwaited.isDone;
			return theFrame >= c.theResumeFrame && theTime >= c.theResumeTime - 1e-5;
		}

		static void Advance(Coroutine c)
		{
			while (true)
			{
				bool isRunning;
				try { isRunning = c.theRoutine.MoveNext(); }
				catch (Exception e) { Report(c.theOwner, "coroutine", e); isRunning = false; }
				if (!isRunning) { c.isDone = true; return; }
				object y = c.theRoutine.Current;
				c.theAwaited = y as Coroutine;
				if (c.theAwaited != null && c.theAwaited.isDone) continue;
				c.isEndOfFrame = y is WaitForEndOfFrame;
				c.theResumeFrame = theFrame + 1;
				c.theResumeTime = y is WaitForSeconds ? theTime + ((WaitForSeconds)y).theSeconds : 0;
				return;
			}
		}

		// Instantiate: copies the hierarchy and each component's fields (references inside the
		// copy point to their copies; GUIStyles and arrays are copied), then Awake on the copies.
		internal static Object Clone(GameObject original, KeyValuePair<Vector3, Quaternion>? pose)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			isCloning = true;
			GameObject copy;
			try
			{
				copy = CopyObject(original, null, map, made);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally { isCloning = false; }
			copy.name = original.name + "(Clone)";
			if (pose.HasValue) { copy.transform.position = pose.Value.Key; copy.transform.rotation = pose.Value.Value; }
			theObjects.AddRange(made);
			Physics.Changed();
			foreach (GameObject o in made) foreach (Component c in o.theComponents.ToArray()) Awake(c);
			return copy;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject o = new GameObject(source.name);
			o.tag = source.tag;
			made.Add(o);
			map[source] = o;
			map[source.transform] = o.transform;
			o.transform.theParent = parent;
			if (parent != null) parent.theChildren.Add(o.transform);
			o.transform.localPosition = source.transform.theLocalPosition;
			o.transform.localRotation = source.transform.theLocalRotation;
			o.transform.localScale = source.transform.theLocalScale;
			foreach (Component c in source.theComponents) if (!(c is Transform)) map[c] = o.AddComponent(c.GetType());
			foreach (Transform child in source.transform.theChildren) CopyObject(child.gameObject, o.transform, map, made);
			return o;
		}

		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// A script's private fields are not serialised, so they keep their defaults.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || (t.Assembly != engine && !f.IsPublic) || f.Name == "isAwake" || f.Name == "isStarted") continue;
					// Unlike Unity, a private field marked SerializeField fails the filter above
					// and keeps its default in the copy, because only public fields of script
					// types are copied here.
					f.SetValue(copy, CopyValue(f.GetValue(source), map));
				}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object mapped;
			if (o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
			if (v is GUIStyle) return new GUIStyle((GUIStyle)v);
			Array a = v as Array;
			// A List or a plain serializable class held in a field ends up shared by reference
			// between the original and the copy, whereas Unity's Instantiate gives the copy its
			// own serialised instance; only arrays and GUIStyles are duplicated here.
			if (a == null) return v;
			Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
			return b;
		}
	}
}
