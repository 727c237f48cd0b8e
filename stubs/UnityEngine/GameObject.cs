// Stand-in for UnityEngine.GameObject: a named node holding components (the first is its Transform), with
// activity (SetActive / activeSelf / activeInHierarchy), AddComponent and the GetComponent family.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal bool m_ActiveSelf = true;

		/// <summary>
		/// Unity checks that a layer is in 0..31 when it is set, but this field accepts any int.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			m_Name = name;
			Attach(new Transform());
			EngineHost.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var type in components)
				AddComponent(type);
		}

		/// <summary>A GameObject without a Transform yet (Instantiate adds the copied one).</summary>
		internal GameObject(string name, bool bare)
		{
			m_Name = name;
			EngineHost.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		/// <summary>Active itself and all its parents.</summary>
		public bool activeInHierarchy {
			get {
				if (destroyed || !m_ActiveSelf)
					return false;
				var parent = m_Transform != null ? m_Transform.m_Parent : null;
				return parent == null || parent.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy)
				EngineHost.RefreshSubtree(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			if (c is Transform t && m_Transform == null)
				m_Transform = t;
			components.Add(c);
			EngineHost.Register(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return AddComponent(typeof(T)) as T;
		}

		/// <summary>Adds required components first; Awake then OnEnable run at once when the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract) {
				Debug.LogError("AddComponent: " + componentType + " is not a non-abstract Component type (" + m_Name + ")");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
					return ReplaceTransform(new RectTransform());
				return null;
			}
			// Only the first type named by RequireComponent is added here; Unity's attribute can
			// name up to three and adds each one.
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && !req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			var component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			if (component is MonoBehaviour mb && activeInHierarchy)
				EngineHost.Wake(mb);
			return component;
		}

		Transform ReplaceTransform(Transform replacement)
		{
			var old = m_Transform;
			replacement.m_GameObject = this;
			replacement.m_LocalPosition = old.m_LocalPosition;
			replacement.m_LocalRotation = old.m_LocalRotation;
			replacement.m_LocalScale = old.m_LocalScale;
			replacement.m_Parent = old.m_Parent;
			if (old.m_Parent != null)
				old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = replacement;
			replacement.children.AddRange(old.children);
			foreach (var child in replacement.children)
				child.m_Parent = replacement;
			old.children.Clear();
			old.destroyed = true;
			components[components.IndexOf(old)] = replacement;
			m_Transform = replacement;
			return replacement;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found)
					return found;
			return default(T);
		}

		/// <summary>The first component that is of the type (a class or an interface), or null.</summary>
		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (var c in components)
				if (c is T t)
					found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		/// <summary>Depth first, this object first; inactive objects are skipped unless includeInactive.</summary>
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return default(T);
			var found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (var child in m_Transform.children) {
				found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (var c in components)
				if (c is T t)
					found.Add(t);
			foreach (var child in m_Transform.children)
				child.m_GameObject.CollectInChildren(found, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			// Inactive objects are not skipped here; Unity's GetComponentInParent without
			// includeInactive ignores components on inactive objects.
			for (var t = m_Transform; t != null; t = t.m_Parent) {
				var found = t.m_GameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}
	}
}
