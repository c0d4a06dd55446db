// Stand-in for DOTween (DG.Tweening): the manager that runs every live tween on the engine
// stand-in's frame clock (UnityEngine.EngineLoop.OnFrame), by Time.deltaTime or, for tweens set to
// ignore the time scale, Time.unscaledDeltaTime; and the Ease enum with its ease curves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	internal static class TweenManager
	{
		private static readonly List<Tween> _tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			_tweens.Add(t);
			// Re-subscribing keeps exactly one subscription, even after the loop was reset.
			EngineLoop.OnFrame -= Tick;
			EngineLoop.OnFrame += Tick;
		}

		internal static IEnumerable<Tween> Live()
		{
			foreach (var t in _tweens.ToArray())
				if (t.active && t.sequenceParent == null)
					yield return t;
		}

		private static void Tick()
		{
			foreach (var t in _tweens.ToArray())
			{
				if (!t.active || t.sequenceParent != null || !t.isPlaying)
					continue;
				if (t.TargetDestroyed())
				{
					t.Kill();
					continue;
				}
				t.Update(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			_tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
		}

		internal static void Invoke(TweenCallback callback)
		{
			if (callback == null)
				return;
			try
			{
				callback();
			}
			catch (Exception e)
			{
				// As DOTween's safe mode, the tween goes on; the error is logged and kept as the
				// engine keeps errors of game code.
				EngineLoop.Report(e);
			}
		}
	}

	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce,
		Flash,
		InFlash,
		OutFlash,
		InOutFlash,
		INTERNAL_Zero,
		INTERNAL_Custom
	}

	internal static class EaseFunctions
	{
		private const float Overshoot = 1.70158f;

		/// <summary>Eased progress for linear progress t (0..1).</summary>
		internal static float Evaluate(Ease ease, float t)
		{
			double x = t;
			// The Back overshoot and the Elastic shape are fixed here, unlike DOTween, where each
			// tween's overshoot, amplitude and period settings apply.
			const double s = Overshoot;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
				case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
				case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
				case Ease.InQuad: return (float)(x * x);
				// Unset always eases as OutQuad in this stub, whereas DOTween uses its settable
				// default ease, which is OutQuad unless changed.
				case Ease.Unset:
				case Ease.OutQuad: return (float)(1 - (1 - x) * (1 - x));
				case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
				case Ease.InCubic: return (float)(x * x * x);
				case Ease.OutCubic: return (float)(1 - Math.Pow(1 - x, 3));
				case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
				case Ease.InQuart: return (float)Math.Pow(x, 4);
				case Ease.OutQuart: return (float)(1 - Math.Pow(1 - x, 4));
				case Ease.InOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - Math.Pow(-2 * x + 2, 4) / 2);
				case Ease.InQuint: return (float)Math.Pow(x, 5);
				case Ease.OutQuint: return (float)(1 - Math.Pow(1 - x, 5));
				case Ease.InOutQuint: return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 - Math.Pow(-2 * x + 2, 5) / 2);
				case Ease.InExpo: return x <= 0 ? 0f : (float)Math.Pow(2, 10 * x - 10);
				case Ease.OutExpo: return x >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * x));
				case Ease.InOutExpo:
					if (x <= 0 || x >= 1) return t;
					return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
				case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
				case Ease.InOutCirc:
					return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
				case Ease.InElastic:
					if (x <= 0 || x >= 1) return t;
					return (float)(-Math.Pow(2, 10 * x - 10) * Math.Sin((x * 10 - 10.75) * (2 * Math.PI / 3)));
				case Ease.OutElastic:
					if (x <= 0 || x >= 1) return t;
					return (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
				case Ease.InOutElastic:
					if (x <= 0 || x >= 1) return t;
					return (float)(x < 0.5
						? -(Math.Pow(2, 20 * x - 10) * Math.Sin((20 * x - 11.125) * (2 * Math.PI / 4.5))) / 2
						: Math.Pow(2, -20 * x + 10) * Math.Sin((20 * x - 11.125) * (2 * Math.PI / 4.5)) / 2 + 1);
				case Ease.InBack: return (float)((s + 1) * x * x * x - s * x * x);
				case Ease.OutBack: return (float)(1 + (s + 1) * Math.Pow(x - 1, 3) + s * Math.Pow(x - 1, 2));
				case Ease.InOutBack:
				{
					double s2 = s * 1.525;
					return (float)(x < 0.5
						? Math.Pow(2 * x, 2) * ((s2 + 1) * 2 * x - s2) / 2
						: (Math.Pow(2 * x - 2, 2) * ((s2 + 1) * (x * 2 - 2) + s2) + 2) / 2);
				}
				case Ease.InBounce: return 1f - OutBounce(1 - x);
				case Ease.OutBounce: return OutBounce(x);
				case Ease.InOutBounce:
					return (float)(x < 0.5 ? (1 - OutBounce(1 - 2 * x)) / 2 : (1 + OutBounce(2 * x - 1)) / 2);
				case Ease.INTERNAL_Zero: return 1f;
				// Flash, InFlash, OutFlash, InOutFlash and INTERNAL_Custom give linear progress in
				// this stub, unlike DOTween, which computes the flash curves and evaluates the
				// custom curve.
				default: return t;
			}
		}

		private static float OutBounce(double x)
		{
			const double n1 = 7.5625;
			const double d1 = 2.75;
			if (x < 1 / d1)
				return (float)(n1 * x * x);
			if (x < 2 / d1)
				return (float)(n1 * (x -= 1.5 / d1) * x + 0.75);
			if (x < 2.5 / d1)
				return (float)(n1 * (x -= 2.25 / d1) * x + 0.9375);
			return (float)(n1 * (x -= 2.625 / d1) * x + 0.984375);
		}
	}
}
