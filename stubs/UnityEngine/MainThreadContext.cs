// Stand-in for Unity's main-thread synchronization context: what an async method posts (its
// continuations, and an error thrown in an async void method) runs in the frame loop, where an error
// is logged and the game goes on.
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	internal sealed class MainThreadContext : SynchronizationContext
	{
		private readonly Queue<KeyValuePair<SendOrPostCallback, object>> m_Posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();

		// The frame loop's thread runs posted work from now on.
		internal void Install()
		{
			if (Current != this)
				SetSynchronizationContext(this);
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			lock (m_Posted)
				m_Posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			d(state);
		}

		// Runs what was posted before this frame; what it posts in turn waits for the next.
		internal void RunPosted()
		{
			KeyValuePair<SendOrPostCallback, object>[] posted;
			lock (m_Posted)
			{
				posted = m_Posted.ToArray();
				m_Posted.Clear();
			}
			foreach (KeyValuePair<SendOrPostCallback, object> work in posted)
				EngineLoop.Guard(() => work.Key(work.Value));
		}

		internal void Clear()
		{
			lock (m_Posted)
				m_Posted.Clear();
		}
	}
}
