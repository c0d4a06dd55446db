// Stand-in for DOTween (DG.Tweening): the static DOTween and DOVirtual entry points (sequences,
// generic and virtual tweens, delayed calls) and the getter/setter delegates of DG.Tweening.Core.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Sequence Sequence()
		{
			var s = new Sequence();
			TweenManager.Add(s);
			return s;
		}

		/// <summary>A virtual tween: calls setter with a float going from startValue to endValue.</summary>
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Play(new ValueTweener<float>(null, startValue, x => setter(x), endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Play(new ValueTweener<float>(null, () => getter(), x => setter(x), endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return Play(new ValueTweener<Vector2>(null, () => getter(), x => setter(x), endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Play(new ValueTweener<Vector3>(null, () => getter(), x => setter(x), endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Play(new ValueTweener<Color>(null, () => getter(), x => setter(x), endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		/// <summary>Kills every tween (no callbacks); returns how many were killed.</summary>
		public static int KillAll(bool complete = false)
		{
			int count = 0;
			foreach (var t in TweenManager.Live())
			{
				if (complete)
					t.Complete();
				t.Kill();
				count++;
			}
			return count;
		}

		internal static T Play<T>(T t) where T : Tween
		{
			TweenManager.Add(t);
			return t;
		}
	}

	public static class DOVirtual
	{
		/// <summary>Calls onVirtualUpdate each frame with a float going from from to to.</summary>
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			float value = from;
			var t = DOTween.To(() => value, x => value = x, to, duration);
			t.onUpdate = () => onVirtualUpdate(value);
			return t;
		}

		/// <summary>Calls callback after delay seconds; by default independent of Time.timeScale.</summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			var t = new CustomTweener(null, delay, null, null);
			t.easeType = Ease.Linear;
			t.onStepComplete = callback;
			t.isIndependentUpdate = ignoreTimeScale;
			return DOTween.Play(t);
		}
	}

	/// <summary>Interpolation, addition and distance for the value types tweens move.</summary>
	internal static class Values
	{
		internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
		internal static float Add(float a, float b) { return a + b; }
		internal static float Distance(float a, float b) { return Math.Abs(b - a); }

		internal static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t)); }
		internal static Vector2 Add(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		internal static float Distance(Vector2 a, Vector2 b)
		{
			float dx = b.x - a.x, dy = b.y - a.y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
		}
		internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		internal static float Distance(Vector3 a, Vector3 b)
		{
			float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		internal static Color Lerp(Color a, Color b, float t)
		{
			return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
		}
		internal static Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		internal static float Distance(Color a, Color b)
		{
			float dr = b.r - a.r, dg = b.g - a.g, db = b.b - a.b, da = b.a - a.a;
			return (float)Math.Sqrt(dr * dr + dg * dg + db * db + da * da);
		}
	}
}
