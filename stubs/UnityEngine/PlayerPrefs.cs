// Stand-in for Unity's PlayerPrefs: int and string settings by key, kept in PlayerPrefs.json in
// Application.persistentDataPath (read when first needed, written at each change).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public class PlayerPrefs {
		class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Data {
			get {
				if (store == null) {
					string path = FilePath;
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				}
				return store;
			}
		}

		// Forgets what was read, so the next call reads the file of the current data folder.
		internal static void Reload() { store = null; }

		static void Write() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}

		// A key holds one value of one type, as in Unity.
		static void Remove(string key) {
			Data.ints.Remove(key);
			Data.strings.Remove(key);
		}

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Write(); }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Write(); }

		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Write(); }
		public static void DeleteAll() { store = new Store(); Write(); }
		public static void Save() { Write(); }
	}
}
