using UnityEngine;

namespace Sydelio.Common
{
	/// <summary>
	/// A component service that lives across scene loads. The first one to wake is the Instance and
	/// is kept with DontDestroyOnLoad; a copy that wakes later (the same scene loaded again) destroys
	/// itself, so there is one per T. Nothing creates it: until a scene holds one, Instance is null.
	/// </summary>
	public class MonoService<T> : MonoBehaviour where T : Component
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
			if (_instance != null && _instance != this)
			{
				// Switched off first, so the copy and its children get no Start or Update before
				// the end of the frame takes them.
				gameObject.SetActive(false);
				Destroy(gameObject);
				return;
			}
			_instance = this as T;
			DontDestroyOnLoad(gameObject);
			OnAwake();
		}

		public virtual void OnAwake()
		{
		}
	}
}

/// <summary>
/// The same service under the unqualified name that files without `using Sydelio.Common` use. It
/// adds nothing, so MonoService&lt;T&gt;.Instance here and in Sydelio.Common are the same object.
/// </summary>
public class MonoService<T> : Sydelio.Common.MonoService<T> where T : Component
{
}
