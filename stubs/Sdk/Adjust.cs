// Stand-in for the Adjust analytics SDK (namespace com.adjust.sdk): Adjust.trackEvent and AdjustEvent.
// A tracked event is only logged.
using UnityEngine;

namespace com.adjust.sdk {
	public class AdjustEvent {
		internal readonly string eventToken;
		internal double revenue;
		internal string currency;

		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

		public void setRevenue(double amount, string currency) {
			revenue = amount;
			this.currency = currency;
		}
	}

	public class Adjust {
		public static void trackEvent(AdjustEvent adjustEvent) {
			Debug.Log("[Adjust] trackEvent " + adjustEvent.eventToken + (adjustEvent.currency == null ? "" : ", revenue " + adjustEvent.revenue + " " + adjustEvent.currency));
		}
	}
}
