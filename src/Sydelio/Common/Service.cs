using System;

namespace Sydelio.Common
{
	/// <summary>
	/// A plain singleton, created on the first read of Instance. Subclasses keep their constructor
	/// private, so it is created by reflection; OnAwake then runs once, as Awake would on a component.
	/// </summary>
	public class Service<T> where T : Service<T>
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					// Stored before OnAwake, so an OnAwake that reads Instance gets this object.
					_instance = (T)Activator.CreateInstance(typeof(T), true);
					_instance.OnAwake();
				}
				return _instance;
			}
		}

		public virtual void OnAwake()
		{
		}
	}
}
