// Stand-in for Unity's Input and KeyCode: a key pressed by the player reads as down until the frame ends.
using System.Collections.Generic;

namespace UnityEngine {
	public class Input {
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

		// The player presses a key, runs one frame, then calls EndFrame.
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		public static void EndFrame() { pressed.Clear(); }
	}

	public enum KeyCode {
		None = 0,
		Backspace = 8,
		Escape = 27
	}
}
