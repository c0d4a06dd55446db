// Stand-in for DOTween (DG.Tweening): the Tween, Tweener and Sequence classes, their callbacks and
// enums. Tweens run on the engine stand-in's frame clock (see TweenManager.cs); they move their value
// over their duration with the chosen ease, honour delay, loops, relative and speed-based settings,
// and fire OnUpdate, OnStepComplete and OnComplete. Kill fires no callback. As DOTween's safe mode
// does, an exception in a callback is logged (EngineLoop.Report) and the tween goes on; one in a
// setter is logged and kills the tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate void TweenCallback<in T>(T value);

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum ScrambleMode
	{
		None,
		All,
		Uppercase,
		Lowercase,
		Numerals,
		Custom
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360,
		WorldAxisAdd,
		LocalAxisAdd
	}

	public abstract class Tween
	{
		public object target;
		public TweenCallback onUpdate;
		public TweenCallback onStepComplete;
		public TweenCallback onComplete;

		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease easeType = Ease.OutQuad;
		internal bool isRelative;
		internal bool isSpeedBased;
		internal bool isIndependentUpdate;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool delayComplete;
		internal bool startupDone;
		internal float elapsedDelay;
		internal float position;
		internal int completedLoops;

		// Set when the tween is appended to a sequence: its place on the sequence's timeline.
		internal Sequence sequenceParent;
		internal float sequencedPosition;
		internal float sequencedEndPosition;
		internal float lastSequencedTime = -1f;

		/// <summary>Captures start values; called once, when the tween starts after its delay.</summary>
		internal virtual void Startup()
		{
		}

		/// <summary>Shows the tween at the given place of one loop.</summary>
		internal abstract void Render(float loopPosition, bool forward);

		internal bool IsForward(int loopIndex)
		{
			return loopType != LoopType.Yoyo || loopIndex % 2 == 0;
		}

		internal float FullDuration
		{
			get { return duration * (loops < 0 ? 1 : loops); }
		}

		internal bool TargetDestroyed()
		{
			var obj = target as UnityEngine.Object;
			return !ReferenceEquals(obj, null) && obj == null;
		}

		internal bool DoStartup()
		{
			startupDone = true;
			try
			{
				Startup();
			}
			catch (Exception e)
			{
				// As DOTween's safe mode: a tween whose target or field fails is killed.
				EngineLoop.Report(e);
				Kill();
				return false;
			}
			return true;
		}

		/// <summary>Advances a playing top-level tween by dt seconds.</summary>
		internal void Update(float dt)
		{
			if (!delayComplete)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay)
					return;
				dt = elapsedDelay - delay;
				delayComplete = true;
			}
			if (!startupDone && !DoStartup())
				return;
			position += dt;
			while (duration <= 0 || position >= duration)
			{
				if (!SafeRender(duration, IsForward(completedLoops)))
					return;
				completedLoops++;
				if (loops >= 0 && completedLoops >= loops)
				{
					TweenManager.Invoke(onUpdate);
					TweenManager.Invoke(onStepComplete);
					TweenManager.Invoke(onComplete);
					Kill();
					return;
				}
				if (duration <= 0)
				{
					// An endless loop of nothing: stays at its end.
					position = 0;
					TweenManager.Invoke(onUpdate);
					TweenManager.Invoke(onStepComplete);
					return;
				}
				position -= duration;
				TweenManager.Invoke(onStepComplete);
				if (!active)
					return;
			}
			if (!SafeRender(position, IsForward(completedLoops)))
				return;
			TweenManager.Invoke(onUpdate);
		}

		internal bool SafeRender(float loopPosition, bool forward)
		{
			try
			{
				Render(loopPosition, forward);
			}
			catch (Exception e)
			{
				// As DOTween's safe mode: a tween whose target or field fails is killed.
				EngineLoop.Report(e);
				Kill();
				return false;
			}
			return active;
		}

		/// <summary>Sends the tween to its end and fires OnComplete. Infinite loops are not completed.</summary>
		internal void Complete()
		{
			if (!active || loops < 0)
				return;
			delayComplete = true;
			if (!startupDone && !DoStartup())
				return;
			if (!SafeRender(duration, IsForward(loops - 1)))
				return;
			completedLoops = loops;
			position = duration;
			TweenManager.Invoke(onComplete);
			Kill();
		}

		internal virtual void Kill()
		{
			active = false;
			isPlaying = false;
		}

		/// <summary>Shows a tween nested in a sequence at localTime from its place on the sequence.</summary>
		internal void GotoSequenced(float localTime)
		{
			float full = FullDuration;
			if (localTime < 0)
				localTime = 0;
			if (localTime > full)
				localTime = full;
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			int loopIndex;
			float loopPosition;
			if (localTime >= full)
			{
				loopIndex = Math.Max(0, (loops < 0 ? 1 : loops) - 1);
				loopPosition = duration;
			}
			else
			{
				loopIndex = duration > 0 ? (int)(localTime / duration) : 0;
				loopPosition = localTime - loopIndex * duration;
			}
			Render(loopPosition, IsForward(loopIndex));
			bool reachedEnd = localTime >= full && lastSequencedTime < full;
			lastSequencedTime = localTime;
			TweenManager.Invoke(onUpdate);
			if (reachedEnd)
				TweenManager.Invoke(onComplete);
		}
	}

	/// <summary>A tween of one value. Subclasses capture the start value and set the value.</summary>
	public abstract class Tweener : Tween
	{
		internal override void Render(float loopPosition, bool forward)
		{
			float t = duration > 0 ? loopPosition / duration : 1f;
			if (!forward)
				t = 1f - t;
			Apply(t);
		}

		/// <summary>Sets the value at linear progress t (0..1); the ease is applied here.</summary>
		internal virtual void Apply(float t)
		{
		}

		internal float Eased(float t)
		{
			return EaseFunctions.Evaluate(easeType, t);
		}
	}

	/// <summary>Tweens a value from its start (read at startup or given) to an end value.</summary>
	internal sealed class ValueTweener<T> : Tweener
	{
		private readonly Func<T> _getter;
		private readonly Action<T> _setter;
		private readonly T _endArgument;
		private readonly bool _hasStart;
		private readonly Func<T, T, float, T> _lerp;
		private readonly Func<T, T, T> _add;
		private readonly Func<T, T, float> _distance;
		private T _start;
		private T _end;

		internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
			Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, float> distance)
		{
			this.target = target;
			_getter = getter;
			_setter = setter;
			_endArgument = endValue;
			_lerp = lerp;
			_add = add;
			_distance = distance;
			this.duration = duration;
		}

		internal ValueTweener(object target, T startValue, Action<T> setter, T endValue, float duration,
			Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, float> distance)
			: this(target, null, setter, endValue, duration, lerp, add, distance)
		{
			_hasStart = true;
			_start = startValue;
		}

		internal override void Startup()
		{
			if (!_hasStart)
				_start = _getter();
			_end = isRelative ? _add(_start, _endArgument) : _endArgument;
			if (isSpeedBased)
			{
				// SetSpeedBased: the duration given was units per second.
				float speed = duration;
				duration = speed > 0 ? _distance(_start, _end) / speed : 0;
			}
		}

		internal override void Apply(float t)
		{
			_setter(_lerp(_start, _end, Eased(t)));
		}
	}

	/// <summary>A tween built from a start capture and a function of linear progress (shake, punch, text).</summary>
	internal sealed class CustomTweener : Tweener
	{
		private readonly Action _startup;
		private readonly Action<float> _apply;

		internal CustomTweener(object target, float duration, Action startup, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			_startup = startup;
			_apply = apply;
		}

		internal override void Startup()
		{
			if (_startup != null)
				_startup();
		}

		internal override void Apply(float t)
		{
			if (_apply != null)
				_apply(t);
		}
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<Tween> children = new List<Tween>();
		private float _lastRendered;

		internal Sequence()
		{
			easeType = Ease.Linear;
		}

		internal void Add(Tween t)
		{
			// A nested tween's delay becomes a gap before it; its start is captured when reached.
			float atPosition = duration + t.delay;
			t.sequenceParent = this;
			t.delay = 0;
			t.elapsedDelay = 0;
			t.delayComplete = true;
			t.isSpeedBased = false;
			t.sequencedPosition = atPosition;
			t.sequencedEndPosition = atPosition + t.FullDuration;
			if (t.sequencedEndPosition > duration)
				duration = t.sequencedEndPosition;
			children.Add(t);
		}

		internal override void Render(float loopPosition, bool forward)
		{
			float time = forward ? loopPosition : duration - loopPosition;
			if (time >= _lastRendered)
			{
				for (int i = 0; i < children.Count && active; i++)
				{
					var child = children[i];
					if (child.sequencedPosition <= time && child.sequencedEndPosition >= _lastRendered)
						RenderChild(child, time);
				}
			}
			else
			{
				for (int i = children.Count - 1; i >= 0 && active; i--)
				{
					var child = children[i];
					if (child.sequencedPosition <= _lastRendered && child.sequencedEndPosition >= time)
						RenderChild(child, time);
				}
			}
			_lastRendered = time;
		}

		private void RenderChild(Tween child, float time)
		{
			// As in DOTween's safe mode, a nested tween whose target was destroyed ends the sequence.
			if (child.TargetDestroyed())
			{
				Kill();
				return;
			}
			child.GotoSequenced(time - child.sequencedPosition);
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (var child in children)
				child.Kill();
		}
	}
}
