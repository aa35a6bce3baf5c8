// Stand-in for the IGAWorks SDK (namespace IgaworksUnityAOS): IgaworksUnityPluginAOS with Common,
// LiveOps, Adpopcorn and Adbrix, and its reward delegates. Analytics calls are only logged. The
// Adpopcorn offerwall shows nothing and closes (OnClosedOfferwallPage). Its rewards start at none and
// only a test adds one (Adpopcorn.GrantPoints); getClientPendingRewardItems hands each pending reward
// to OnGetRewardInfo and didGiveRewardItem settles it.
using System.Collections.Generic;
using UnityEngine;

namespace IgaworksUnityAOS {
	/// <summary>
	/// Rewards and the offerwall close reach the game only through the static delegates, and only
	/// after the matching set...EventListener call; without it, getClientPendingRewardItems and
	/// openOfferwall stay silent. A pending reward is handed out again on every query, with a fixed
	/// campaign key and name, until didGiveRewardItem names its cv and key.
	/// </summary>
	public class IgaworksUnityPluginAOS {
		public delegate void callbackClosedOfferwallPage();
		public delegate void callbackGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey);

		public static callbackClosedOfferwallPage OnClosedOfferwallPage;
		public static callbackGetRewardInfo OnGetRewardInfo;

		class Reward {
			public string key;
			public string cv;
			public int quantity;
		}

		static readonly List<Reward> pending = new List<Reward>();
		static int rewardsGranted;
		static bool rewardListener;
		static bool offerwallListener;

		static void Log(string call) { Debug.Log("[IGAWorks] " + call); }

		internal static void ResetForTests() {
			pending.Clear();
			rewardListener = false;
			offerwallListener = false;
			OnClosedOfferwallPage = null;
			OnGetRewardInfo = null;
		}

		public static void InitPlugin() { Log("InitPlugin"); }

		public static class Common {
			public static void startApplication() { Log("startApplication"); }
			public static void startSession() { Log("startSession"); }
			public static void endSession() { Log("endSession"); }
			public static void setUserId(string userId) { Log("setUserId " + userId); }
			public static void setClientRewardEventListener() { rewardListener = true; }

			public static void getClientPendingRewardItems() {
				if (!rewardListener || OnGetRewardInfo == null) return;
				foreach (Reward reward in pending.ToArray()) {
					OnGetRewardInfo("campaign", "Adpopcorn", reward.quantity.ToString(), reward.cv, reward.key);
				}
			}

			public static void didGiveRewardItem(string cv, string rewardkey) {
				pending.RemoveAll(reward => reward.key == rewardkey && reward.cv == cv);
				Log("didGiveRewardItem " + rewardkey);
			}
		}

		public static class LiveOps {
			public static void initialize() { Log("LiveOps.initialize"); }
			public static void resume() { Log("LiveOps.resume"); }
		}

		public static class Adpopcorn {
			// Test hook: the user earned a reward of that many points in the offerwall.
			public static void GrantPoints(int points) {
				rewardsGranted++;
				Reward reward = new Reward();
				reward.key = "reward" + rewardsGranted;
				reward.cv = "cv" + rewardsGranted;
				reward.quantity = points;
				pending.Add(reward);
			}

			public static void setSensorLandscapeEnable(bool enable) { Log("setSensorLandscapeEnable " + enable); }
			public static void setAdpopcornOfferwallEventListener() { offerwallListener = true; }

			public static void openOfferwall() {
				Log("openOfferwall: the offerwall shows nothing and closes");
				if (offerwallListener && OnClosedOfferwallPage != null) OnClosedOfferwallPage();
			}
		}

		public static class Adbrix {
			public static void firstTimeExperience(string name) { Log("Adbrix.firstTimeExperience " + name); }
			public static void firstTimeExperience(string name, string param) { Log("Adbrix.firstTimeExperience " + name + " " + param); }
			public static void buy(string name) { Log("Adbrix.buy " + name); }
			public static void buy(string name, string param) { Log("Adbrix.buy " + name + " " + param); }
			public static void retention(string name) { Log("Adbrix.retention " + name); }
			public static void retention(string name, string param) { Log("Adbrix.retention " + name + " " + param); }
		}
	}
}
