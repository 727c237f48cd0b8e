// Stand-in for UnityEngine.Camera: an orthographic camera looking along +z from its position (its rotation is
// ignored), over a screen of Screen.width x Screen.height pixels; Render draws nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public RenderTexture targetTexture;

		/// <summary>The first live, enabled camera on an active object.</summary>
		public static Camera main {
			get {
				foreach (var cam in EngineHost.cameras)
					if (!cam.destroyed && cam.enabled && cam.m_GameObject.activeInHierarchy)
						return cam;
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public void Render() { }

		float HalfHeight { get { return orthographicSize; } }
		float HalfWidth { get { return orthographicSize * aspect; } }

		/// <summary>Screen pixels (z = distance from the camera) to world space.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var cam = transform.position;
			return new Vector3(cam.x + (position.x - 0.5f) * 2f * HalfWidth, cam.y + (position.y - 0.5f) * 2f * HalfHeight, cam.z + position.z);
		}

		/// <summary>World space to screen pixels; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		/// <summary>World space to viewport: (0,0) is the lower left corner of the view, (1,1) the upper right.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var cam = transform.position;
			return new Vector3((position.x - cam.x) / (2f * HalfWidth) + 0.5f, (position.y - cam.y) / (2f * HalfHeight) + 0.5f, position.z - cam.z);
		}

		/// <summary>A ray along +z from the near plane under the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
		}
	}
}
