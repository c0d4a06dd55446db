using UnityEngine;

namespace Sydelio.Common
{
	/// <summary>
	/// A component service that belongs to the current scene and goes with it. The first read of
	/// Instance in a scene that holds none creates one on a new GameObject named after T.
	/// </summary>
	public class MonoServiceDestroyOnLoad<T> : MonoBehaviour where T : Component
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					// AddComponent wakes the new component at once, and its Awake stores it.
					if (_instance == null)
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return _instance;
			}
		}

		protected virtual void Awake()
		{
			_instance = this as T;
			OnAwake();
		}

		public virtual void OnAwake()
		{
		}
	}
}
