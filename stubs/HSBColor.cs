// Stand-in for the HSBColor helper script (global namespace): a colour as hue, saturation, brightness and alpha,
// each 0..1, with conversion to and from UnityEngine.Color.
using System;
using UnityEngine;

[Serializable]
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a = 1f)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public static HSBColor FromColor(Color color)
	{
		float max = Math.Max(color.r, Math.Max(color.g, color.b));
		float min = Math.Min(color.r, Math.Min(color.g, color.b));
		var result = new HSBColor(0f, 0f, max, color.a);
		if (max <= 0f)
			return result;
		float range = max - min;
		if (range > 0f) {
			float hue;
			if (color.r == max)
				hue = (color.g - color.b) / range;
			else if (color.g == max)
				hue = 2f + (color.b - color.r) / range;
			else
				hue = 4f + (color.r - color.g) / range;
			hue /= 6f;
			result.h = hue < 0f ? hue + 1f : hue;
		}
		result.s = range / max;
		return result;
	}

	/// <summary>Channels are clamped to 0..1, so brightness above 1 saturates.</summary>
	public static Color ToColor(HSBColor hsb)
	{
		float r = hsb.b, g = hsb.b, b = hsb.b;
		if (hsb.s != 0f) {
			float max = hsb.b;
			float range = hsb.b * hsb.s;
			float min = max - range;
			float h = (hsb.h - (float)Math.Floor(hsb.h)) * 6f;
			int sector = Math.Min((int)h, 5);
			float rise = min + range * (h - sector);
			float fall = max - range * (h - sector);
			switch (sector) {
				case 0: r = max; g = rise; b = min; break;
				case 1: r = fall; g = max; b = min; break;
				case 2: r = min; g = max; b = rise; break;
				case 3: r = min; g = fall; b = max; break;
				case 4: r = rise; g = min; b = max; break;
				default: r = max; g = min; b = fall; break;
			}
		}
		return new Color(Math.Clamp(r, 0f, 1f), Math.Clamp(g, 0f, 1f), Math.Clamp(b, 0f, 1f), hsb.a);
	}

	public Color ToColor()
	{
		return ToColor(this);
	}
}
