// Stand-in for Unity's Resources and TextAsset: data files from src/Resources, blank placeholder prefabs and sprites.
using System;
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		readonly string content;
		public TextAsset(string text) { content = text ?? ""; }
		public string text { get { return content; } }
		public override string ToString() { return content; }
	}

	public static class Resources {
		static readonly string[] extensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance) {
			Type type = systemTypeInstance ?? typeof(Object);
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset))) {
				string file = FindFile(path);
				return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = last };
			}
			if (type == typeof(GameObject)) return World.MakePrefab(path, last);
			// Any other asset (a Sprite...) is a blank one named after the path.
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return null;
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = last;
			return asset;
		}

		static string FindFile(string path) {
			string[] roots = { Path.Combine(AppContext.BaseDirectory, "Resources"), Path.Combine("src", "Resources") };
			foreach (string root in roots)
				foreach (string ext in extensions) {
					string f = Path.Combine(root, path + ext);
					if (File.Exists(f)) return f;
				}
			return null;
		}
	}
}
