// Stand-in for Unity's Application: scene loading from the player's table, quitting, URLs (the game leaves
// for the page and comes back) and the data folder.
using System;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static AsyncOperation LoadLevelAsync(string levelName) { return Scenes.Queue(levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Scenes.Queue(levelName, true); }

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
	}
}
