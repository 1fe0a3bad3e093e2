// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, messages and coroutines, as the game calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string _name;
		internal bool destroyed;
		public string name
		{
			get { return this is Component c ? c.gameObject.name : _name; }
			set { if (this is Component c) c.gameObject.name = value; else _name = value; }
		}
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public static implicit operator bool(Object o) => o != null;
		/// <summary>
		/// Prints the short type name, while Unity prints the namespace-qualified one, as in
		/// UnityEngine.GameObject.
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			return Engine.Clone(original, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			return Engine.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}
		/// <summary>
		/// A component is destroyed at once here and compares equal to null right after this call;
		/// Unity defers destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o == null) return;
			if (o is Component c)
			{
				// Destroying a Transform removes its whole GameObject here; Unity refuses and logs
				// an error.
				if (c is Transform) { Destroy(c.gameObject); return; }
				// The removed component gets no OnDisable or OnDestroy message here, unlike in
				// Unity.
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var go = (GameObject)o;
			go.transform.parent?.children.Remove(go.transform);
			Engine.Kill(go);
		}
		public static void Destroy(Object o, float t)
		{
			float end = Time.time + t;
			Engine.EveryFrame(() => { if (Time.time < end) return true; Destroy(o); return false; });
		}
		public static void DontDestroyOnLoad(Object o) { ((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject.keep = true; }
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active().SelectMany(g => g.components).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, keep, prefab;
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
			else if (was && !activeInHierarchy) Engine.Deactivate(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
		internal IEnumerable<GameObject> Tree(bool includeInactive = true)
		{
			if (!includeInactive && !active) yield break;
			yield return this;
			foreach (var c in transform.children.ToList())
				foreach (var g in c.gameObject.Tree(includeInactive)) yield return g;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			Serializer.Init(c, 0);
			components.Add(c);
			if (activeInHierarchy && !Engine.loading) Engine.Wake(c);
			return c;
		}

		public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions o) => SendMessage(method, null, o);
		public void SendMessage(string method, object value, SendMessageOptions o = SendMessageOptions.RequireReceiver) =>
			Engine.Call(this, method, value == null ? new object[0] : new[] { value }, o == SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
		{
			var args = value == null ? new object[0] : new[] { value };
			bool any = false;
			foreach (var g in Tree(false).ToList()) any |= Engine.Call(g, method, args, false);
			if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}

		/// <summary>
		/// Matches the whole name only; Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// A tag that is not defined just finds nothing here, where Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();
		public bool CompareTag(string t) => tag == t;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string method) => gameObject.SendMessage(method);
		public void SendMessage(string method, SendMessageOptions o) => gameObject.SendMessage(method, o);
		public void SendMessage(string method, object value, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, value, o);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(method, value, o);
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true, awoken, started;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Call(gameObject, value ? "OnEnable" : "OnDisable", new object[0], false, this);
			}
		}
		public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Starts even on an inactive GameObject; Unity logs an error and does not start the
		/// coroutine then.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			c.Advance();
			if (!c.done) Engine.routines.Add(c);
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in Engine.routines.Where(r => r.owner == this)) c.done = true; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		float wake; int frame; Coroutine wait;
		internal bool Ready => wait != null ? wait.done : Time.time >= wake && Time.frameCount >= frame;
		internal void Advance()
		{
			wait = null; wake = 0; frame = 0;
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e) { done = true; Debug.LogException(e); return; }
			var y = routine.Current;
			if (y is WaitForSeconds w) wake = Time.time + w.seconds - 1e-4f;
			else if (y is Coroutine c) wait = c;
			else if (y is IEnumerator e) wait = owner.StartCoroutine(e);
			else frame = Time.frameCount + 1;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return _parent; }
			// World position and rotation are kept, but localScale is left as it is, so world
			// scale can change; Unity's parent setter keeps world scale too.
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 point) { if (point != position) rotation = Quaternion.LookRotation(point - position); }
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		/// <summary>
		/// Searches only direct children by exact name; Unity's Transform.Find also takes a path of
		/// names with slashes.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	// The network library marks its remote calls with this attribute; the stand-in calls them by name.
	[AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }
}
