// Stand-in for the Unity engine (UnityEngine): camera, sprites, 2D colliders, audio, animator, resources and the
// device's Android side. World units are what the camera makes of screen pixels; sprites are sized in pixels.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Always the orthographic mapping about the screen centre, even with orthographic false, and
	/// the camera's rotation is ignored, unlike Unity; at 1080×1920 and size 5, pixel (1080, 1920)
	/// lands 2.8125 right of and 5 above the camera.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
	}

	public class Sprite : Object
	{
		[NonSerialized] Vector2 size;

		/// <summary>A blank sprite of that size in pixels.</summary>
		public static Sprite Create(string name, float width, float height)
		{
			return new Sprite { name = name, size = new Vector2(width, height) };
		}

		/// <summary>
		/// In pixels and centred on the origin, unlike Unity, which divides by pixels per unit and
		/// places the sprite by its pivot.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0)); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get {
				Vector3 s = transform.lossyScale, size = sprite == null ? Vector3.zero : sprite.bounds.size;
				// Never turned with the object, unlike Unity's renderer bounds.
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;

		protected Vector3 Center
		{
			get { Vector3 s = transform.lossyScale; return transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0); }
		}

		public abstract Bounds bounds { get; }

		/// <summary>
		/// Tests the axis-aligned bounds, so a turned box also takes points beside its corners,
		/// unlike Unity.
		/// </summary>
		public virtual bool OverlapPoint(Vector2 point) { return bounds.Contains(point); }

		public bool IsTouching(Collider2D other)
		{
			CircleCollider2D a = this as CircleCollider2D, b = other as CircleCollider2D;
			if (a != null && b != null) return Vector3.Distance(a.Center, b.Center) <= a.WorldRadius + b.WorldRadius;
			return bounds.Intersects(other.bounds);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>The box's axis-aligned bounds, turned with the object about z.</summary>
		public override Bounds bounds
		{
			get {
				Vector3 s = transform.lossyScale;
				float ex = Math.Abs(size.x * s.x) / 2, ey = Math.Abs(size.y * s.y) / 2;
				double angle = transform.rotation.eulerAngles.z * Math.PI / 180.0;
				float c = (float)Math.Abs(Math.Cos(angle)), n = (float)Math.Abs(Math.Sin(angle));
				return new Bounds(Center, new Vector3(2 * (c * ex + n * ey), 2 * (n * ex + c * ey), 0));
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}

		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(Center, new Vector3(2 * r, 2 * r, 0)); } }

		public override bool OverlapPoint(Vector2 point) { return Vector3.Distance(Center, point) <= WorldRadius; }
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Active()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Collider2D c in go.GetComponents<Collider2D>())
						if (c.enabled) list.Add(c);
			return list;
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			// The first in creation order, not, as in Unity, the one of lowest z.
			foreach (Collider2D c in Active())
				if (c.OverlapPoint(point)) return c;
			return null;
		}

		/// <summary>Sends OnTriggerEnter2D when two colliders of different bodies start to overlap, to the scripts on
		/// each collider's object and on its parents (as to a Rigidbody2D on the root).</summary>
		internal static void Step()
		{
			List<Collider2D> all = Active();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					// A collider switched off by an earlier trigger of this step gets no more.
					if (!IsOn(a) || !IsOn(b)) continue;
					// Any pair under different roots counts, needing no isTrigger or Rigidbody2D,
					// unlike Unity, and no Stay or Exit message is ever sent.
					if (a.transform.root == b.transform.root || !a.IsTouching(b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Tell(a, b);
					if (IsOn(a) && IsOn(b)) Tell(b, a);
				}
			touching = now;
		}

		static bool IsOn(Collider2D c) { return !c.destroyed && c.isActiveAndEnabled; }

		static void Tell(Collider2D self, Collider2D other)
		{
			for (Transform t = self.transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.GetComponents<MonoBehaviour>())
					Engine.Send(c, "OnTriggerEnter2D", other);
		}
	}

	public class AudioClip : Object { }

	/// <summary>Playback state only: nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		/// <summary>
		/// Stays true until Stop, even after an unlooped clip would have ended in Unity.
		/// </summary>
		[NonSerialized] public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	/// <summary>Parameters, and the animation events that the host attaches to a trigger.</summary>
	public class Animator : Behaviour
	{
		[Serializable]
		public class AnimationEvent
		{
			public string trigger, function;
			public object argument;
			public float delay, degreesPerSecond;
		}

		class Pending
		{
			public float due;
			public AnimationEvent animationEvent;
			public Action action;
		}

		static Dictionary<int, string> names = new Dictionary<int, string>();

		public List<AnimationEvent> events = new List<AnimationEvent>();
		[NonSerialized] List<KeyValuePair<AnimationEvent, Action>> callbacks = new List<KeyValuePair<AnimationEvent, Action>>();
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] Dictionary<string, int> triggerCounts = new Dictionary<string, int>();
		[NonSerialized] List<Pending> pending = new List<Pending>();
		[NonSerialized] float spin;

		public static int StringToHash(string name)
		{
			unchecked {
				int hash = (int)2166136261;
				foreach (char ch in name) hash = (hash ^ ch) * 16777619;
				names[hash] = name;
				return hash;
			}
		}

		static string NameOf(int id)
		{
			string name;
			return names.TryGetValue(id, out name) ? name : id.ToString();
		}

		/// <summary>An animation event: delay seconds after the trigger, function runs on the first component of this object
		/// or of its parents that has it.</summary>
		public void AddEvent(string trigger, string function, object argument = null, float delay = 0f)
		{
			events.Add(new AnimationEvent { trigger = trigger, function = function, argument = argument, delay = delay });
		}

		/// <summary>An animation that turns the object about z from that trigger until the Animator is disabled.</summary>
		public void AddRotation(string trigger, float degreesPerSecond)
		{
			events.Add(new AnimationEvent { trigger = trigger, degreesPerSecond = degreesPerSecond });
		}

		public void OnTrigger(string trigger, Action action, float delay = 0f)
		{
			callbacks.Add(new KeyValuePair<AnimationEvent, Action>(new AnimationEvent { trigger = trigger, delay = delay }, action));
		}

		public void SetTrigger(int id) { SetTrigger(NameOf(id)); }

		public void SetTrigger(string name)
		{
			int count;
			triggerCounts.TryGetValue(name, out count);
			triggerCounts[name] = count + 1;
			foreach (AnimationEvent e in events)
				if (e.trigger == name && e.degreesPerSecond != 0) spin = e.degreesPerSecond;
				else if (e.trigger == name) pending.Add(new Pending { due = Time.time + e.delay, animationEvent = e });
			foreach (KeyValuePair<AnimationEvent, Action> c in callbacks)
				if (c.Key.trigger == name) pending.Add(new Pending { due = Time.time + c.Key.delay, action = c.Value });
		}

		public int GetTriggerCount(string name)
		{
			int count;
			return triggerCounts.TryGetValue(name, out count) ? count : 0;
		}

		public void SetBool(int id, bool value) { parameters[NameOf(id)] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }

		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }

		void OnDisable()
		{
			spin = 0;
			pending.Clear();
		}

		internal void Tick()
		{
			if (spin != 0) transform.Rotate(new Vector3(0, 0, spin * Time.deltaTime));
			foreach (Pending p in pending.ToArray()) {
				if (p.due > Time.time + 1e-4f) continue;
				pending.Remove(p);
				if (p.action != null) {
					try {
						p.action();
					} catch (Exception e) {
						Debug.LogError(e.GetType().Name + ": " + e.Message + " in an animation event\n" + e.StackTrace);
					}
					continue;
				}
				object[] args = p.animationEvent.argument == null ? new object[0] : new[] { p.animationEvent.argument };
				bool sent = false;
				// Only the first component found gets the event, parents searched too, unlike
				// Unity, which calls every script on the Animator's own object.
				for (Transform t = transform; t != null && !sent; t = t.parent)
					foreach (MonoBehaviour c in t.gameObject.GetComponents<MonoBehaviour>())
						if (Engine.Send(c, p.animationEvent.function, args)) { sent = true; break; }
			}
		}
	}

	/// <summary>The blank placeholder sprite sheets: Resources/&lt;path&gt;/*.png beside the running program, one sprite a file.</summary>
	public static class Resources
	{
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			List<T> found = new List<T>();
			if (Directory.Exists(folder)) {
				string[] files = Directory.GetFiles(folder, "*.png");
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files) {
					byte[] header = new byte[24];
					using (FileStream s = File.OpenRead(file)) s.ReadExactly(header, 0, 24);
					int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
					int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
					Sprite sprite = Sprite.Create(Path.GetFileNameWithoutExtension(file), width, height);
					if (sprite is T) found.Add(sprite as T);
				}
			}
			return found.ToArray();
		}
	}

	/// <summary>The device's Android side: an intent records what is set on it, and startActivity records the intent.</summary>
	public class AndroidJavaObject
	{
		public static List<AndroidJavaObject> StartedActivities = new List<AndroidJavaObject>();

		public readonly string ClassName;
		public string Action, Type;
		public Dictionary<string, object> Extras = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "startActivity") {
				AndroidJavaObject intent = (AndroidJavaObject)args[0];
				StartedActivities.Add(intent);
				Debug.Log("Android startActivity: " + intent.Action + " " + intent.Type + " " + string.Join(", ", intent.Extras));
			}
		}

		/// <summary>
		/// Other names are ignored, and this object or the default comes back, unlike Unity, which
		/// calls the Java method and returns its result.
		/// </summary>
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (methodName == "setAction") Action = (string)args[0];
			else if (methodName == "setType") Type = (string)args[0];
			else if (methodName == "putExtra") Extras[(string)args[0]] = args[1];
			return this is ReturnType ? (ReturnType)(object)this : default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object value = null;
			if (ClassName == "android.content.Intent" && fieldName == "ACTION_SEND") value = "android.intent.action.SEND";
			if (ClassName == "android.content.Intent" && fieldName == "EXTRA_TEXT") value = "android.intent.extra.TEXT";
			if (ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") value = new AndroidJavaObject("android.app.Activity");
			return value is FieldType ? (FieldType)value : default(FieldType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
