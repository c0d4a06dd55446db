using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Common
{
	/// <summary>
	/// Sends event structs (GameEvent.*) to the listeners registered for their type. A listener takes
	/// the event, or nothing when it only needs to know that the event happened.
	/// </summary>
	public static class EventDispatcher
	{
		private static readonly Dictionary<Type, List<Delegate>> _listeners = new Dictionary<Type, List<Delegate>>();

		public static void AddListener<T>(Action<T> listener)
		{
			Add(typeof(T), listener);
		}

		public static void AddListener<T>(Action listener)
		{
			Add(typeof(T), listener);
		}

		public static void RemoveListener<T>(Action<T> listener)
		{
			Remove(typeof(T), listener);
		}

		public static void RemoveListener<T>(Action listener)
		{
			Remove(typeof(T), listener);
		}

		/// <summary>
		/// Sends a default (empty) event of type T.
		/// </summary>
		public static void Dispatch<T>(bool isLog = false) where T : struct
		{
			Dispatch(new T(), isLog);
		}

		/// <summary>
		/// Calls every listener of T in the order they were added. The list is copied first, so a
		/// listener may add or remove listeners; the change counts from the next dispatch. With isLog
		/// the event is written to the log.
		/// </summary>
		public static void Dispatch<T>(T evt, bool isLog = false)
		{
			if (isLog)
				Debug.Log("EventDispatcher: " + typeof(T).Name);

			List<Delegate> listeners;
			if (!_listeners.TryGetValue(typeof(T), out listeners) || listeners.Count == 0)
				return;

			foreach (var listener in listeners.ToArray())
			{
				var withEvent = listener as Action<T>;
				if (withEvent != null)
					withEvent(evt);
				else
					((Action)listener)();
			}
		}

		private static void Add(Type type, Delegate listener)
		{
			if (listener == null)
				return;
			List<Delegate> listeners;
			if (!_listeners.TryGetValue(type, out listeners))
			{
				listeners = new List<Delegate>();
				_listeners.Add(type, listeners);
			}
			listeners.Add(listener);
		}

		/// <summary>
		/// Removes the last registration equal to listener (same method on the same object).
		/// </summary>
		private static void Remove(Type type, Delegate listener)
		{
			List<Delegate> listeners;
			if (listener == null || !_listeners.TryGetValue(type, out listeners))
				return;
			int index = listeners.LastIndexOf(listener);
			if (index >= 0)
				listeners.RemoveAt(index);
		}
	}
}
