// Not a stand-in for an SDK: the one call that puts the static state of the Easy Save and SDK
// stand-ins back as at start, for the next test (billing unpaid, offerwall balances at 0, no
// listeners, ads uninitialized, saves read again from the data folder, default save location File).
// Test hooks: AndroidInAppPurchaseManager.TestPays, TnkAd.Plugin.GrantPoints, Nas.Plugin.GrantPoints,
// TapjoyUnity.Tapjoy.GrantPoints, IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.GrantPoints.
public static class TestHooks {
	public static void Reset() {
		AndroidInAppPurchaseManager.ResetForTests();
		TnkAd.Plugin.ResetForTests();
		Nas.Plugin.ResetForTests();
		TapjoyUnity.Tapjoy.ResetForTests();
		TapjoyUnity.TJPlacement.ResetForTests();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.ResetForTests();
		UnityEngine.Advertisements.Advertisement.ResetForTests();
		ES2GlobalSettings.defaultSaveLocation = ES2Settings.SaveLocation.File;
		ES2.Reload();
	}
}
