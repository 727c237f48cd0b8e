// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot; bounds in world units.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }
		/// <summary>Pivot in pixels from the rect's bottom-left corner.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		Sprite() { }

		/// <summary>pivot is normalized (0..1) as in Unity.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
		}

		/// <summary>Local-space bounds: size is the rect in units, centred relative to the pivot.</summary>
		public Bounds bounds {
			get {
				var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				var center = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
