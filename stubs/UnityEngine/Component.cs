// Stand-in for Unity's Component and Behaviour: parts attached to a GameObject; a Behaviour can be enabled.
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner == null ? null : owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string tag) { return owner.tag == tag; }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				World.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
	}
}
