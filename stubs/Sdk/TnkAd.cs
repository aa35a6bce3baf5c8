// Stand-in for the Tnk offerwall SDK (namespace TnkAd): Plugin.Instance and EventHandler. The ad list
// shows nothing. The user's point balance starts at 0 and only a test raises it (Plugin.GrantPoints);
// queryPoint and purchaseItem answer, as the SDK does by a message to the named handler object,
// through the virtual callbacks of the TnkAd.EventHandler on the active object of that name.
using UnityEngine;

namespace TnkAd {
	public class Plugin : OfferwallPlugin<Plugin> {
		long purchases;

		public void initInstance() { Debug.Log("[Tnk] initInstance"); }
		public void applicationStarted() { Debug.Log("[Tnk] applicationStarted"); }
		public void setUserName(string userName) { Debug.Log("[Tnk] setUserName " + userName); }
		public void showAdList() { Debug.Log("[Tnk] showAdList: the ad list opens and shows nothing"); }

		public void queryPoint(string handlerName) {
			EventHandler handler = Handler(handlerName);
			if (handler != null) handler.onReturnQueryPoint(points);
		}

		// Spends cost points; a negative sequence id answers that the balance was too small.
		public void purchaseItem(int cost, string itemName, string handlerName) {
			long seqId = -1;
			if (cost > 0 && cost <= points) {
				points -= cost;
				seqId = ++purchases;
			}
			Debug.Log("[Tnk] purchaseItem " + itemName + " for " + cost + ": seqId " + seqId + ", " + points + " points left");
			EventHandler handler = Handler(handlerName);
			if (handler != null) handler.onReturnPurchaseItem(points, seqId);
		}

		static EventHandler Handler(string handlerName) {
			GameObject target = GameObject.Find(handlerName);
			EventHandler handler = target == null ? null : target.GetComponent<EventHandler>();
			if (handler == null) Debug.Log("[Tnk] no handler object named " + handlerName);
			return handler;
		}
	}

	public class EventHandler : MonoBehaviour {
		public string handlerName { get { return gameObject.name; } }

		public virtual void onReturnQueryPoint(int point) { }
		public virtual void onReturnPurchaseItem(long curPoint, long seqId) { }
		public virtual void onClose(int type) { }
		public virtual void onFailure(int errCode) { }
		public virtual void onLoad() { }
		public virtual void onShow() { }
	}
}
