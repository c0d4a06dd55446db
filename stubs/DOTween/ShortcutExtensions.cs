// Stand-in for DOTween (DG.Tweening): the shortcut extensions (ShortcutExtensions for Transform,
// Camera, Material and Component.DOKill; ShortcutExtensions43 for SpriteRenderer;
// ShortcutExtensions46 for UI Image, Text and RectTransform). Each shortcut tween has its receiver as
// target, so DOKill on that object finds it.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		#region Transform

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.position.x, v =>
			{
				var p = target.position;
				p.x = Snap(v, snapping);
				target.position = p;
			}, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.position.y, v =>
			{
				var p = target.position;
				p.y = Snap(v, snapping);
				target.position = p;
			}, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition.x, v =>
			{
				var p = target.localPosition;
				p.x = Snap(v, snapping);
				target.localPosition = p;
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition.y, v =>
			{
				var p = target.localPosition;
				p.y = Snap(v, snapping);
				target.localPosition = p;
			}, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localScale.x, v =>
			{
				var s = target.localScale;
				s.x = v;
				target.localScale = s;
			}, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localScale.y, v =>
			{
				var s = target.localScale;
				s.y = v;
				target.localScale = s;
			}, endValue, duration);
		}

		/// <summary>Rotates to the given Euler angles; Fast takes the shortest way on each axis.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Vector3 start = Vector3.zero, end = Vector3.zero;
			return Custom(target, duration, t =>
			{
				start = target.eulerAngles;
				// In this stub, WorldAxisAdd and LocalAxisAdd both add endValue to the Euler
				// angles and interpolate those angles. DOTween instead adds the rotation around
				// the world axes or the transform's local axes, respectively.
				if (t.isRelative || mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
					end = Values.Add(start, endValue);
				else if (mode == RotateMode.Fast)
					end = new Vector3(start.x + DeltaAngle(start.x, endValue.x), start.y + DeltaAngle(start.y, endValue.y),
						start.z + DeltaAngle(start.z, endValue.z));
				else
					end = endValue;
				return Values.Distance(start, end);
			}, (t, p) => target.eulerAngles = Values.Lerp(start, end, t.Eased(p)));
		}

		/// <summary>Punches localPosition towards punch and springs back, ending where it started.</summary>
		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10,
			float elasticity = 1, bool snapping = false)
		{
			Vector3 start = Vector3.zero;
			return Custom(target, duration, t =>
			{
				start = target.localPosition;
				return 0;
			}, (t, p) =>
			{
				if (p >= 1f)
				{
					target.localPosition = start;
					return;
				}
				float wave = (float)Math.Sin(Math.PI * p * (1 + Math.Max(1, vibrato)));
				if (wave < 0)
					wave *= Mathf.Clamp01(elasticity);
				target.localPosition = Snap(Values.Add(start, Scale(punch, wave * (1f - p))), snapping);
			});
		}

		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
			float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			// The randomness argument is ignored in this stub, which picks each shake direction
			// uniformly at random. In DOTween it limits how much the shake direction may vary, and
			// 0 shakes along a single direction.
			return Shake(target, target, duration, strength, vibrato, fadeOut, snapping);
		}

		public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10,
			float randomness = 90, bool fadeOut = true)
		{
			return Shake(target, target.transform, duration, strength, vibrato, fadeOut, false);
		}

		/// <summary>Shakes the Euler angles around their start, ending where they started.</summary>
		public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10,
			float randomness = 90, bool fadeOut = true)
		{
			Vector3 start = Vector3.zero;
			// As in DOShakePosition, this stub ignores randomness and takes a fresh random unit
			// direction at each step. DOTween uses randomness to limit how much the shake
			// direction varies.
			var offsets = new ShakeOffsets(duration, vibrato);
			return Custom(target, duration, t =>
			{
				start = target.eulerAngles;
				return 0;
			}, (t, p) =>
			{
				target.eulerAngles = p >= 1f ? start : Values.Add(start, Scale(offsets.At(p), strength * (fadeOut ? 1f - p : 1f)));
			});
		}

		/// <summary>Kills the tweens whose target is this object; complete sends them to their end first.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return KillTarget(target, complete);
		}

		#endregion

		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return Make(target, () => target.color.a, a =>
			{
				var c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration);
		}

		#region Helpers

		internal static int KillTarget(object target, bool complete)
		{
			int count = 0;
			foreach (var t in TweenManager.Live())
			{
				if (!ReferenceEquals(t.target, target))
					continue;
				if (complete)
					t.Complete();
				t.Kill();
				count++;
			}
			return count;
		}

		internal static Tweener Make(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return DOTween.Play(new ValueTweener<float>(target, getter, setter, endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		internal static Tweener Make(object target, Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
		{
			return DOTween.Play(new ValueTweener<Vector2>(target, getter, setter, endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		internal static Tweener Make(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return DOTween.Play(new ValueTweener<Vector3>(target, getter, setter, endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		internal static Tweener Make(object target, Func<Color> getter, Action<Color> setter, Color endValue, float duration)
		{
			return DOTween.Play(new ValueTweener<Color>(target, getter, setter, endValue, duration,
				Values.Lerp, Values.Add, Values.Distance));
		}

		/// <summary>A tween whose startup returns the distance used when it is speed-based.</summary>
		internal static Tweener Custom(object target, float duration, Func<Tweener, float> startup, Action<Tweener, float> apply)
		{
			CustomTweener tween = null;
			tween = new CustomTweener(target, duration, () =>
			{
				float distance = startup(tween);
				if (tween.isSpeedBased)
					tween.duration = tween.duration > 0 ? distance / tween.duration : 0;
			}, p => apply(tween, p));
			return DOTween.Play(tween);
		}

		private static Tweener Shake(object target, Transform transform, float duration, float strength, int vibrato,
			bool fadeOut, bool snapping)
		{
			Vector3 start = Vector3.zero;
			var offsets = new ShakeOffsets(duration, vibrato);
			return Custom(target, duration, t =>
			{
				start = transform.localPosition;
				return 0;
			}, (t, p) =>
			{
				transform.localPosition = p >= 1f
					? start
					: Snap(Values.Add(start, Scale(offsets.At(p), strength * (fadeOut ? 1f - p : 1f))), snapping);
			});
		}

		/// <summary>Random unit offsets, a new one for each of vibrato-per-second steps.</summary>
		private sealed class ShakeOffsets
		{
			private static readonly System.Random _random = new System.Random();
			private readonly int _steps;
			private int _step = -1;
			private Vector3 _offset;

			internal ShakeOffsets(float duration, int vibrato)
			{
				_steps = Math.Max(2, (int)(vibrato * duration));
			}

			internal Vector3 At(float p)
			{
				int step = (int)(p * _steps);
				if (step != _step)
				{
					_step = step;
					double theta = _random.NextDouble() * Math.PI * 2;
					double z = _random.NextDouble() * 2 - 1;
					double r = Math.Sqrt(1 - z * z);
					_offset = new Vector3((float)(r * Math.Cos(theta)), (float)(r * Math.Sin(theta)), (float)z);
				}
				return _offset;
			}
		}

		private static Vector3 Scale(Vector3 v, float f)
		{
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		internal static float Snap(float v, bool snapping)
		{
			return snapping ? (float)Math.Round(v) : v;
		}

		internal static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
		}

		internal static Vector2 Snap(Vector2 v, bool snapping)
		{
			return snapping ? new Vector2(Snap(v.x, true), Snap(v.y, true)) : v;
		}

		private static float DeltaAngle(float current, float target)
		{
			float delta = (target - current) % 360f;
			if (delta > 180f)
				delta -= 360f;
			else if (delta < -180f)
				delta += 360f;
			return delta;
		}

		#endregion
	}

	public static class ShortcutExtensions43
	{
		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return ShortcutExtensions.Make(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return ShortcutExtensions.Make(target, () => target.color.a, a =>
			{
				var c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration);
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return ShortcutExtensions.Make(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Fade(target, endValue, duration);
		}

		public static Tweener DOFade(this Text target, float endValue, float duration)
		{
			return Fade(target, endValue, duration);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return ShortcutExtensions.Make(target, () => target.anchoredPosition,
				v => target.anchoredPosition = ShortcutExtensions.Snap(v, snapping), endValue, duration);
		}

		/// <summary>
		/// Writes endValue into the text over the duration, left to right. The part not yet written
		/// shows the old text or, with a scramble mode, random characters; the last frame shows
		/// endValue exactly.
		/// </summary>
		public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
			ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
		{
			// This stub ignores richTextEnabled, so rich-text tags in endValue are written out one
			// character at a time, like plain text. DOTween, with it true, keeps such tags whole
			// while the text animates.
			string start = string.Empty;
			string end = endValue ?? string.Empty;
			return ShortcutExtensions.Custom(target, duration, t =>
			{
				start = target.text ?? string.Empty;
				return end.Length;
			}, (t, p) =>
			{
				if (p >= 1f)
				{
					target.text = end;
					return;
				}
				int shown = Math.Min(end.Length, Math.Max(0, (int)Math.Round(t.Eased(p) * end.Length)));
				var sb = new StringBuilder(end, 0, shown, Math.Max(end.Length, start.Length));
				if (scrambleMode != ScrambleMode.None)
				{
					string chars = ScrambleChars(scrambleMode, scrambleChars);
					for (int i = shown; i < end.Length; i++)
						sb.Append(chars[_random.Next(chars.Length)]);
				}
				else if (start.Length > shown)
				{
					sb.Append(start, shown, start.Length - shown);
				}
				target.text = sb.ToString();
			});
		}

		private static readonly System.Random _random = new System.Random();

		private static string ScrambleChars(ScrambleMode mode, string custom)
		{
			switch (mode)
			{
				case ScrambleMode.Numerals:
					return "0123456789";
				case ScrambleMode.Uppercase:
					return "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
				case ScrambleMode.Lowercase:
					return "abcdefghijklmnopqrstuvwxyz";
				case ScrambleMode.Custom:
					if (!string.IsNullOrEmpty(custom))
						return custom;
					break;
			}
			return "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		}

		private static Tweener Fade(Graphic target, float endValue, float duration)
		{
			return ShortcutExtensions.Make(target, () => target.color.a, a =>
			{
				var c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration);
		}
	}
}
