// Stand-ins for UnityEngine.Renderer, SpriteRenderer and Material: drawing state only, nothing is drawn.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }

		public Material(Material source)
		{
			color = source.color;
			name = source.name;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material;

		/// <summary>World-space bounds; a plain Renderer has none, so it is a point at the position.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;

		/// <summary>The sprite's bounds scaled and moved into world space.</summary>
		public override Bounds bounds {
			get {
				if (sprite == null)
					return base.bounds;
				var local = sprite.bounds;
				var scale = transform.lossyScale;
				var center = new Vector3(local.center.x * scale.x, local.center.y * scale.y, local.center.z * scale.z);
				var size = new Vector3(System.Math.Abs(local.size.x * scale.x), System.Math.Abs(local.size.y * scale.y), System.Math.Abs(local.size.z * scale.z));
				return new Bounds(transform.position + center, size);
			}
		}
	}
}
