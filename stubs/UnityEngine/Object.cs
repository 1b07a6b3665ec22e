// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object other) { return other is Object && this == (Object)other; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, whereas Unity adds the type name in brackets after it.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.DestroyLater(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// The root of the object's hierarchy is marked as kept, even for a child, while Unity
			// only keeps root objects and just logs a warning for others.
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfValue = true, kept, isAsset, deferred;
		[NonSerialized] Transform transformValue;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transformValue = rect ? new RectTransform() : new Transform();
			transformValue.gameObjectValue = this;
			this.components.Add(transformValue);
			Engine.Register(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get { return activeSelfValue && (transformValue.parent == null || transformValue.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Live: in the scene (not a prefab asset), not destroyed and not waiting for its scene to finish loading.</summary>
		internal bool IsLive
		{
			get { GameObject root = transformValue.root.gameObject; return !destroyed && !root.isAsset && !root.deferred; }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectValue = this;
			components.Add(c);
			if (IsLive && activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return c as T;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) found.Add(c as T);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) where T : class
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) where T : class
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed) found.Add(c as T);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (!IsLive) return;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined just finds nothing and gives null in this stub, unlike
			// Unity, which throws.
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			// An undefined tag gives an empty array here, while Unity throws.
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectValue;

		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue.transform; } }
		public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		public T GetComponent<T>() where T : class { return gameObjectValue.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObjectValue.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObjectValue.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) where T : class { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObjectValue.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() where T : class { return gameObjectValue.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		[NonSerialized] internal bool awoken, started, onEnableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (gameObjectValue == null || !gameObjectValue.IsLive || !gameObjectValue.activeInHierarchy || !awoken) return;
				if (value) Engine.Enable(this);
				else Engine.Disable(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && gameObjectValue.activeInHierarchy; } }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
	}

	public class YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentValue;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[NonSerialized] public Vector3 localPosition;
		[NonSerialized] public Quaternion localRotation = Quaternion.identity;
		[NonSerialized] public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentValue; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			Quaternion worldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy, wasLive = gameObject.IsLive;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) {
				position = world;
				rotation = worldRotation;
			}
			if (wasLive && gameObject.IsLive) {
				bool now = gameObject.activeInHierarchy;
				if (!wasActive && now) Engine.Activate(gameObject);
				else if (wasActive && !now) Engine.Deactivate(gameObject);
			}
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
	}

	public class RectTransform : Transform
	{
		[NonSerialized] public Vector2 sizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
