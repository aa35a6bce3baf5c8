// Stand-in for NGUI's UIInput: a text field whose value, when it changes (by typing, i.e. the
// console player's `type`, or by the game's code), runs the onChange delegates with
// UIInput.current set to the field.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour {
	/// <summary>The field whose onChange delegates are running, else null.</summary>
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";

	public string value {
		get { return mValue; }
		set {
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			// As in NGUI, a change made by an onChange handler itself does not run the handlers again.
			if (current != null) return;
			current = this;
			try {
				EventDelegate.Execute(onChange);
			} finally {
				current = null;
			}
		}
	}
}
