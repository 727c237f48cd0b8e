// Stand-in for DOTween (DG.Tweening): the DOTween entry point, delegates and enums. Tweens advance on
// UnityEngine.EngineHost.onFrame by Time.deltaTime (unscaled for time-scale independent tweens).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
		InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
		Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
	}

	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public interface IDOTweenInit { }

	public static class DOTween
	{
		class Settings : IDOTweenInit { }

		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		/// <summary>Tweens created while this is true ignore Time.timeScale.</summary>
		public static bool defaultTimeScaleIndependent;

		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			Hook();
			return new Settings();
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Add(new TweenerCore<Color>(getter, setter, endValue, duration,
				(a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		/// <summary>Kills the tweens with this id or target (completing them first if asked); returns how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			int count = 0;
			foreach (var tween in tweens.ToArray())
				if (tween.active && tween.Matches(targetOrId)) {
					if (complete)
						tween.Goto(tween.duration);
					tween.Kill();
					count++;
				}
			return count;
		}

		/// <summary>Whether a live tween has this id or target (and is playing, if asked).</summary>
		public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
		{
			return tweens.Exists(t => t.active && t.Matches(targetOrId) && (!alsoCheckIfIsPlaying || t.isPlaying));
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			Hook();
			tween.isIndependentUpdate = defaultTimeScaleIndependent;
			tweens.Add(tween);
			return tween;
		}

		/// <summary>Takes a tween out of the frame loop (it now belongs to a sequence).</summary>
		internal static void Remove(Tween tween)
		{
			tweens.Remove(tween);
		}

		static void Hook()
		{
			if (hooked)
				return;
			hooked = true;
			EngineHost.onFrame += Update;
		}

		static void Update()
		{
			foreach (var tween in tweens.ToArray())
				if (tween.active && tween.isPlaying)
					tween.Goto(tween.elapsed + (tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime));
			tweens.RemoveAll(t => !t.active);
		}
	}
}
