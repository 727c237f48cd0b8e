// Stand-in for UnityEngine.Resources: LoadAll reads ScriptableObject assets written as JSON files under
// Resources.root, with Unity's field serialization rules ("$type" names the concrete class).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>Host: the folder asset paths are relative to.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings {
			ContractResolver = new UnityFieldResolver(),
			TypeNameHandling = TypeNameHandling.Auto,
			SerializationBinder = new LoadedAssemblyBinder(),
			MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
			ObjectCreationHandling = ObjectCreationHandling.Replace
		});

		/// <summary>Every asset under root/path (subfolders included) whose type is T; cached per file.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Reads JSON files from disk under root; Unity loads imported assets that were built
			// from the project's Resources folders.
			string full = Path.Combine(root, path.Trim('/', '\\'));
			string[] files = Directory.Exists(full) ? Directory.GetFiles(full, "*.json", SearchOption.AllDirectories)
				: File.Exists(full + ".json") ? new[] { full + ".json" } : new string[0];
			var result = new List<T>();
			foreach (var file in files.OrderBy(f => f, StringComparer.Ordinal))
				if (LoadFile(file) is T asset)
					result.Add(asset);
			return result.ToArray();
		}

		static Object LoadFile(string file)
		{
			string key = Path.GetFullPath(file);
			if (cache.TryGetValue(key, out var cached))
				return cached;
			string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
			Object asset;
			try {
				using (var reader = new JsonTextReader(File.OpenText(file)))
					asset = serializer.Deserialize(reader, typeof(Object)) as Object;
			}
			catch (JsonException e) {
				throw new InvalidDataException("Resources: " + relative + ": " + e.Message, e);
			}
			if (asset == null)
				Debug.LogWarning("Resources: " + relative + " names no UnityEngine.Object type in \"$type\"");
			else {
				asset.name = Path.GetFileNameWithoutExtension(file);
				AssignIds(asset, relative + "#", new HashSet<object>(ReferenceEqualityComparer.Instance));
			}
			cache[key] = asset;
			return asset;
		}

		/// <summary>Gives every Unity object in the graph an instance id hashed from file and JSON path.</summary>
		static void AssignIds(object value, string path, HashSet<object> seen)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || !seen.Add(value))
				return;
			// The id is a hash of the file path and the field path, so it stays the same across
			// runs; Unity hands out instance IDs at runtime.
			if (value is Object obj)
				obj.instanceId = Fnv(path);
			if (value is System.Collections.IList list) {
				for (int i = 0; i < list.Count; i++)
					AssignIds(list[i], path + "[" + i + "]", seen);
				return;
			}
			if (value.GetType().IsValueType)
				return;
			foreach (var field in UnityFieldResolver.SerializedFields(value.GetType()))
				AssignIds(field.GetValue(value), path.EndsWith("#") ? path + field.Name : path + "." + field.Name, seen);
		}

		static int Fnv(string text)
		{
			uint hash = 2166136261;
			foreach (char c in text) {
				hash = (hash ^ (byte)c) * 16777619;
				hash = (hash ^ (byte)(c >> 8)) * 16777619;
			}
			return (int)hash;
		}

		/// <summary>Unity's rules: public fields and [SerializeField] non-public ones, base classes included.</summary>
		class UnityFieldResolver : DefaultContractResolver
		{
			public static List<FieldInfo> SerializedFields(Type type)
			{
				var fields = new List<FieldInfo>();
				// Field types are not checked here, so fields of classes without [Serializable]
				// and of types such as Dictionary are still read; Unity's serializer skips them.
				for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						    && fields.All(x => x.Name != f.Name))
							fields.Add(f);
				return fields;
			}

			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return SerializedFields(objectType).Cast<MemberInfo>().ToList();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);
				property.Readable = property.Writable = true;
				property.Ignored = false;
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				var contract = base.CreateObjectContract(objectType);
				if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					contract.DefaultCreator = () => Activator.CreateInstance(objectType, true);
				if (typeof(Object).IsAssignableFrom(objectType) && contract.Properties.GetClosestMatchProperty("name") == null)
					contract.Properties.Add(new JsonProperty {
						PropertyName = "name", UnderlyingName = "name", PropertyType = typeof(string), DeclaringType = objectType,
						ValueProvider = new NameProvider(), Readable = true, Writable = true
					});
				return contract;
			}
		}

		class NameProvider : IValueProvider
		{
			public void SetValue(object target, object value) { ((Object)target).name = (string)value; }
			public object GetValue(object target) { return ((Object)target).name; }
		}

		/// <summary>Resolves "$type" names against the assemblies already loaded (Assembly-CSharp included).</summary>
		class LoadedAssemblyBinder : ISerializationBinder
		{
			public Type BindToType(string assemblyName, string typeName)
			{
				string name = assemblyName == null ? typeName : typeName + ", " + assemblyName;
				var type = Type.GetType(name, FindAssembly, (asm, n, ignoreCase) => asm != null ? asm.GetType(n, false, ignoreCase)
					: AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n, false, ignoreCase)).FirstOrDefault(t => t != null));
				if (type == null)
					throw new JsonSerializationException("Resources: unknown type " + name);
				return type;
			}

			static Assembly FindAssembly(AssemblyName name)
			{
				return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name.Name) ?? Assembly.Load(name);
			}

			public void BindToName(Type serializedType, out string assemblyName, out string typeName)
			{
				assemblyName = serializedType.Assembly.GetName().Name;
				typeName = serializedType.FullName;
			}
		}
	}
}
