// Stand-in for DOTween's extension classes: TweenSettingsExtensions (chained settings) and ShortcutExtensions
// (Transform shortcuts).
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		/// <summary>
		/// Only Linear has its own curve in this stub, so every other ease plays as OutQuad,
		/// whereas DOTween applies the ease it is given.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetAutoKill<T>(this T t) where T : Tween { t.autoKill = true; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		/// <summary>Adds the tween at the end of the sequence.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Append(t);
			return s;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			var tween = DOTween.Add(new TweenerCore<Vector3>(() => target.position, x => target.position = x, endValue, duration, (a, b, t) => {
				var v = a + (b - a) * t;
				return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
			}));
			tween.target = target;
			return tween;
		}

		/// <summary>Shakes localScale around its start value and ends back on it.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			var tween = DOTween.Add(new PunchTweener(() => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity));
			tween.target = target;
			return tween;
		}
	}
}
