// Stand-in for the scenes and prefabs that are not written: a game script added to a placeholder object gets
// its empty serialized fields of engine-object types filled, as if the scene had set them (see DESIGN.md),
// active or not and carrying the scripts that the player's table gives for the field, or the value it gives;
// an object that the table names (Player.Part) carries the scripts and values the table gives it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
	internal static class Placeholders {
		static readonly Assembly stubs = typeof(Object).Assembly;
		static readonly List<Component> filling = new List<Component>();

		internal static bool IsGameType(Type t) { return t.Assembly != stubs; }

		internal static void Fill(Component c) {
			foreach (KeyValuePair<Type, string> p in Player.PartsOf(c.gameObject.name))
				if (p.Key == c.GetType()) SetValues(c, p.Value);
			if (!IsGameType(c.GetType()) || filling.Count > 12) return;
			filling.Add(c);
			try {
				for (Type t = c.GetType(); t != null && IsGameType(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!Serialized(f) || c.destroyed) continue;
						object value;
						if (Player.ValueOf(t, f.Name, out value)) { f.SetValue(c, value); continue; }
						Type ft = f.FieldType;
						if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType())) {
							Array old = f.GetValue(c) as Array;
							if (old != null && old.Length > 0) continue;
							Type et = ft.GetElementType();
							int n = Player.ArrayLengthOf(c.GetType(), t, f.Name);
							Array arr = Array.CreateInstance(et, n);
							for (int i = 0; i < n; i++) arr.SetValue(Make(c, et, f.Name + i, false), i);
							f.SetValue(c, arr);
						} else if (typeof(Object).IsAssignableFrom(ft) && (f.GetValue(c) as Object) == null) {
							Object made = Make(c, ft, f.Name, true);
							if (made != null) f.SetValue(c, made);
							GameObject child = made is Component ? ((Component)made).gameObject : made as GameObject;
							if (child != null && child.transform.parent == c.transform) Player.SetUpField(c.GetType(), t, f.Name, child);
						}
					}
			} finally {
				filling.Remove(c);
			}
		}

		// The scripts the player's table gives an object of this name (Player.Part).
		internal static void AddParts(GameObject go) {
			foreach (KeyValuePair<Type, string> p in Player.PartsOf(go.name)) go.GetComponent(p.Key);
		}

		static void SetValues(Component c, string values) {
			foreach (string pair in values.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				FieldInfo f = Player.FindField(c.GetType(), pair.Substring(0, eq));
				f.SetValue(c, System.Convert.ChangeType(pair.Substring(eq + 1), f.FieldType, CultureInfo.InvariantCulture));
			}
		}

		// Serialized as Unity does: public, or marked [SerializeField]; not static, readonly or [NonSerialized].
		internal static bool Serialized(FieldInfo f) {
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsStatic;
		}

		// What a scene would have put in the field: a child object, a child with the component, the game
		// script already loaded (for a single field) or a blank asset.
		static Object Make(Component owner, Type type, string name, bool shareLoaded) {
			GameObject go = owner.gameObject;
			if (type == typeof(GameObject)) return World.PlaceholderChild(go, name);
			if (type == typeof(Transform)) return World.PlaceholderChild(go, name).transform;
			if (typeof(Component).IsAssignableFrom(type)) {
				if (type.IsAbstract || type == typeof(Component)) return null;
				if (shareLoaded && IsGameType(type)) {
					Component loaded = Loaded(type, go);
					if (loaded != null) return loaded;
				}
				return World.PlaceholderChild(go, name).GetComponent(type);
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}

		// A live one (or, while a prefab is filled, one being filled), not among the placeholders this object made.
		static Component Loaded(Type type, GameObject filled) {
			foreach (Component c in World.LiveComponents(type, true))
				if (!Below(c, filled)) return c;
			foreach (Component c in filling)
				if (type.IsInstanceOfType(c) && !Below(c, filled)) return c;
			return null;
		}

		static bool Below(Component c, GameObject go) {
			return c.gameObject != go && c.transform.IsChildOf(go.transform);
		}
	}
}
