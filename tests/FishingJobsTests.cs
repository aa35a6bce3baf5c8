using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Main screen jobs 11-14 and 16: auto-fishing and its bubbles, the voyage, the fishery, the fishing
/// upgrades and the material transformer.
/// </summary>
public class FishingJobsTests : GameTest
{
	// The first voyage's tutorial as its fingers ask: the fish and the material bubble of the first
	// fisherman, the fishery (sell all, upgrade, gold, material, close), steps 9 and 10 pass by
	// themselves, the transformer (row 1, close), then step 14 ends it and starts the game.
	static readonly string[] TutorialSteps = {
		"tap defaultFisherMan/jFisherMan.clickedButton_Bubble",
		"wait 3", "tap defaultFisherMan/jFisherMan.clickedButton_Bubble",
		"wait 3", "tap jMainManager.clickedButton_Fishery",
		"wait 2", "tap jFisheryManager.clickedButton_saleAll",
		"wait 2", "tap jFisheryManager.clickedButton_Upgrade",
		"wait 2", "tap jFisheryManager.clickedButton_Upgrade_Gold",
		"wait 2", "tap jFisheryManager.clickedButton_Upgrade_Material",
		"wait 2", "tap jPopupMenuManager.clickedButton_ClosePopupMenu",
		"wait 10", "tap jMainManager.clickedButton_MatTransformer",
		"wait 2", "tap jMatTransformerItem.clickedButton_Transform",
		"wait 2", "tap jPopupMenuManager.clickedButton_ClosePopupMenu",
		"wait 6", "show" };

	/// <summary>
	/// A new player enters the main screen and plays the first voyage's tutorial through to the
	/// playable main screen (menus enabled, fishermen fishing); returns the screen.
	/// </summary>
	protected string EnterMainPastTutorial()
	{
		EnterMain();
		return Run(TutorialSteps);
	}

	static jUserData User { get { return MonoSingleton<jUserData>.inst; } }

	/// <summary>As EnterMainPastTutorial, with the sea events switched off on the start screen (long waits stay calm).</summary>
	string EnterCalmMainPastTutorial()
	{
		Boot();
		Run("tap jStartManager.clickedButton_Event EventButton", "type jStartManager.Input_Name Tester",
			"tap jStartManager.nameFieldChanged", "tap jStartManager.clickedButton_Start", "wait 4");
		return Run(TutorialSteps);
	}

	/// <summary>A player whose tutorial is done (the game's own mark), sea events off, with what arrange saves, enters main.</summary>
	string EnterCalmMainAs(Action<jUserData> arrange)
	{
		Boot();
		User.setShownTutorial(true);
		arrange(User);
		return Run("tap jStartManager.clickedButton_Event EventButton", "type jStartManager.Input_Name Tester",
			"tap jStartManager.nameFieldChanged", "tap jStartManager.clickedButton_Start", "wait 4", "show");
	}

	/// <summary>Waits until a fisherman shows a bubble with one of these pictures; returns that fisherman's object name.</summary>
	static string WaitForBubble(float seconds, params string[] pictures)
	{
		for (float t = 0; t < seconds; t += 0.1f) {
			foreach (jFisherMan f in UnityEngine.Object.FindObjectsOfType<jFisherMan>())
				if (f.object_Bubble.activeSelf && Array.IndexOf(pictures, f.sprite_BubbleItem.spriteName) >= 0) return f.name;
			Player.Wait(0.1f);
		}
		Assert.Fail("no bubble " + string.Join(" ", pictures) + " in " + seconds + " s");
		return null;
	}

	static readonly string[] Fish = { "fish1", "fish2", "fish3", "fish4" };

	static jFisherMan Fisher(string name) { return GameObject.Find(name).GetComponent<jFisherMan>(); }

	static int CatchCount() { return User.getCatchCount(); }

	// ---- job 11: the main screen and auto-fishing

	[Fact]
	public void Job11_MainScreenSetsUpAndFishermenCatchAsTimePasses()
	{
		string screen = EnterMainPastTutorial();
		Assert.Contains("label_Name: Tester", screen);
		Assert.Contains("label_FishingCount: 1명", screen);
		Assert.True(Find<jMainManager>().enableMenuButton);
		int before = CatchCount();

		Run("wait 30");
		int waited = CatchCount();
		string bubble = WaitForBubble(20, Fish);
		screen = Run("tap " + bubble + "/jFisherMan.clickedButton_Bubble", "show");

		Assert.True(waited > before, "nothing caught in 30 s");
		Assert.True(CatchCount() > waited, "the tapped fish was not caught");
		Assert.Contains("label_FisheryPercent: " + CatchCount() * 100 / User.getMaxCatchCount() + "%", screen);
	}

	[Fact]
	public void Bubbles_FullFisheryHoldsTheCatchAndBouncesOnTap()
	{
		EnterCalmMainAs(u => { });
		User.addFishCount(1, User.getMaxCatchCount() - CatchCount());
		string fisher = WaitForBubble(20, Fish);

		string screen = Run("tap " + fisher + "/jFisherMan.clickedButton_Bubble", "show");
		Assert.Contains("어장이 가득 찼습니다", screen);
		Run("wait 30");

		Assert.Equal(User.getMaxCatchCount(), CatchCount());
		Assert.True(Fisher(fisher).object_Bubble.activeSelf, "the bubble waits for room");
	}

	[Fact]
	public void Bubbles_RareCatchesTreasureTimesOutSpecialFishIsKeptTunaOpensTheAuction()
	{
		EnterCalmMainAs(u => u.setFisherManLevel(8));
		// The treasure radar's multiplier (the ghost shop sets it) widens the tuna, treasure and
		// special fish bands so that they come up within a minute.
		jUserDefine.ghostShopItemValue_Treasure = 392f;

		string fisher = WaitForBubble(60, "treasure");
		Run("wait 5.2");
		Assert.False(Fisher(fisher).object_Bubble.activeSelf);
		Assert.Null(Find<jTreasureManager>());

		fisher = WaitForBubble(120, "fish23", "fish24", "fish25");
		int index = int.Parse(Fisher(fisher).sprite_BubbleItem.spriteName.Substring(4));
		Run("tap " + fisher + "/jFisherMan.clickedButton_Bubble");
		Assert.Equal(1, User.getFishCount(index));

		fisher = WaitForBubble(60, "fish22");
		string screen = Run("tap " + fisher + "/jFisherMan.clickedButton_Bubble", "wait 1", "show");
		Assert.Contains("[jTunaAuctionManager]", screen);
	}

	[Fact]
	public void Bubbles_TappedSpecialMaterialIsGrantedOnceNotAgainAtItsTimeout()
	{
		// Issue 14 item 6: the timeout of a tapped special-material bubble used to grant it again.
		// The white sea (boat level 15 shows its button), eight fishermen and a high voyage level
		// with the office's first item make the rare bubble come within minutes.
		EnterCalmMainAs(u => {
			u.setFishBoatLevel(15); u.setFisherManLevel(8); u.setFisheryLevel(16); u.setLevel(60); u.setDistance(378);
			for (int i = 0; i < 3; i++) jOfficeManager.addOfficeItemLevel(1);
		});
		Run("tap jMainManager.clickedButton_MoveUp_White", "wait 3");

		string fisher = WaitForBubble(250, "white_material1", "white_material2", "white_material3", "white_material4", "white_material5", "white_material6");
		int index = int.Parse(Fisher(fisher).sprite_BubbleItem.spriteName.Substring(14));
		// Tapped late, so its 5-second timeout comes before the next bubble.
		Run("wait 4.3", "tap " + fisher + "/jFisherMan.clickedButton_Bubble");
		Assert.Equal(1, jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea(index));
		Run("wait 1");
		Assert.Equal(1, jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea(index));
	}
}
