// Stand-in for Unity's Transform: parent and children, local position/rotation/scale and a simple world position.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent {
			get { return parentT; }
			set { SetParent(value); }
		}
		// Reparenting keeps the local values (the world position follows the new parent).
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == this) return;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			World.ParentChanged(this);
		}

		public void DetachChildren() { foreach (Transform c in new List<Transform>(children)) c.SetParent(null); }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public bool IsChildOf(Transform p) {
			for (Transform t = this; t != null; t = t.parentT) if (t == p) return true;
			return false;
		}

		// Finds a child by name or path ("a/b"); on a placeholder the missing child is made.
		public Transform Find(string n) {
			Transform t = this;
			foreach (string part in n.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.children) if (!c.destroyed && c.name == part) { found = c; break; }
				if (found == null) {
					if (!t.gameObject.placeholder) return null;
					found = World.PlaceholderChild(t.gameObject, part).transform;
				}
				t = found;
			}
			return t;
		}

		public Vector3 lossyScale {
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set {
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public Quaternion rotation { get { return parentT == null ? localRotation : parentT.rotation * localRotation; } }

		// Translate moves along the object's own axes, in world units, like Unity.
		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
	}
}
