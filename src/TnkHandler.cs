/*
 * Pays out Tnk points from queryPoint results, which are requested when the app resumes and by
 * queryAllOfferwall.
 */
using UnityEngine;

public class TnkHandler : TnkAd.EventHandler
{
	/// <summary>
	/// The last amount paid but not yet confirmed as purchased. An equal query result is skipped
	/// until onReturnPurchaseItem resets this to 0.
	/// </summary>
	public int lastPoint = 0;
	
	public override void onReturnQueryPoint(int point) {
		if(lastPoint == point) {
			return;
		}
		
		if(point > 0 && BecomeOfferwallAds.Instance.GivePointForUser(point)) {
			lastPoint = point;
			BecomeOfferwallAds.Instance.sendRetention("TNK", point.ToString());
			TnkAd.Plugin.Instance.purchaseItem(point, "item01", handlerName);
		}
	}
	
	public override void onReturnPurchaseItem(long curPoint, long seqId) {
		lastPoint = 0;
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus) {
			TnkAd.Plugin.Instance.queryPoint(handlerName);
		}
	}
}
