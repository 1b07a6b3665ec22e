// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, Instantiate and the host's controls.
// A host program (example/, the tests) registers scene builders, loads a scene and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every Step is one frame of exactly this much game time, whatever the wall clock or
		/// targetFrameRate, unlike Unity, which measures the time that passed.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<Object> pendingDestroy = new List<Object>();
		static List<Invocation> invocations = new List<Invocation>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<AsyncOperation> loads = new List<AsyncOperation>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static int deferring;

		/// <summary>Stand-ins clear their own static state here.</summary>
		public static event Action Resetting;

		public static string ActiveScene { get; private set; }

		/// <summary>A fresh engine: every object destroyed, no scenes, time, input and records cleared, saves in saveFolder.</summary>
		public static void Reset(string saveFolder, int screenWidth = 1080, int screenHeight = 1920)
		{
			// Newest first, so that scene objects go while the kept ones they look up still stand.
			foreach (GameObject go in objects.ToArray().Reverse())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			invocations.Clear();
			coroutines.Clear();
			loads.Clear();
			scenes.Clear();
			pendingScene = null;
			ActiveScene = null;
			deferring = 0;
			Screen.width = screenWidth;
			Screen.height = screenHeight;
			Time.Reset();
			Input.Reset();
			Debug.Lines.Clear();
			Application.Reset(saveFolder);
			PlayerPrefs.Load();
			AudioListener.volume = 1f;
			AndroidJavaObject.StartedActivities.Clear();
			Random.InitState(Environment.TickCount);
			if (Resetting != null) Resetting();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>A prefab: an asset that is never awakened, updated or found; Instantiate makes live copies.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			objects.Remove(go);
			return go;
		}

		/// <summary>Sets a field by name, private serialized ones included, as the scene serializer does.</summary>
		public static void Set(object target, string field, object value) { Field(target.GetType(), field).SetValue(target, value); }

		public static object Get(object target, string field) { return Field(target.GetType(), field).GetValue(target); }

		static FieldInfo Field(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			throw new MissingFieldException(type.Name, name);
		}

		public static IEnumerable<GameObject> SceneObjects() { return LiveObjects(); }

		public static GameObject FindActive(string name)
		{
			foreach (GameObject go in LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static void PointerDown(float x, float y) { Input.Queue(0, x, y); }
		public static void PointerMove(float x, float y) { Input.Queue(1, x, y); }
		public static void PointerUp(float x, float y) { Input.Queue(2, x, y); }
		public static void PressKey(KeyCode key) { Input.QueueKey(key); }

		public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Step(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / FrameTime)); }

		/// <summary>One frame: Start, trigger enters, Update, Invokes, coroutines, animation events, LateUpdate, then the end of the frame.</summary>
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour b in Behaviours())
				if (b.awoken && !b.started && b.isActiveAndEnabled) {
					b.started = true;
					Send(b, "Start");
				}
			// Triggers are checked once a frame and no FixedUpdate is ever sent, unlike Unity's
			// fixed-timestep physics.
			Physics2D.Step();
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (GameObject go in LiveObjects().ToArray())
				foreach (Animator a in go.GetComponents<Animator>())
					if (a.isActiveAndEnabled && !a.destroyed) a.Tick();
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "LateUpdate");
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0) {
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (o is GameObject) DestroyNow((GameObject)o);
				else if (o is Component) DestroyComponent((Component)o);
			}
			foreach (AsyncOperation op in loads.ToArray()) {
				if (op.progress < 0.9f) op.progress = 0.9f;
				else if (op.allowSceneActivation) {
					loads.Remove(op);
					LoadNow(op.sceneName);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				LoadNow(name);
			}
		}

		internal static void LoadScene(string name) { pendingScene = name; }

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { sceneName = name };
			loads.Add(op);
			return op;
		}

		static void LoadNow(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
				return;
			}
			foreach (GameObject go in objects.ToArray().Reverse())
				if (go.transform.parent == null && !go.kept && !go.destroyed) DestroyNow(go);
			ActiveScene = name;
			Debug.Log("Scene loaded: " + name);
			Build(build);
		}

		/// <summary>Runs a builder with Awake and OnEnable held back until all its objects exist, as a scene load does.</summary>
		static void Build(Action build)
		{
			int first = objects.Count;
			deferring++;
			try {
				build();
			} finally {
				deferring--;
			}
			List<GameObject> made = objects.Skip(first).ToList();
			foreach (GameObject go in made) {
				go.deferred = false;
				if (go.transform.root.gameObject.isAsset) objects.Remove(go);
			}
			foreach (GameObject go in made)
				if (!go.destroyed && go.IsLive && (go.transform.parent == null || !made.Contains(go.transform.parent.gameObject)) && go.activeInHierarchy)
					Activate(go);
		}

		internal static void Register(GameObject go)
		{
			go.deferred = deferring > 0;
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.IsLive) yield return go;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		// Life cycle -------------------------------------------------------------------------------

		internal static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (!b.awoken) {
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			if (b.onEnableCalled) return;
			b.onEnableCalled = true;
			Send(b, "OnEnable");
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.onEnableCalled) return;
			b.onEnableCalled = false;
			Send(b, "OnDisable");
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				if (!go.activeInHierarchy || go.destroyed) return;
				Awaken(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour) Disable((Behaviour)c);
			foreach (Transform child in go.transform.children.ToArray())
				Deactivate(child.gameObject);
		}

		internal static void DestroyLater(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			if (go.IsLive) Deactivate(go);
			MarkDestroyed(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		static void MarkDestroyed(GameObject go)
		{
			bool live = go.IsLive;
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				if (live && c is Behaviour && ((Behaviour)c).awoken) Send(c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			invocations.RemoveAll(i => i.target.gameObject == go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour) {
				Disable((Behaviour)c);
				if (((Behaviour)c).awoken) Send(c, "OnDestroy");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		/// <summary>Calls a message by name, at any access level; an exception is logged as Unity logs it, and play goes on.</summary>
		internal static bool Send(Component c, string method, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), method, args.Length);
			if (m == null) return false;
			try {
				// A message declared to return IEnumerator, as Start may be, gives back its
				// iterator unrun, so its body never runs, unlike Unity, which runs such a Start as
				// a coroutine.
				m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + c.GetType().Name + "." + method + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		internal static MethodInfo Find(Type type, string method, int arguments)
		{
			string key = type.FullName + ":" + method + ":" + arguments;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == method && m.GetParameters().Length == arguments) { found = m; break; }
			methods[key] = found;
			return found;
		}

		// Invoke and coroutines ---------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invocations.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invocations.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invocations.Exists(i => i.target == target && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invocations.ToArray()) {
				if (!invocations.Contains(i) || i.due > Time.time + 1e-4f) continue;
				if (i.target.destroyed) { invocations.Remove(i); continue; }
				if (i.repeat > 0) i.due += i.repeat;
				else invocations.Remove(i);
				Send(i.target, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!coroutines.Contains(c)) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				// Only an unfinished AsyncOperation holds a coroutine back: any other yielded
				// value, a nested IEnumerator or Coroutine included, resumes it next frame, unlike
				// Unity, which waits for a nested routine to end.
				object current = c.routine.Current;
				if (current is AsyncOperation && !((AsyncOperation)current).isDone) continue;
				Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message);
				more = false;
			}
			if (!more) coroutines.Remove(c);
		}

		// Instantiate -----------------------------------------------------------------------------------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			deferring++;
			GameObject copy;
			try {
				copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			} finally {
				deferring--;
			}
			foreach (object o in map.Values)
				if (o is GameObject) ((GameObject)o).deferred = false;
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.activeSelf) Activate(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.activeSelfValue = source.activeSelfValue;
			Transform from = source.transform, to = copy.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			if (from is RectTransform) ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
			if (parent != null) {
				to.parentValue = parent;
				parent.children.Add(to);
			}
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.gameObjectValue = copy;
				copy.components.Add(d);
				map[c] = d;
			}
			foreach (Transform child in from.children) CopyTree(child.gameObject, to, map);
			return copy;
		}

		/// <summary>Copies what Unity serializes: public and [SerializeField] fields, references inside the copy pointing at the copy.</summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type t = value.GetType();
			// A class of the UnityEngine namespace that is not an Object, Animator.AnimationEvent
			// among them, is shared by original and copy, unlike Unity, whose Instantiate gives
			// the copy its own, as for an AnimationCurve.
			if (t.IsPrimitive || t.IsEnum || value is string || t.Namespace == "UnityEngine") return value;
			// A public or [SerializeField] delegate is copied, each target inside the copy swapped
			// for its counterpart, unlike Unity, which doesn't serialize plain delegates.
			if (value is Delegate) {
				Delegate result = null;
				foreach (Delegate d in ((Delegate)value).GetInvocationList()) {
					Delegate one = d.Target != null && map.TryGetValue(d.Target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
					result = Delegate.Combine(result, one);
				}
				return result;
			}
			if (value is Array) {
				Array a = (Array)value, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && t.IsGenericType) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)value) list.Add(CopyValue(o, map));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false)) {
				object copy = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameTime;
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
			unscaledTime += unscaledDeltaTime;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	/// <summary>The pointer and keys, fed by the host: what it queues before a frame is what that frame sees.</summary>
	public static class Input
	{
		struct Event { public int kind; public float x, y; }

		static List<Event> queue = new List<Event>();
		static List<KeyCode> keyQueue = new List<KeyCode>();
		static List<KeyCode> keysDown = new List<KeyCode>();
		static bool held, down, up;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		/// <summary>
		/// Only button 0 is ever pressed here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void Reset()
		{
			queue.Clear();
			keyQueue.Clear();
			keysDown.Clear();
			held = down = up = false;
			mousePosition = Vector3.zero;
		}

		internal static void Queue(int kind, float x, float y) { queue.Add(new Event { kind = kind, x = x, y = y }); }
		internal static void QueueKey(KeyCode key) { keyQueue.Add(key); }

		internal static void BeginFrame()
		{
			down = up = false;
			foreach (Event e in queue) {
				mousePosition = new Vector3(e.x, e.y, 0);
				if (e.kind == 0) { down = true; held = true; }
				if (e.kind == 2) { up = true; held = false; }
			}
			queue.Clear();
			keysDown.Clear();
			keysDown.AddRange(keyQueue);
			keyQueue.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool isPlaying = true;
		public static string persistentDataPath { get; private set; } = ".";
		public static List<string> OpenedURLs = new List<string>();
		public static bool QuitCalled;

		internal static void Reset(string saveFolder)
		{
			persistentDataPath = System.IO.Path.GetFullPath(saveFolder ?? ".");
			System.IO.Directory.CreateDirectory(persistentDataPath);
			OpenedURLs.Clear();
			QuitCalled = false;
			targetFrameRate = -1;
		}

		public static void OpenURL(string url)
		{
			// Only recorded and logged; nothing opens, unlike Unity.
			OpenedURLs.Add(url);
			Debug.Log("Open URL: " + url);
		}

		public static void Quit()
		{
			// Only sets QuitCalled and logs; play goes on, unlike a Unity player.
			QuitCalled = true;
			Debug.Log("Application quit");
		}
	}

	/// <summary>Log lines, kept so that a run or a test can read them, and raised as they come.</summary>
	public static class Debug
	{
		public static List<string> Lines = new List<string>();
		public static event Action<string> Logged;

		static void Write(string line)
		{
			Lines.Add(line);
			if (Logged != null) Logged(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
	}

	/// <summary>Saved in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			values = System.IO.File.Exists(FilePath)
				? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}

		public static void Save() { System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(values)); }

		/// <summary>
		/// Each set writes the file at once, unlike Unity, which writes on Save or on quit.
		/// </summary>
		static void Put(string key, string value) { values[key] = value; Save(); }

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { Put(key, value.ToString()); }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Put(key, value); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order) { }
	}
}

namespace UnityEngine.Scripting
{
	public sealed class PreserveAttribute : System.Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame: what is not kept is destroyed and the registered scene is built.</summary>
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

		/// <summary>Progress stays at 0.9 until allowSceneActivation is set.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
	}
}
