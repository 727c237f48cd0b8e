// Stand-in for UnityEngine.PlayerPrefs: typed key/value pairs kept in "PlayerPrefs.json" in PlayerPrefs.folder,
// written on every Set/Delete/Save.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string customFolder;
		static string loadedFolder;
		static JObject prefs;

		/// <summary>Host: folder of PlayerPrefs.json; defaults to Application.persistentDataPath.</summary>
		public static string folder {
			get { return customFolder ?? Application.persistentDataPath; }
			set { customFolder = value; }
		}

		static string FilePath { get { return Path.Combine(folder, "PlayerPrefs.json"); } }

		/// <summary>Reads the file again whenever the folder has changed since the last read.</summary>
		static JObject Prefs {
			get {
				if (prefs == null || loadedFolder != folder) {
					loadedFolder = folder;
					prefs = new JObject();
					if (File.Exists(FilePath))
						using (var reader = new JsonTextReader(File.OpenText(FilePath)) { DateParseHandling = DateParseHandling.None })
							prefs = JObject.Load(reader);
				}
				return prefs;
			}
		}

		static JToken Get(string key, JTokenType type)
		{
			var token = Prefs[key];
			return token != null && token.Type == type ? token : null;
		}

		static void Set(string key, JToken value)
		{
			Prefs[key] = value;
			// Every Set and Delete writes the file at once; Unity keeps changes in memory and
			// writes them on Save or when the application quits.
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { var t = Get(key, JTokenType.Integer); return t == null ? defaultValue : (int)t; }
		public static float GetFloat(string key, float defaultValue = 0f) { var t = Get(key, JTokenType.Float); return t == null ? defaultValue : (float)t; }
		public static string GetString(string key, string defaultValue = "") { var t = Get(key, JTokenType.String); return t == null ? defaultValue : (string)t; }
		public static void SetInt(string key, int value) { Set(key, new JValue(value)); }
		public static void SetFloat(string key, float value) { Set(key, new JValue(value)); }
		public static void SetString(string key, string value) { Set(key, new JValue(value)); }
		public static bool HasKey(string key) { return Prefs[key] != null; }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(FilePath, Prefs.ToString(Formatting.Indented));
		}
	}
}
