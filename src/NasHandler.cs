/*
 * Pays out Nas points. Closing the wall queries the user's balance, and a positive balance that
 * GivePointForUser accepts is then spent through purchaseItem and logged as retention.
 */
using UnityEngine;

public class NasHandler : Nas.EventHandler {
    
	public override void OnNASWallClose() {
        Nas.Plugin.Instance.getUserPoint();
	}
	
    public override void OnUserPointSuccess(int point, string unit) {		
        if (point > 0 && BecomeOfferwallAds.Instance.GivePointForUser(point)) {
            Nas.Plugin.Instance.purchaseItem("495", point);
            BecomeOfferwallAds.Instance.sendRetention("Nas", point.ToString());
        }
    }
}
