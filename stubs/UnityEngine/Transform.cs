// Stand-ins for UnityEngine.Transform (hierarchy, local and world position / rotation / scale as a chain of
// translate-rotate-scale) and RectTransform (anchors, pivot, size; anchoredPosition is localPosition's x and y).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each transform's local position, rotation and scale plus its parent and child links;
	/// world values are computed on each read by walking up the parent chain, and world writes are
	/// turned back into local values through the parent's inverse. SetParent relinks through
	/// SetParentRaw and, when asked, restores the saved world pose and divides out the new parent's
	/// scale, where a zero parent scale gives zero. RectTransform derives its rect from sizeDelta
	/// plus the anchors' share of the parent rect's size, which counts as zero without a
	/// RectTransform parent.
	/// </summary>
	public class Transform : Component
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Transform parent {
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
				throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public bool IsChildOf(Transform parent)
		{
			for (var t = this; t != null; t = t.m_Parent)
				if (t == parent)
					return true;
			return false;
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		/// <summary>worldPositionStays keeps world position, rotation and (roughly) scale; otherwise the local ones stay.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent)
				return;
			if (p != null && p.IsChildOf(this)) {
				Debug.LogError("SetParent: " + name + " can't become a child of its own child " + p.name);
				return;
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = m_GameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != m_GameObject.activeInHierarchy)
				EngineHost.RefreshSubtree(m_GameObject);
		}

		/// <summary>Relinks without keeping world values or running OnEnable / OnDisable.</summary>
		internal void SetParentRaw(Transform p)
		{
			if (m_Parent != null)
				m_Parent.children.Remove(this);
			m_Parent = p;
			if (p != null)
				p.children.Add(this);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position {
			get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation {
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		/// <summary>The product of the local scales up the chain (exact while rotations are about z or none).</summary>
		public Vector3 lossyScale {
			get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
		}

		/// <summary>From this transform's local space to world space.</summary>
		public Vector3 TransformPoint(Vector3 point)
		{
			var p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return m_Parent != null ? m_Parent.TransformPoint(p) : p;
		}

		/// <summary>From world space to this transform's local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var p = m_Parent != null ? m_Parent.InverseTransformPoint(point) : point;
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public Vector2 anchoredPosition {
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		/// <summary>The lower left corner relative to the anchors.</summary>
		public Vector2 offsetMin {
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set {
				Vector2 offset = value - offsetMin;
				m_SizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
			}
		}

		Vector2 ParentSize { get { return m_Parent is RectTransform p ? p.rect.size : Vector2.zero; } }

		/// <summary>Size = sizeDelta plus the anchors' share of the parent's size; positioned around the pivot.</summary>
		public Rect rect {
			get {
				Vector2 size = m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, ParentSize);
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 sd = m_SizeDelta;
			sd[i] = size - ParentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
			m_SizeDelta = sd;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
