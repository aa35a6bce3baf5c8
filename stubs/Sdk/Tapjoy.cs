// Stand-in for the Tapjoy SDK (namespace TapjoyUnity): Tapjoy and TJPlacement with their events.
// A placement's content is always available and shows nothing: ShowContent dismisses it at once. The
// currency balance starts at 0 and only a test raises it (Tapjoy.GrantPoints); GetCurrencyBalance
// answers through OnGetCurrencyBalanceResponse and SpendCurrency takes from it.
using System;
using UnityEngine;

namespace TapjoyUnity {
	public class Tapjoy {
		static int balance;

		public static event Action<string, int> OnGetCurrencyBalanceResponse;

		// Test hook: the user earned currency in the offerwall.
		public static void GrantPoints(int points) { balance += points; }

		internal static void ResetForTests() {
			balance = 0;
			OnGetCurrencyBalanceResponse = null;
		}

		public static void GetCurrencyBalance() {
			if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse("Points", balance);
		}

		public static void SpendCurrency(int amount) {
			if (amount >= 0 && amount <= balance) balance -= amount;
			Debug.Log("[Tapjoy] SpendCurrency " + amount + ", balance " + balance);
		}
	}

	public class TJPlacement {
		readonly string name;
		bool contentReady;

		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement> OnContentDismiss;

		TJPlacement(string name) { this.name = name; }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }

		internal static void ResetForTests() {
			OnRequestSuccess = null;
			OnContentDismiss = null;
		}

		public string GetName() { return name; }
		public bool IsContentAvailable() { return contentReady; }

		public void RequestContent() {
			contentReady = true;
			if (OnRequestSuccess != null) OnRequestSuccess(this);
		}

		public void ShowContent() {
			if (!contentReady) return;
			contentReady = false;
			Debug.Log("[Tapjoy] " + name + ": the content shows nothing and is dismissed");
			if (OnContentDismiss != null) OnContentDismiss(this);
		}
	}
}
