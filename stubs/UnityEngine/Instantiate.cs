// Stand-in for Unity's Object.Instantiate: clones an object with its children and components; the copies
// get the serialized field values, references inside the cloned hierarchy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Cloner {
		internal static Object Instantiate(Object original) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			if (src == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
			World.BeginBatch();
			try {
				GameObject root = CloneTree(src, map, made);
				root.name = src.name + "(Clone)";
				root.fromPrefab = src.asset;
				foreach (KeyValuePair<Component, Component> pair in made)
					CopyFields(pair.Key, pair.Value, map, !Placeholders.IsGameType(pair.Key.GetType()));
				return comp != null ? map[comp] : root;
			} finally {
				World.EndBatch();
			}
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> made) {
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			go.placeholder = src.placeholder;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[st] = t;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = World.Attach(go, c.GetType(), false);
				if (copy is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				map[c] = copy;
				made.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.destroyed) CloneTree(child.gameObject, map, made).transform.SetParent(t, false);
			return go;
		}

		// Game scripts copy their serialized fields (as Unity does); stand-in components copy all their state.
		// Lists and arrays are copied one level deep; engine objects inside the clone are remapped.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool allFields) {
			for (Type t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (allFields ? f.IsInitOnly : !Placeholders.Serialized(f) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object mapped;
			if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : value;
			Array arr = value as Array;
			if (arr != null) {
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Plain class instances are shared between original and copy here; Unity deep-copies
			// serializable ones.
			return value;
		}
	}
}
