// Stand-in for Unity's object model: Object (with Unity's null semantics: a destroyed object
// equals null and tests false), GameObject, Component, Behaviour, MonoBehaviour, Transform and
// the coroutine yield types. Destroy and Instantiate work as DESIGN.md says; the frame loop that
// drives the scripts is Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Gives scripts Unity-like objects: a GameObject keeps its components in a list, a Component
	/// forwards its lookups to its object, a Transform chains local position, rotation and scale
	/// through its parents, and the static finders walk Engine.theObjects.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		internal bool isDestroyed;
		public virtual string name { get; set; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && isDestroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.theDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		/// <summary>
		/// Only a GameObject can be cloned here, because any other Object, such as a component,
		/// fails the cast and throws; Unity's Instantiate also copies a component together with its
		/// object.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, new KeyValuePair<Vector3, Quaternion>(position, rotation));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject o in Engine.theObjects)
			{
				// When the type matches a GameObject, as Object itself does, that object's
				// components are not searched; Unity returns them too.
				if (type.IsInstanceOfType(o)) found.Add(o);
				else foreach (Component c in o.theComponents) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> theComponents = new List<Component>();
		internal bool isPrefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			if (!Engine.isCloning) Engine.theObjects.Add(this);
			Physics.Changed();
		}

		internal bool isLive { get { return !isDestroyed && !isPrefab; } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			theComponents.Add(c);
			c.OnAdded();
			Physics.Changed();
			if (Engine.isLoaded && isLive && !Engine.isCloning) Engine.Awake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in theComponents) if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("error: SendMessage " + methodName + " has no receiver on " + name);
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!BroadcastReceived(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("error: BroadcastMessage " + methodName + " has no receiver on " + name);
		}
		bool BroadcastReceived(string methodName, object value)
		{
			bool isReceived = Engine.Send(this, methodName, value);
			foreach (Transform child in transform.theChildren.ToArray()) if (child.gameObject.BroadcastReceived(methodName, value)) isReceived = true;
			return isReceived;
		}

		public static GameObject Find(string name)
		{
			if (name.StartsWith("/"))
			{
				string[] parts = name.Substring(1).Split('/');
				foreach (GameObject o in Engine.theObjects)
				{
					if (o.transform.parent != null || o.name != parts[0] || !o.isLive) continue;
					Transform t = o.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null) return t.gameObject;
				}
				return null;
			}
			// A name that holds a slash but does not start with one is compared whole here; Unity
			// walks such a name as a path.
			foreach (GameObject o in Engine.theObjects) if (o.name == name && o.isLive) return o;
			return null;
		}

		/// <summary>
		/// A tag that no live object carries gives null here, whereas Unity throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject o in Engine.theObjects) if (o.tag == tag && o.isLive) return o;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.theObjects.FindAll(o => o.tag == tag && o.isLive).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		// Called as the component joins its object, before any Awake.
		internal virtual void OnAdded() { }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		internal bool isAwake, isStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float theSeconds;
		public WaitForSeconds(float seconds) { theSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator theRoutine;
		internal MonoBehaviour theOwner;
		internal bool isDone, isEndOfFrame;
		internal int theResumeFrame;
		internal double theResumeTime;
		internal Coroutine theAwaited;
	}

	public class Transform : Component
	{
		internal Vector3 theLocalPosition;
		internal Quaternion theLocalRotation = Quaternion.identity;
		internal Vector3 theLocalScale = Vector3.one;
		internal Transform theParent;
		internal readonly List<Transform> theChildren = new List<Transform>();
		// Changes whenever this transform or one above it moves, so colliders can keep their bounds.
		internal int theStamp;
		static int theLastStamp;

		void Moved()
		{
			theStamp = ++theLastStamp;
			foreach (Transform child in theChildren) child.Moved();
		}

		public Vector3 localPosition { get { return theLocalPosition; } set { theLocalPosition = value; Moved(); } }
		public Quaternion localRotation { get { return theLocalRotation; } set { theLocalRotation = value.Normalised(); Moved(); } }
		public Vector3 localScale { get { return theLocalScale; } set { theLocalScale = value; Moved(); } }
		internal Vector3 lossyScale { get { return theParent == null ? theLocalScale : Vector3.Scale(theParent.lossyScale, theLocalScale); } }

		public Vector3 position
		{
			get { return theParent == null ? theLocalPosition : theParent.TransformPoint(theLocalPosition); }
			set { localPosition = theParent == null ? value : theParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return theParent == null ? theLocalRotation : theParent.rotation * theLocalRotation; }
			set { localRotation = theParent == null ? value : Quaternion.Inverse(theParent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return theParent; }
			// Keeps world position and rotation but leaves localScale as it was, so under a scaled
			// parent the world size changes; Unity also keeps the world scale.
			set
			{
				Vector3 p = position;
				Quaternion q = rotation;
				if (theParent != null) theParent.theChildren.Remove(this);
				theParent = value;
				if (value != null) value.theChildren.Add(this);
				position = p;
				rotation = q;
			}
		}
		public Transform root { get { return theParent == null ? this : theParent.root; } }
		public int childCount { get { return theChildren.Count; } }

		public Transform Find(string name)
		{
			if (name == "") return this;
			int cut = name.IndexOf('/');
			string first = cut < 0 ? name : name.Substring(0, cut);
			foreach (Transform child in theChildren)
				if (child.gameObject.name == first && !child.isDestroyed) return cut < 0 ? child : child.Find(name.Substring(cut + 1));
			return null;
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }
		public void Rotate(Vector3 eulers) { localRotation = theLocalRotation * Quaternion.Euler(eulers); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = theLocalPosition + theLocalRotation * Vector3.Scale(theLocalScale, p);
			return theParent == null ? v : theParent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(theLocalRotation) * ((theParent == null ? p : theParent.InverseTransformPoint(p)) - theLocalPosition);
			return new Vector3(v.x / theLocalScale.x, v.y / theLocalScale.y, v.z / theLocalScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
	}
}
