// Stand-in for Unity's Time: simulated time that moves by a fixed step per frame, scaled by timeScale.
namespace UnityEngine {
	public static class Time {
		internal const float step = 1f / 30f;   // one frame of simulated time
		internal static double timeD, unscaledD;
		static float scale = 1f;

		public static float time { get { return (float)timeD; } }
		public static float unscaledTime { get { return (float)unscaledD; } }
		public static float realtimeSinceStartup { get { return (float)unscaledD; } }
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTime); } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeScale {
			get { return scale; }
			set { scale = value < 0 ? 0 : value; }
		}
		internal static double levelLoadTime;

		// Called at the start of each frame.
		internal static void Advance() {
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * scale;
			unscaledD += step;
			timeD += deltaTime;
		}

		internal static void Reset() {
			timeD = unscaledD = levelLoadTime = 0;
			scale = 1f;
			deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
		}
	}
}
