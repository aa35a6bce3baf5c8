// Stand-in for Unity's GameObject: a named, tagged, activatable holder of components in a hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool placeholder;   // stands for an unwritten scene or prefab object (see Placeholders in DESIGN.md)
		internal bool asset;         // a prefab loaded by Resources.Load: runs no lifecycle
		internal bool keepOnLoad;    // DontDestroyOnLoad
		internal bool fromPrefab;    // an instantiated clone of a Resources prefab
		internal string scene;       // the scene whose root this is, or null
		internal bool toggled;       // SetActive was called on it (by the code or the start table): show lists it

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset) {
			this.name = name;
			this.asset = asset;
			tag = "Untagged";
			Transform t = new Transform();
			t.gameObject = this;
			this.components.Add(t);
			if (!asset) World.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; }
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false;
				return true;
			}
		}
		public void SetActive(bool value) { toggled = true; World.SetActive(this, value); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return World.AddComponent(this, componentType); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return World.AddMissing(this, type);
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) {
			foreach (Component c in World.InHierarchy(this, type, includeInactive)) return c;
			return activeInHierarchy || includeInactive ? World.AddMissing(this, type) : null;
		}
		public T[] GetComponents<T>() { return Cast<T>(World.OnObject(this, typeof(T))); }
		public T[] GetComponentsInChildren<T>() { return Cast<T>(World.InHierarchy(this, typeof(T), false)); }
		static T[] Cast<T>(IEnumerable<Component> found) {
			List<T> list = new List<T>();
			foreach (Component c in found) list.Add((T)(object)c);
			return list.ToArray();
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in World.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in World.LiveObjects()) if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
