// Stand-in for UnityEngine.Object: identity (instance id as hash), name, destroyed-objects-compare-equal-to-null,
// Destroy (at the end of the frame) and Instantiate (deep clone with Unity's serialization rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>Per-object id, GetHashCode's value; Resources sets a stable one on loaded assets.</summary>
		[NonSerialized] internal int instanceId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal string m_Name = "";

		static int lastInstanceId;

		public Object()
		{
			instanceId = System.Threading.Interlocked.Decrement(ref lastInstanceId);
		}

		/// <summary>A component's name is its GameObject's name.</summary>
		public string name {
			get {
				var c = this as Component;
				return c != null && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
			}
			set {
				var c = this as Component;
				if (c != null && (object)c.m_GameObject != null)
					c.m_GameObject.m_Name = value;
				else
					m_Name = value;
			}
		}

		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override string ToString() { return name; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		/// <summary>Removes obj at the end of the frame (after t seconds of game time when t > 0).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			EngineHost.QueueDestroy(obj, t);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in EngineHost.liveObjects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is T t && !c.destroyed)
							return t;
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, position, rotation);
		}
	}

	/// <summary>
	/// Instantiate's copy, by Unity's rules: the clone holds the same components; fields that Unity serializes
	/// (public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type: primitives, enums,
	/// strings, Objects, engine structs, [Serializable] classes and structs, arrays and List&lt;T&gt; of these; in the
	/// engine's own components every field of such a type) are copied; references to Objects inside the original point at their copies, others stay;
	/// arrays and List&lt;T&gt; are copied element by element; [Serializable] plain classes are deep-copied (as their
	/// runtime type; null stays null). Other fields keep the values the constructor gives them.
	/// </summary>
	static class Cloner
	{
		const int MaxDepth = 10;
		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				var copy = (Object)NewInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var root = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map, 0);
			root.m_Name = source.m_Name + "(Clone)";
			var t = root.transform;
			if (position.HasValue) {
				t.position = position.Value;
				t.rotation = rotation.Value;
			} else {
				t.localPosition = source.transform.position;
				t.localRotation = source.transform.rotation;
			}
			if (root.activeInHierarchy)
				EngineHost.RefreshSubtree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.m_Name, true);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			map[src] = go;
			foreach (var c in src.components.ToArray()) {
				if (c.destroyed)
					continue;
				var copy = (Component)NewInstance(c.GetType());
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children.ToArray()) {
				var childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParentRaw(go.transform);
			}
			return go;
		}

		static object NewInstance(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (var t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
				foreach (var f in SerializedFields(t))
					f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
		}

		static FieldInfo[] SerializedFields(Type t)
		{
			lock (fieldCache) {
				if (fieldCache.TryGetValue(t, out var fields))
					return fields;
				bool engine = t.Assembly == engineAssembly;
				var list = new List<FieldInfo>();
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
						continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (IsSerializable(f.FieldType))
						list.Add(f);
				}
				return fieldCache[t] = list.ToArray();
			}
		}

		static bool IsSystemType(Type t)
		{
			return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer)
				return false;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsAbstract || IsSystemType(t))
				return false;
			return t.IsSerializable || (t.IsValueType && t.Assembly == engineAssembly);
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object obj)
				return map.TryGetValue(obj, out var copy) ? copy : obj;
			var t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
				return value;
			if (value is Array array) {
				var result = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(CloneValue(array.GetValue(i), map, depth), i);
				return result;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)value;
				var result = (IList)Activator.CreateInstance(t, list.Count);
				foreach (var item in list)
					result.Add(CloneValue(item, map, depth));
				return result;
			}
			if (t.IsValueType && t.Assembly == engineAssembly)
				return value;
			if (depth >= MaxDepth)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			var clone = t.IsValueType ? Activator.CreateInstance(t) : NewInstance(t);
			CopyFields(value, clone, map, depth + 1);
			return clone;
		}
	}
}
