// Stand-ins for Unity's Color, Color32 and Gradient (with its colour and alpha keys).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }

		public static Color LerpUnclamped(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

		public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
		public override bool Equals(object other) { return other is Color c && Equals(c); }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	[Serializable]
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	/// <summary>Colour keys and alpha keys blended linearly between their times; white by default.</summary>
	[Serializable]
	public class Gradient
	{
		/// <summary>
		/// Unity's Gradient exposes colorKeys and alphaKeys as properties that hand back copies, so
		/// changing an element of the returned array does nothing there; here they are plain
		/// arrays, and writing into them changes the gradient.
		/// </summary>
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		/// <summary>
		/// Always blends linearly between keys; Unity's Gradient also has a Fixed mode that steps
		/// from key to key.
		/// </summary>
		public Color Evaluate(float time)
		{
			Color c = Color.white;
			if (colorKeys != null && colorKeys.Length > 0) {
				var keys = (GradientColorKey[])colorKeys.Clone();
				Array.Sort(keys, (p, q) => p.time.CompareTo(q.time));
				Locate(Array.ConvertAll(keys, k => k.time), time, out int lo, out int hi, out float f);
				c = Color.LerpUnclamped(keys[lo].color, keys[hi].color, f);
			}
			if (alphaKeys != null && alphaKeys.Length > 0) {
				var keys = (GradientAlphaKey[])alphaKeys.Clone();
				Array.Sort(keys, (p, q) => p.time.CompareTo(q.time));
				Locate(Array.ConvertAll(keys, k => k.time), time, out int lo, out int hi, out float f);
				c.a = Mathf.LerpUnclamped(keys[lo].alpha, keys[hi].alpha, f);
			}
			return c;
		}

		/// <summary>The two keys around t (sorted times) and the blend factor between them; clamped at the ends.</summary>
		static void Locate(float[] times, float t, out int lo, out int hi, out float f)
		{
			lo = hi = 0;
			f = 0f;
			if (t <= times[0]) return;
			lo = hi = times.Length - 1;
			if (t >= times[lo]) return;
			for (int i = 1; i < times.Length; i++)
				if (t < times[i]) {
					lo = i - 1;
					hi = i;
					f = (t - times[lo]) / (times[hi] - times[lo]);
					return;
				}
		}
	}
}
