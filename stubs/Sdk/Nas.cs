// Stand-in for the NAS offerwall SDK (namespace Nas): Plugin.Instance and EventHandler. Opening the
// wall shows nothing and closes it. The user's point balance starts at 0 and only a test raises it
// (Plugin.GrantPoints); the SDK answers the Nas.EventHandler on the active object named in init.
using UnityEngine;

namespace Nas {
	public class Plugin : OfferwallPlugin<Plugin> {
		string handlerName;

		public void init(bool isTestMode, string userId, string handlerName) {
			this.handlerName = handlerName;
			Debug.Log("[Nas] init " + userId + ", handler " + handlerName);
		}

		public void open(string userId) {
			Debug.Log("[Nas] open: the wall shows nothing and closes");
			EventHandler handler = Handler();
			if (handler != null) handler.OnNASWallClose();
		}

		public void getUserPoint() {
			EventHandler handler = Handler();
			if (handler != null) handler.OnUserPointSuccess(points, "point");
		}

		public void purchaseItem(string itemId, int point) {
			if (point > 0 && point <= points) {
				points -= point;
				Debug.Log("[Nas] purchaseItem " + itemId + " for " + point + ", " + points + " points left");
			} else {
				Debug.Log("[Nas] purchaseItem " + itemId + " for " + point + ": not enough points");
			}
		}

		EventHandler Handler() {
			GameObject target = handlerName == null ? null : GameObject.Find(handlerName);
			EventHandler handler = target == null ? null : target.GetComponent<EventHandler>();
			if (handler == null) Debug.Log("[Nas] no handler object named " + handlerName);
			return handler;
		}
	}

	public class EventHandler : MonoBehaviour {
		public virtual void OnNASWallClose() { }
		public virtual void OnUserPointSuccess(int point, string unit) { }
	}
}
