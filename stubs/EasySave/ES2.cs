// Stand-in for Easy Save 2 (ES2, ES2Settings, ES2GlobalSettings, ES2FilenameData): typed Save, Load,
// LoadArray, LoadDictionary, Exists and Delete, kept per save location. The File and Resources
// locations are each one JSON file in Application.persistentDataPath (ES2_File.json,
// ES2_Resources.json), read when first needed and again whenever the data folder changes; the
// PlayerPrefs location keeps each value, as JSON text, in UnityEngine.PlayerPrefs under its name.
// An identifier is the name before '?'; what follows ("encrypt=true&password=...") is settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public class ES2Settings {
	public enum SaveLocation { File, PlayerPrefs, Resources }
}

public class ES2GlobalSettings {
	public static ES2Settings.SaveLocation defaultSaveLocation = ES2Settings.SaveLocation.File;
}

public class ES2FilenameData {
	public static string GetPersistentPath() { return Application.persistentDataPath; }
}

public class ES2 {
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
	static readonly Dictionary<ES2Settings.SaveLocation, Dictionary<string, JsonElement>> stores = new Dictionary<ES2Settings.SaveLocation, Dictionary<string, JsonElement>>();
	static string loadedFolder;

	public static void Save<T>(T param, string identifier) { Write(identifier, JsonSerializer.SerializeToElement(param, options)); }
	public static void Save<T>(T[] param, string identifier) { Write(identifier, JsonSerializer.SerializeToElement(param, options)); }
	public static void Save<TKey, TValue>(Dictionary<TKey, TValue> param, string identifier) { Write(identifier, JsonSerializer.SerializeToElement(param, options)); }

	public static T Load<T>(string identifier) { return Read(identifier).Deserialize<T>(options); }
	public static T[] LoadArray<T>(string identifier) { return Read(identifier).Deserialize<T[]>(options); }
	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) { return Read(identifier).Deserialize<Dictionary<TKey, TValue>>(options); }

	public static bool Exists(string identifier) {
		string name = Name(identifier);
		if (Location == ES2Settings.SaveLocation.PlayerPrefs) return PlayerPrefs.HasKey(name);
		return Store(Location).ContainsKey(name);
	}

	// Deleting the data folder itself (ES2FilenameData.GetPersistentPath() + "/") wipes the File location.
	public static void Delete(string identifier) {
		string name = Name(identifier);
		if (Path.IsPathRooted(name) && Path.GetFullPath(name).TrimEnd('/', '\\') == Path.GetFullPath(Application.persistentDataPath).TrimEnd('/', '\\')) {
			Store(ES2Settings.SaveLocation.File).Clear();
			Persist(ES2Settings.SaveLocation.File);
		} else if (Location == ES2Settings.SaveLocation.PlayerPrefs) {
			PlayerPrefs.DeleteKey(name);
			PlayerPrefs.Save();
		} else if (Store(Location).Remove(name)) {
			Persist(Location);
		}
	}

	// Forgets what was read, so the next call reads the files again (tests call it between runs).
	public static void Reload() {
		stores.Clear();
		loadedFolder = null;
	}

	static ES2Settings.SaveLocation Location { get { return ES2GlobalSettings.defaultSaveLocation; } }

	static string Name(string identifier) {
		int settings = identifier.IndexOf('?');
		return settings < 0 ? identifier : identifier.Substring(0, settings);
	}

	static Dictionary<string, JsonElement> Store(ES2Settings.SaveLocation location) {
		string folder = Application.persistentDataPath;
		if (folder != loadedFolder) {
			stores.Clear();
			loadedFolder = folder;
		}
		Dictionary<string, JsonElement> store;
		if (!stores.TryGetValue(location, out store)) {
			string path = StorePath(location);
			store = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
			stores[location] = store;
		}
		return store;
	}

	static string StorePath(ES2Settings.SaveLocation location) { return Path.Combine(loadedFolder, "ES2_" + location + ".json"); }

	static void Persist(ES2Settings.SaveLocation location) {
		Directory.CreateDirectory(loadedFolder);
		File.WriteAllText(StorePath(location), JsonSerializer.Serialize(stores[location]));
	}

	static void Write(string identifier, JsonElement value) {
		string name = Name(identifier);
		if (Location == ES2Settings.SaveLocation.PlayerPrefs) {
			PlayerPrefs.SetString(name, value.GetRawText());
			PlayerPrefs.Save();
			return;
		}
		Store(Location)[name] = value;
		Persist(Location);
	}

	// Like Easy Save, loading a name that was never saved throws.
	static JsonElement Read(string identifier) {
		string name = Name(identifier);
		if (Location == ES2Settings.SaveLocation.PlayerPrefs) {
			if (PlayerPrefs.HasKey(name)) return JsonSerializer.Deserialize<JsonElement>(PlayerPrefs.GetString(name));
		} else {
			JsonElement value;
			if (Store(Location).TryGetValue(name, out value)) return value;
		}
		throw new IOException("Easy Save: nothing is saved as \"" + name + "\" in the " + Location + " location.");
	}
}
