// Stand-in for Unity's scene loading: scenes are built from the player's table of root objects.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	internal static class Scenes {
		internal class Root { public string name, tag; public Type[] components; }
		internal static readonly Dictionary<string, List<Root>> table = new Dictionary<string, List<Root>>();
		internal static readonly List<string> loaded = new List<string>();
		static readonly List<KeyValuePair<AsyncOperation, string>> pending = new List<KeyValuePair<AsyncOperation, string>>();
		static readonly List<AsyncOperation> additive = new List<AsyncOperation>();

		// The load happens at the start of the next frame; the operation is done then.
		internal static AsyncOperation Queue(string name, bool isAdditive) {
			AsyncOperation op = new AsyncOperation();
			pending.Add(new KeyValuePair<AsyncOperation, string>(op, name));
			if (isAdditive) additive.Add(op);
			return op;
		}

		internal static void RunPending() {
			foreach (KeyValuePair<AsyncOperation, string> p in pending.ToArray()) {
				pending.Remove(p);
				bool isAdditive = additive.Remove(p.Key);
				Load(p.Value, isAdditive);
				p.Key.isDone = true;
			}
		}

		// Builds the scene's roots: all objects and components first, then their placeholders, then they wake.
		internal static void Load(string name, bool isAdditive) {
			List<Root> roots;
			if (!table.TryGetValue(name, out roots)) {
				Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded: it is not in the player's scene table.");
				return;
			}
			if (!isAdditive) {
				World.DestroyLoaded();
				loaded.Clear();
			}
			loaded.Add(name);
			World.BeginBatch();
			try {
				List<Component> made = new List<Component>();
				Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
				foreach (Root r in roots) {
					int slash = r.name.LastIndexOf('/');
					GameObject go = new GameObject(r.name.Substring(slash + 1));
					go.placeholder = true;
					go.scene = name;
					if (slash > 0) go.transform.SetParent(named[r.name.Substring(0, slash)].transform, false);
					named[r.name] = go;
					if (r.tag != null) go.tag = r.tag;
					foreach (Type t in r.components) made.Add(World.Attach(go, t, false));
				}
				foreach (Component c in made) if (c != null) Placeholders.Fill(c);
			} finally {
				World.EndBatch();
			}
		}

		internal static void Clear() {
			loaded.Clear();
			pending.Clear();
			additive.Clear();
		}
	}
}
