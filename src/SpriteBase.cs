using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites by name. There is no art in this build: each name gives a blank 1x1 sprite of that
/// name, the same object on every call.
/// </summary>
public static class SpriteBase
{
	private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public static Sprite GetSprite(string name)
	{
		Sprite sprite;
		if (!sprites.TryGetValue(name, out sprite))
		{
			var texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			sprites.Add(name, sprite);
		}
		return sprite;
	}
}
