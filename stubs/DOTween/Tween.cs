// Stand-in for DOTween's Tween, Tweener and Sequence: value tweens with easing, punch tweens and sequences.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		public object id;
		public object target;
		public TweenCallback onComplete;
		public bool isIndependentUpdate;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool autoKill = true;
		internal bool isComplete;
		internal bool startupDone;
		internal float duration;
		internal float elapsed;
		internal Ease easeType = Ease.OutQuad;
		internal float sequenceStart;
		internal Sequence sequenceParent;

		/// <summary>Reads the start values (on the first update, as DOTween does).</summary>
		internal abstract void Startup();

		/// <summary>Applies the tween at linear progress t (0..1).</summary>
		internal abstract void Apply(float t);

		internal bool Matches(object targetOrId)
		{
			return Equals(id, targetOrId) || target != null && ReferenceEquals(target, targetOrId);
		}

		/// <summary>Moves to time (seconds from the start); at the end runs OnComplete and, with auto-kill, kills.
		/// Like DOTween's safe mode, a tween whose target or field is gone is killed.</summary>
		internal void Goto(float time)
		{
			if (target is UnityEngine.Object obj && obj == null) {
				Kill();
				return;
			}
			elapsed = Math.Min(time, duration);
			try {
				if (!startupDone) {
					startupDone = true;
					Startup();
				}
				Apply(duration > 0 ? elapsed / duration : 1f);
			}
			catch (Exception e) {
				Debug.LogWarning("DOTween: a tween's target or field is missing, the tween was killed (" + e.Message + ")");
				Kill();
				return;
			}
			if (time < duration || isComplete)
				return;
			isComplete = true;
			isPlaying = false;
			if (onComplete != null) {
				try {
					onComplete();
				}
				catch (Exception e) {
					Debug.LogWarning("DOTween: an error inside a tween callback was taken care of (" + e + ")");
				}
			}
			if (autoKill && sequenceParent == null)
				Kill();
		}

		internal void Kill()
		{
			active = false;
			isPlaying = false;
		}

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease) {
				case Ease.Linear: return t;
				// OutQuad: DOTween's default ease; it also stands in for the eases not modelled here.
				default: return t * (2f - t);
			}
		}
	}

	public abstract class Tweener : Tween
	{
	}

	/// <summary>Tweens a value from its value at startup to endValue.</summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly T endValue;
		readonly Func<T, T, float, T> lerp;
		T startValue;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
		}

		internal override void Startup() { startValue = getter(); }

		internal override void Apply(float t) { setter(lerp(startValue, endValue, Evaluate(easeType, t))); }
	}

	/// <summary>DOTween's punch: a chain of offsets from the start value, shrinking and alternating in sign, the
	/// last one zero; each segment eased on its own and later segments lasting longer.</summary>
	internal sealed class PunchTweener : Tweener
	{
		readonly DOGetter<Vector3> getter;
		readonly DOSetter<Vector3> setter;
		readonly Vector3[] offsets;
		readonly float[] durations;
		Vector3 startValue;

		internal PunchTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			this.getter = getter;
			this.setter = setter;
			this.duration = duration;
			elasticity = Math.Clamp(elasticity, 0f, 1f);
			float strength = punch.magnitude;
			int count = Math.Max(2, (int)(vibrato * duration));
			float decay = strength / count;
			durations = new float[count];
			float sum = 0;
			for (int i = 0; i < count; i++)
				sum += durations[i] = duration * (i + 1) / count;
			for (int i = 0; i < count; i++)
				durations[i] *= duration / sum;
			offsets = new Vector3[count];
			for (int i = 0; i < count - 1; i++) {
				if (i == 0)
					offsets[i] = punch;
				else if (i % 2 != 0)
					offsets[i] = -ClampMagnitude(punch, strength * elasticity);
				else
					offsets[i] = ClampMagnitude(punch, strength);
				strength -= decay;
			}
			offsets[count - 1] = Vector3.zero;
		}

		static Vector3 ClampMagnitude(Vector3 v, float max)
		{
			float length = v.magnitude;
			return length > max && length > 0 ? v * (max / length) : v;
		}

		internal override void Startup() { startValue = getter(); }

		internal override void Apply(float t)
		{
			float time = t * duration;
			int i = 0;
			while (i < durations.Length - 1 && time > durations[i]) {
				time -= durations[i];
				i++;
			}
			var from = i == 0 ? Vector3.zero : offsets[i - 1];
			float segment = durations[i] > 0 ? Math.Min(time / durations[i], 1f) : 1f;
			setter(startValue + from + (offsets[i] - from) * Evaluate(easeType, segment));
		}
	}

	/// <summary>Tweens played one after another; a nested tween starts up when the sequence reaches it.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();

		internal Sequence()
		{
			easeType = Ease.Linear;
		}

		internal void Append(Tween tween)
		{
			DOTween.Remove(tween);
			tween.sequenceParent = this;
			tween.sequenceStart = duration;
			duration += tween.duration;
			children.Add(tween);
		}

		internal override void Startup() { }

		internal override void Apply(float t)
		{
			float time = Evaluate(easeType, t) * duration;
			foreach (var child in children.ToArray())
				if (child.active && !child.isComplete && (t >= 1f || time >= child.sequenceStart))
					child.Goto(t >= 1f ? child.duration : time - child.sequenceStart);
		}
	}
}
