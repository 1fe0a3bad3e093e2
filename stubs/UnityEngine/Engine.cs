// Stand-in for the Unity engine's player loop and editor (UnityEngine): the frame loop, scene loads, prefabs, the serializer that
// Instantiate copies with, message dispatch, and the host side that play and the tests drive (scenes, prefabs, layers, keys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static string[] layers = new string[32];
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		public static List<string> log = new List<string>(), guiBoxes = new List<string>();
		public static string scene, pendingLoad;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static List<Func<bool>> ticks = new List<Func<bool>>();
		internal static bool loading;

		public static void Reset()
		{
			foreach (var g in objects.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			foreach (var p in prefabs.Values) Kill(p);
			objects.Clear(); routines.Clear(); ticks.Clear(); prefabs.Clear(); keys.Clear(); lastKeys.Clear(); log.Clear(); guiBoxes.Clear();
			Physics.ignored.Clear(); Physics.touching.Clear(); Physics.ignoredLayers.Clear();
			layers = new string[32]; layers[0] = "Default";
			Time.time = 0; Time.frameCount = 0; scene = pendingLoad = null;
		}

		// Builds prefabs: objects made here do not wake; Prefab takes each out of the scene.
		public static void BuildPrefabs(Action build) { loading = true; try { build(); } finally { loading = false; } }
		public static void Prefab(string name, GameObject root)
		{
			foreach (var g in root.Tree()) { g.prefab = true; objects.Remove(g); }
			prefabs[name] = root;
		}

		public static void EveryFrame(Func<bool> tick) => ticks.Add(tick);

		internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();
		internal static IEnumerable<T> All<T>() where T : Component => Active().SelectMany(g => g.components.OfType<T>()).ToList();

		// Loading: the builder makes the objects; once it is done, every active object wakes, as Unity does on a scene load.
		public static void Load(string name)
		{
			if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			// Objects are dropped without OnDisable or OnDestroy, which Unity calls when a scene
			// unloads.
			foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Kill(g);
			routines.RemoveAll(c => c.owner == null);
			scene = name;
			var before = objects.ToList();
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (var g in objects.Except(before).Where(g => g.transform.parent == null).ToList())
				if (g.activeInHierarchy) Activate(g);
		}

		internal static void Kill(GameObject go)
		{
			foreach (var g in go.Tree().ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; objects.Remove(g); }
		}

		internal static void Activate(GameObject go)
		{
			if (loading || go.prefab) return;
			foreach (var g in go.Tree(false).ToList())
				foreach (var b in g.components.OfType<Behaviour>().ToList()) Wake(b);
		}
		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b.gameObject, "Awake", new object[0], false, b); }
			if (b._enabled && !c.destroyed) Call(b.gameObject, "OnEnable", new object[0], false, b);
		}
		internal static void Deactivate(GameObject go)
		{
			foreach (var g in go.Tree().ToList())
				foreach (var b in g.components.OfType<Behaviour>().Where(b => b.awoken && b._enabled).ToList())
					Call(g, "OnDisable", new object[0], false, b);
			routines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
		}

		// One frame: Start and Update, coroutines, frame callbacks, animators, physics, OnGUI, then a pending scene load.
		public static void Step()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (var b in All<MonoBehaviour>())
			{
				if (b.destroyed || !b._enabled || !b.gameObject.activeInHierarchy) continue;
				Begin(b);
				Invoke(b, "Update", new object[0]);
			}
			foreach (var c in routines.ToList())
			{
				if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) { routines.Remove(c); continue; }
				if (c.Ready) { c.Advance(); if (c.done) routines.Remove(c); }
			}
			foreach (var t in ticks.ToList()) if (!t()) ticks.Remove(t);
			foreach (var a in All<Animator>()) if (a._enabled && !a.destroyed) { a.Tick(Time.deltaTime); Call(a.gameObject, "OnAnimatorMove", new object[0], false); }
			// FixedUpdate runs exactly once per frame here, after Update and the animators; Unity
			// runs it zero or more times per frame, before Update.
			foreach (var b in All<MonoBehaviour>()) if (b._enabled && !b.destroyed)
			{
				// Start comes before a behaviour's first FixedUpdate and physics step, as in Unity (objects made since this frame's Update)
				Begin(b);
				Invoke(b, "FixedUpdate", new object[0]);
			}
			Physics.Simulate(Time.deltaTime);
			guiBoxes.Clear();
			// OnGUI runs once per frame here; Unity calls it one or more times per frame, once per
			// GUI event.
			foreach (var b in All<MonoBehaviour>()) if (b._enabled && !b.destroyed) Invoke(b, "OnGUI", new object[0]);
			lastKeys = new HashSet<KeyCode>(keys);
			if (pendingLoad != null) { var s = pendingLoad; pendingLoad = null; Load(s); }
		}

		// Start, once, before the behaviour's first Update or FixedUpdate; an IEnumerator Start runs as a coroutine.
		static void Begin(MonoBehaviour b)
		{
			if (b.started) return;
			b.started = true;
			Call(b.gameObject, "Start", new object[0], false, b);
		}

		// SendMessage: the named method (private too) on every component of the object that has it.
		public static bool Call(GameObject go, string method, object[] args, bool requireReceiver) => Call(go, method, args, requireReceiver, null);
		internal static bool Call(GameObject go, string method, object[] args, bool requireReceiver, Component only)
		{
			bool found = false;
			foreach (var c in go.components.ToList())
			{
				if (only != null && c != only || c.destroyed) continue;
				if (Find(c.GetType(), method, args.Length) == null) continue;
				found = true;
				var r = Invoke(c, method, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			if (!found && requireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
			return found;
		}
		public static void SendToAll(string method, object arg)
		{
			foreach (var g in Active()) if (!g.destroyed) g.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		}

		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static MethodInfo Find(Type t, string name, int argc)
		{
			if (methods.TryGetValue((t, name, argc), out var m)) return m;
			for (var k = t; k != null && m == null; k = k.BaseType)
			{
				var all = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).ToList();
				m = all.FirstOrDefault(x => x.GetParameters().Length == argc) ?? all.FirstOrDefault(x => x.GetParameters().Length <= 1);
			}
			return methods[(t, name, argc)] = m;
		}
		static object Invoke(Component c, string name, object[] args)
		{
			var m = Find(c.GetType(), name, args.Length);
			if (m == null) return null;
			var ps = m.GetParameters();
			var a = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				a[i] = i < args.Length && args[i] != null ? (ps[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], ps[i].ParameterType))
					: ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
			try { return m.Invoke(c, a); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static Object Clone(Object original, Action<Transform> place)
		{
			var src = (original as Component)?.gameObject ?? (GameObject)original;
			var map = new Dictionary<object, object>();
			bool was = loading;
			loading = true;
			GameObject go;
			try { go = Serializer.CloneTree(src, map); }
			finally { loading = was; }
			go.name = src.name + "(Clone)";
			place?.Invoke(go.transform);
			foreach (var p in map.Where(p => p.Key is Component && !(p.Key is Transform))) Serializer.Copy(p.Key, p.Value, map);
			if (go.activeInHierarchy) Activate(go);
			return (Object)map[original];
		}
	}

	static class Serializer
	{
		static bool Saved(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
		static bool IsData(Type t) => t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (var k = t; k != null && k != typeof(object); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Saved(f)) yield return f;
		}

		// Null serializable class fields, arrays, lists and strings are made empty, as Unity's serializer does.
		internal static void Init(object o, int depth)
		{
			// Filling stops past depth 6 here, while Unity's serializer allows 10 levels of
			// nesting.
			if (depth > 6) return;
			foreach (var f in Fields(o.GetType()))
			{
				if (f.GetValue(o) != null) continue;
				var t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || IsData(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
				{
					var v = Activator.CreateInstance(t);
					if (IsData(t)) Init(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = go; map[src.transform] = go.transform;
			var t = go.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			foreach (var c in src.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (var child in src.transform.children)
			{
				var ct = CloneTree(child.gameObject, map).transform;
				ct._parent = t; t.children.Add(ct);
			}
			return go;
		}

		internal static void Copy(object from, object to, Dictionary<object, object> map)
		{
			foreach (var f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), map));
		}
		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && t.IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in l) n.Add(Value(e, map));
				return n;
			}
			// Other values, such as a public Dictionary, are shared by reference with the original
			// here; Unity does not serialize them, so a clone keeps its own value.
			if (!IsData(t)) return v;
			var copy = Activator.CreateInstance(t, true);
			Copy(v, copy, map);
			return copy;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Frame time is fixed at 1/60 s unless it is changed; Unity measures deltaTime each frame.
		/// </summary>
		public static float time, deltaTime = 1f / 60, fixedDeltaTime = 1f / 60;
		public static int frameCount;
	}

	public static class Debug
	{
		static void Write(string s) { Engine.log.Add(s); Console.WriteLine(s); }
		public static void Log(object m) => Write(m?.ToString() ?? "Null");
		public static void LogWarning(object m) => Write("Warning: " + m);
		public static void LogError(object m) => Write("Error: " + m);
		public static void LogException(Exception e) => Write("Exception: " + e);
		/// <summary>
		/// This does nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
	}

	/// <summary>
	/// Only these keys exist here; Unity's KeyCode also has digits, function keys, mouse buttons
	/// and more, with different numeric values.
	/// </summary>
	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Space, Return, Escape, LeftShift, RightShift, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public static class Input
	{
		public static bool GetKey(KeyCode k) => Engine.keys.Contains(k);
		public static bool GetKeyDown(KeyCode k) => Engine.keys.Contains(k) && !Engine.lastKeys.Contains(k);
		public static bool GetKeyUp(KeyCode k) => !Engine.keys.Contains(k) && Engine.lastKeys.Contains(k);
		public static bool anyKeyDown => Engine.keys.Any(k => !Engine.lastKeys.Contains(k));
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// The platform is fixed at LinuxPlayer unless it is set; Unity reports the platform it
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName => Engine.scene;
		public static void LoadLevel(string name) => Engine.pendingLoad = name;
	}

	public static class GUI
	{
		/// <summary>
		/// This records the text in guiBoxes, which is cleared each frame before OnGUI, instead of
		/// drawing a box as Unity does.
		/// </summary>
		public static void Box(Rect r, string text) => Engine.guiBoxes.Add(text);
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The enabled state is not checked here; Unity's Camera.main returns the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
	}

	public class AudioClip : Object { }

	// Plays nothing: there is no audio device here; it remembers what it was told and logs it.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true, isPlaying;
		public void Play() { isPlaying = true; Debug.Log("AudioSource: play " + (clip == null ? "nothing" : clip.name)); }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	// Draws nothing: there is no renderer here.
	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// These are plain fields here; Unity's material getter gives the renderer its own copy of
		/// the shared material on first use.
		/// </summary>
		public Material sharedMaterial, material;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) => calls.Add(a);
		public void RemoveListener(UnityAction a) => calls.Remove(a);
		/// <summary>
		/// Only listeners added in code run here; Unity's UnityEvent also calls the persistent
		/// listeners set in the Inspector.
		/// </summary>
		public void Invoke() { foreach (var c in calls.ToList()) c(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => calls.Add(a);
		public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
		public void Invoke(T0 arg) { foreach (var c in calls.ToList()) c(arg); }
	}
}
