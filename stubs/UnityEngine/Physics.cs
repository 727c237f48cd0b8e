// Stand-ins for Unity's Collider, BoxCollider, Physics.Raycast and RaycastHit: axis-aligned world boxes, no bodies.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world-space axis-aligned box; a plain Collider is a point at its position.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>center and size in the transform's space (scaled by lossyScale), as an axis-aligned world box.</summary>
		public override Bounds bounds {
			get {
				var t = transform;
				Vector3 half = Vector3.Scale(size, t.lossyScale) * 0.5f;
				Quaternion rot = t.rotation;
				Vector3 ax = rot * new Vector3(half.x, 0f, 0f), ay = rot * new Vector3(0f, half.y, 0f), az = rot * new Vector3(0f, 0f, half.z);
				var extents = new Vector3(
					System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
					System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
					System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
				return new Bounds(t.TransformPoint(center), extents * 2f);
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore }

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		/// <summary>The nearest enabled collider on an active object that the ray enters within maxDistance (triggers
		/// included, like Unity's default, unless Ignore is asked; a box the ray starts inside is not hit).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = default(RaycastHit);
			bool hit = false;
			foreach (var c in EngineHost.colliders) {
				if (c.destroyed || !c.enabled || !c.m_GameObject.activeInHierarchy || (layerMask & (1 << c.m_GameObject.layer)) == 0
					|| c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
					continue;
				var box = c.bounds;
				if (box.Contains(ray.origin) || !box.IntersectRay(ray, out float distance) || distance > maxDistance)
					continue;
				if (!hit || distance < hitInfo.distance) {
					hit = true;
					hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(distance), distance = distance };
				}
			}
			return hit;
		}
	}
}
