// Stand-in for Unity's Component and Behaviour: parts attached to a GameObject; a Behaviour can be enabled.
namespace UnityEngine {
	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		/// <summary>
		/// With no owner set this gives null, whereas in Unity every component has a GameObject.
		/// </summary>
		public Transform transform { get { return owner == null ? null : owner.transform; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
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
	}
}
