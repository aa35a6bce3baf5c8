using UnityEngine;
using Xunit;

public class StartScreenTests : GameTest
{
	[Fact]
	public void Job01_BootReachesTheStartScreenAndFetchesTheProducts()
	{
		string screen = Boot();

		Assert.Contains("scenes: scBase, scCommon, scStart", screen);
		Assert.Contains("Input_Name: []", screen);
		Assert.True(SA_Singleton<BecomeInappManager>.Instance.ProductList.Count > 0);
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
