/*
 * Drives the Tapjoy offerwall flow. A successful content request for offerwall_unit is shown, and
 * dismissing it queries the currency balance. A positive balance accepted by GivePointForUser is
 * logged and then spent.
 */
using UnityEngine;
using TapjoyUnity;

public class TapjoyHandler : MonoBehaviour
{
	void OnEnable()
	{
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
	}
	
	void OnDisable()
	{
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
	}
	
	public void HandleGetCurrencyBalanceResponse (string currencyName, int balance) {
        if(balance > 0 && BecomeOfferwallAds.Instance.GivePointForUser(balance)) {
            BecomeOfferwallAds.Instance.sendRetention("TapJoy", balance.ToString());
            // Spends exactly the amount that was paid out.
            Tapjoy.SpendCurrency(balance);
        }
    }

    /// <summary>
    /// tapjoy offerwall placement request success
    /// </summary>
    /// <param name="placement">Placement.</param>
    public void HandlePlacementRequestSuccess(TJPlacement placement) {
        // Content for other placements and empty responses is not shown.
        if(placement.IsContentAvailable() && placement.GetName() == "offerwall_unit") {
            placement.ShowContent();
        }
    }

    public void HandlePlacementContentDismiss(TJPlacement placement) {
		Tapjoy.GetCurrencyBalance();
	}
}
