// Stand-in for UnityEngine.Events (UnityEventBase, UnityEvent, UnityEvent<T0>, UnityAction, UnityAction<T0>):
// runtime listeners added, removed and invoked as Unity does (a call sees the listeners present when it starts).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Runtime listeners are not serialized data: a copy of the event starts without them.
		[NonSerialized] private List<Delegate> _listeners;

		private List<Delegate> Listeners
		{
			get
			{
				if (_listeners == null)
					_listeners = new List<Delegate>();
				return _listeners;
			}
		}

		protected void AddCall(Delegate call)
		{
			if (call == null)
				throw new ArgumentNullException("call");
			Listeners.Add(call);
		}

		// Unity removes every registration of the same method on the same target.
		protected void RemoveCall(Delegate call)
		{
			if (call == null)
				return;
			Listeners.RemoveAll(d => d.Equals(call));
		}

		protected Delegate[] GetCalls()
		{
			return Listeners.ToArray();
		}

		public void RemoveAllListeners()
		{
			Listeners.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			foreach (Delegate call in GetCalls())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveCall(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in GetCalls())
				((UnityAction<T0>)call)(arg0);
		}
	}
}
