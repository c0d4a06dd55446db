// Stand-in for Unity's coroutines: Coroutine handles and the yield instructions (WaitForSeconds on scaled
// time, frozen at timeScale 0; WaitForSecondsRealtime; WaitUntil; WaitForEndOfFrame; a nested IEnumerator
// runs as a sub-coroutine), run on the frame clock and owned by the behaviour that started them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal int m_YieldFrame;
		internal int m_Wait;
		internal double m_Remaining;
		internal object m_WaitOn;

		internal Coroutine()
		{
		}
	}

	// Immutable: only the duration; each wait counts its own time, so one instance may be reused.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	// Counts unscaled frame time, so it runs on while Time.timeScale is 0.
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float m_WaitTime;
		private double m_WaitUntilTime = -1;

		public WaitForSecondsRealtime(float time)
		{
			m_WaitTime = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntilTime < 0)
					m_WaitUntilTime = Time.unscaledTimeDouble + m_WaitTime;
				bool wait = Time.unscaledTimeDouble + 1e-6 < m_WaitUntilTime;
				if (!wait)
					m_WaitUntilTime = -1;
				return wait;
			}
		}

		public override void Reset()
		{
			m_WaitUntilTime = -1;
		}
	}

	internal static class Coroutines
	{
		private const int WaitFrame = 0;
		private const int WaitScaled = 1;
		private const int WaitEndOfFrame = 2;
		private const int WaitCoroutine = 3;
		private const int WaitCustom = 4;

		private static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine)
		{
			foreach (Coroutine c in s_Running)
				if (c.m_Owner == (object)owner && (c == (object)co || (routine != null && c.m_Routine == routine)))
					c.m_Done = true;
			s_Running.RemoveAll(c => c.m_Done);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			bool any = false;
			foreach (Coroutine c in s_Running)
				if (c.m_Owner == (object)owner)
				{
					c.m_Done = true;
					any = true;
				}
			if (any)
				s_Running.RemoveAll(c => c.m_Done);
		}

		internal static void Clear()
		{
			foreach (Coroutine c in s_Running)
				c.m_Done = true;
			s_Running.Clear();
		}

		// Once per frame, after LateUpdate: resumes what waited a frame, a time, a condition or another
		// coroutine. What yielded during this frame waits for the next one.
		internal static void Tick()
		{
			// In Unity, yield null and WaitForSeconds resume after Update and before LateUpdate.
			// In this stub they resume only after LateUpdate, so a LateUpdate in the same frame
			// sees the coroutine's state from before it resumed.
			int frame = Time.frameCount;
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done || co.m_YieldFrame == frame)
					continue;
				switch (co.m_Wait)
				{
					case WaitFrame:
						Advance(co);
						break;
					case WaitScaled:
						co.m_Remaining -= Time.deltaTime;
						if (co.m_Remaining <= 1e-5)
							Advance(co);
						break;
					case WaitCoroutine:
						if (((Coroutine)co.m_WaitOn).m_Done)
							Advance(co);
						break;
					case WaitCustom:
						bool keep;
						try
						{
							keep = ((CustomYieldInstruction)co.m_WaitOn).keepWaiting;
						}
						catch (Exception e)
						{
							EngineLoop.Report(e);
							Finish(co);
							break;
						}
						if (!keep)
							Advance(co);
						break;
				}
			}
			s_Running.RemoveAll(c => c.m_Done);
		}

		internal static void EndOfFrame()
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (!co.m_Done && co.m_Wait == WaitEndOfFrame)
				{
					co.m_Wait = WaitFrame;
					Advance(co);
				}
			s_Running.RemoveAll(c => c.m_Done);
		}

		private static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
		}

		private static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineLoop.Report(e);
					Finish(co);
					return;
				}
				if (co.m_Done)
					return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				co.m_YieldFrame = Time.frameCount;
				co.m_WaitOn = null;
				if (y == null)
				{
					co.m_Wait = WaitFrame;
					return;
				}
				WaitForSeconds wfs = y as WaitForSeconds;
				if (wfs != null)
				{
					co.m_Wait = WaitScaled;
					co.m_Remaining = wfs.m_Seconds;
					return;
				}
				if (y is WaitForEndOfFrame)
				{
					co.m_Wait = WaitEndOfFrame;
					return;
				}
				Coroutine other = y as Coroutine;
				if (other != null)
				{
					if (other.m_Done)
						continue;
					co.m_Wait = WaitCoroutine;
					co.m_WaitOn = other;
					return;
				}
				CustomYieldInstruction custom = y as CustomYieldInstruction;
				if (custom != null)
				{
					if (!custom.keepWaiting)
						continue;
					co.m_Wait = WaitCustom;
					co.m_WaitOn = custom;
					return;
				}
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				// Any other yielded object waits a single frame here. In Unity an AsyncOperation,
				// for one, keeps the coroutine waiting until the operation completes.
				co.m_Wait = WaitFrame;
				return;
			}
		}
	}
}
