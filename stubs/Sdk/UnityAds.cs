// Stand-in for Unity Ads (namespace UnityEngine.Advertisements): Advertisement, ShowOptions and
// ShowResult. Once initialized an ad is always ready, and a shown ad plays to its end at once: the
// result callback gets Finished before Show returns. Before initialization, Show answers Failed.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		static bool initialized;

		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }

		internal static void ResetForTests() { initialized = false; }

		public static void Initialize(string appId) {
			initialized = true;
			Debug.Log("[UnityAds] Initialize " + appId);
		}

		public static bool IsReady() { return initialized; }

		public static void Show(string zoneId = null, ShowOptions options = null) {
			ShowResult result = IsReady() ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("[UnityAds] Show: " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
