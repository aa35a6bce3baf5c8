// Stand-in for Unity's Application: scene loading from the player's table, quitting, URLs (the game leaves
// for the page and comes back) and the data folder.
using System;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application {
		public static AsyncOperation LoadLevelAsync(string levelName) { return Scenes.Queue(levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Scenes.Queue(levelName, true); }
		public static string loadedLevelName { get { return Scenes.lastLoaded; } }

		public static void Quit() { Player.quitRequested = true; }
		public static void OpenURL(string url) {
			Console.Error.WriteLine("OpenURL: " + url);
			Player.OpenedUrls.Add(url);
			Player.Leave();
		}

		// The data folder: GAME_DATA_DIR, else ../data from the working directory; created when missing.
		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "../data" : dir);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
	}
}
