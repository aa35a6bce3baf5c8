// Stand-in for Unity's Object: names, destroyed-means-null comparison, Destroy, Find and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId = 1;
		readonly int id = nextId++;
		string objectName = "";
		internal bool destroyed;   // really destroyed: compares equal to null
		internal bool doomed;      // Destroy was called; it happens at the end of the frame

		public string name {
			get { Component c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : objectName; }
			set { Component c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else objectName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return this == (o as Object) && (o is Object || o == null); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { World.Destroy(obj, 0f); }
		public static void DontDestroyOnLoad(Object target) { World.KeepOnLoad(target); }

		/// <summary>
		/// This looks only at components, where Unity also finds GameObjects and other objects of
		/// the type.
		/// </summary>
		public static Object FindObjectOfType(Type type) {
			foreach (Component c in World.LiveComponents(type, false)) return c;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (Component c in World.LiveComponents(typeof(T), false)) found.Add(c as T);
			return found.ToArray();
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
