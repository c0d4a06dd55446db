// Stand-in for DOTween (DG.Tweening): TweenSettingsExtensions (ease, loops, delay, relative,
// speed-based, update mode, callbacks, Sequence.Append) and TweenExtensions (Play, Kill, Complete).
// Settings apply until the tween starts, as in DOTween.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active)
				t.easeType = ease;
			return t;
		}

		/// <summary>Sets the number of loops (-1 = infinite) with LoopType.Restart.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			return t.SetLoops(loops, LoopType.Restart);
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t == null || !t.active || t.startupDone || t.sequenceParent != null)
				return t;
			t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
			t.loopType = loopType;
			return t;
		}

		/// <summary>Waits delay seconds before the tween starts (and captures its start values).</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t == null || !t.active || t.sequenceParent != null || t.delayComplete)
				return t;
			t.delay = delay;
			return t;
		}

		/// <summary>The end value becomes an offset from the start value.</summary>
		public static T SetRelative<T>(this T t) where T : Tween
		{
			return t.SetRelative(true);
		}

		public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
		{
			if (t != null && t.active && !t.startupDone)
				t.isRelative = isRelative;
			return t;
		}

		/// <summary>The duration given becomes a speed in units per second.</summary>
		public static T SetSpeedBased<T>(this T t) where T : Tween
		{
			return t.SetSpeedBased(true);
		}

		public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
		{
			if (t != null && t.active && !t.startupDone && t.sequenceParent == null)
				t.isSpeedBased = isSpeedBased;
			return t;
		}

		/// <summary>True: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null && t.active)
				t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		/// <summary>Sets (replaces) the completion callback.</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
				t.onComplete = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
				t.onUpdate = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
				t.onStepComplete = action;
			return t;
		}

		/// <summary>Adds t at the end of the sequence; t then plays only as part of it.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s == null || !s.active || s.startupDone || t == null || !t.active || t.sequenceParent != null)
				return s;
			s.Add(t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active)
				t.isPlaying = true;
			return t;
		}

		/// <summary>Kills the tween without firing its callbacks; complete sends it to its end first.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active)
				return;
			if (complete)
				t.Complete();
			t.Kill();
		}

		public static void Complete(this Tween t)
		{
			if (t != null)
				t.Complete();
		}
	}
}
