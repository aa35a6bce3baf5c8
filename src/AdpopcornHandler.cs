/*
 * Pays out Adpopcorn offerwall rewards. When BecomeOfferwallAds raises its start event, the plugin
 * callbacks are wired up. Closing the offerwall page asks for pending rewards. Each reward
 * reported back is paid through GivePointForUser and then confirmed to the plugin with
 * didGiveRewardItem.
 */
using System;
using UnityEngine;
using IgaworksUnityAOS;
using UnityEngine.UI;

public class AdpopcornHandler : MonoBehaviour
{
	/// <summary>
	/// Key of the last reward that was paid out; it stays null until the first payout.
	/// </summary>
	private string oldRewardKey;

	void OnEnable() {
		BecomeOfferwallAds.Event_OfferwallStart += InitOfferwall;
	}

	void OnDisable() {
		BecomeOfferwallAds.Event_OfferwallStart -= InitOfferwall;
	}

	private void InitOfferwall() {
		IgaworksUnityPluginAOS.OnClosedOfferwallPage = this.mOnClosedOfferwallPage;
		IgaworksUnityPluginAOS.Common.setClientRewardEventListener();
		IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
		IgaworksUnityPluginAOS.OnGetRewardInfo = mOnGetRewardInfo;
	}

	void mOnClosedOfferwallPage() {
		IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();
	}

	void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey)
	{
		string strQuantity = quantity;

		// A quantity that is not an integer string makes int.Parse throw, so the reward is neither
		// paid nor confirmed.
		int amout = int.Parse(strQuantity);

		//중복 체크
		if(rewardkey.Equals(oldRewardKey)) {
			return;
		}
		
        // The key counts as handled only once the points were given.
        if(amout > 0 && BecomeOfferwallAds.Instance.GivePointForUser(amout)) {
            oldRewardKey = rewardkey;
            BecomeOfferwallAds.Instance.sendRetention("AdPopcorn", strQuantity);
            IgaworksUnityPluginAOS.Common.didGiveRewardItem(cv, rewardkey);
        }
	}
}
