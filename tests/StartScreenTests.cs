/*
 * Boots from scLogo, recording each change of loaded scenes until scStart appears, then checks
 * that billing initialises and a jewel price appears after waiting; separately, enters the main
 * screen with a nickname and checks it is shown and stored.
 */
using UnityEngine;
using Xunit;

public class StartScreenTests : GameTest
{
	[Fact]
	public void Job01_BootGoesFromTheLogoToTheStartScreenAndFetchesTheProducts()
	{
		// Each change of the scenes on screen, frame by frame, up to the start screen.
		Player.Load("scLogo");
		string seen = "";
		// Runs at most 90 frames, 0.03 seconds apart, stopping once scStart is recorded.
		for (int frame = 0; frame < 90 && !seen.EndsWith("scStart\n"); frame++, Run("wait 0.03")) {
			string scenes = Run("show").Split('\n')[0] + "\n";
			// A scene list is added only when it differs from the last one.
			if (!seen.EndsWith(scenes)) seen += scenes;
		}
		Assert.Equal("scenes: scLogo\nscenes: scBase\nscenes: scBase, scCommon\nscenes: scBase, scCommon, scStart\n", seen);

		BecomeInappManager billing = SA_Singleton<BecomeInappManager>.Instance;
		Assert.False(billing.IsInited);
		Assert.Equal("", BecomeOfferwallAds.Instance.GetProductCost(jUserData.IAP_KEY_JEWEL[0]));
		Run("wait 3");
		Assert.True(billing.IsInited);
		Assert.NotEqual("", BecomeOfferwallAds.Instance.GetProductCost(jUserData.IAP_KEY_JEWEL[0]));
	}

	[Fact]
	public void Job02_NewPlayerRegistersANicknameAndEntersTheMainScreen()
	{
		string screen = EnterMain("Captain");

		Assert.Contains("scMain", screen);
		Assert.Contains("label_Name: Captain", screen);
		Assert.Equal("Captain", MonoSingleton<jUserData>.inst.getName());
	}
}
