// Stand-in for Unity's Screen, SleepTimeout and GUI: a fixed portrait phone screen; no immediate-mode GUI
// is ever touched, so its buttons are never clicked.
namespace UnityEngine {
	public sealed class Screen {
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public class GUI {
		public static bool Button(Rect position, string text) { return false; }
	}
}
