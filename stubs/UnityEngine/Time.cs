// Stand-in for Unity's Time: simulated time that moves by a fixed step per frame, scaled by timeScale.
namespace UnityEngine {
	public static class Time {
		internal const float step = 1f / 30f;   // one frame of simulated time
		internal static double timeD;
		static float scale = 1f;

		public static float time { get { return (float)timeD; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale {
			get { return scale; }
			set { scale = value < 0 ? 0 : value; }
		}

		// Called at the start of each frame.
		internal static void Advance() {
			frameCount++;
			deltaTime = step * scale;
			timeD += deltaTime;
		}

		internal static void Reset() {
			timeD = 0;
			scale = 1f;
			deltaTime = 0;
			frameCount = 0;
		}
	}
}
