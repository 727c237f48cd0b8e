// Stand-ins for UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, RawImage, Text (state only, nothing drawn).
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		static Material defaultGraphicMaterial;
		Material m_Material;

		public Color color = Color.white;

		/// <summary>The shared UI material used when none is set.</summary>
		public virtual Material defaultMaterial {
			get { return defaultGraphicMaterial ?? (defaultGraphicMaterial = new Material { name = "Default UI Material" }); }
		}

		public virtual Material material {
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set { m_Material = value; }
		}

		/// <summary>The RectTransform of this object (one is added if the object has none).</summary>
		public RectTransform rectTransform {
			get {
				var rect = transform as RectTransform;
				if (rect == null)
					rect = GetComponent<RectTransform>();
				if (rect == null)
					rect = gameObject.AddComponent<RectTransform>();
				return rect;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite;

		public float fillAmount {
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		/// <summary>Sizes the rect to the sprite's pixel size (at the canvas' 100 reference pixels per unit).</summary>
		public void SetNativeSize()
		{
			if (sprite == null)
				return;
			float scale = 100f / sprite.pixelsPerUnit;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}
}
