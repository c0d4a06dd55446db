using UnityEngine;

namespace Sydelio.Common
{
	/// <summary>
	/// A component singleton held by a scene. It is the Instance from its Awake until it is destroyed
	/// with its scene; a scene without one gives null.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Component
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				// A scene object that has not woken yet is found as well.
				if (_instance == null)
					_instance = FindObjectOfType<T>();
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

		protected virtual void OnDestroy()
		{
			if (_instance == this)
				_instance = null;
		}
	}
}
