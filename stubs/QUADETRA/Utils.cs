// Stand-in for the vendor SDK's utilities (QUADETRA.QUADETRAUtils): the device's connectivity
// (online unless the host says offline) and the SDK's singleton holders.
using UnityEngine;

namespace QUADETRA.QUADETRAUtils
{
	public static class Utils
	{
		public static bool IsOnline { get; set; }

		static Utils()
		{
			IsOnline = true;
			Engine.Resetting += () => IsOnline = true;
		}
	}

	/// <summary>
	/// A plain object made on first use.
	/// </summary>
	public class Singleton<T> where T : class, new()
	{
		private static T instance;

		static Singleton()
		{
			Engine.Resetting += () => instance = null;
		}

		public static T Instance {
			get {
				if (instance == null) {
					instance = new T();
				}
				return instance;
			}
		}
	}

	/// <summary>
	/// A plain object made on first use, shared by the SDK's threads in the real SDK.
	/// </summary>
	public class SyncObject<T> : Singleton<T> where T : class, new()
	{
	}

	/// <summary>
	/// The live component of type T in the scene, else a new kept GameObject carrying one.
	/// </summary>
	public class SingletonGO<T> where T : MonoBehaviour
	{
		private static T instance;

		static SingletonGO()
		{
			Engine.Resetting += () => instance = null;
		}

		public static T Instance {
			get {
				if (instance == null) {
					foreach (GameObject sceneObject in Engine.SceneObjects()) {
						T found = sceneObject.GetComponent<T>();
						if (found != null) {
							instance = found;
							break;
						}
					}
					if (instance == null) {
						GameObject go = new GameObject(typeof(T).Name);
						Object.DontDestroyOnLoad(go);
						instance = go.AddComponent<T>();
					}
				}
				return instance;
			}
		}
	}
}
