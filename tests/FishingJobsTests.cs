/*
 * Drives the game through the test harness and checks jobs 11-14 and 16. Each test enters the main
 * screen by one of three helpers (the full tutorial, the tutorial with sea events off, or a saved
 * player arranged through a callback), then sends Run commands such as "tap", "wait" and "show"
 * and asserts on the returned screen text and on the player's data read through User. Catches are
 * random, so WaitForBubble polls the fishermen in 0.1 s of simulated time until a bubble's picture
 * matches a predicate. Some tests also widen odds or slow the boat by setting game values directly
 * before waiting.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Main screen jobs 11-14 and 16: auto-fishing and its bubbles, the voyage, the fishery, the fishing
/// upgrades and the material transformer.
/// </summary>
public class FishingJobsTests : GameTest
{
	/// <summary>
	/// A new player enters the main screen and plays the first voyage's tutorial through to the
	/// playable main screen (menus enabled, fishermen fishing); returns the screen.
	/// </summary>
	protected string EnterMainPastTutorial()
	{
		EnterMain();
		return PlayTutorial();
	}

	/// <summary>
	/// A getter rather than a stored field, so each use reads the singleton instance of that
	/// moment, not one held from before the screen was entered.
	/// </summary>
	static jUserData User { get { return MonoSingleton<jUserData>.inst; } }

	/// <summary>As EnterMainPastTutorial, with the sea events switched off on the start screen (long waits stay calm).</summary>
	string EnterCalmMainPastTutorial()
	{
		// The start screen's button is tapped before StartVoyage, so the sea events are already
		// off when the voyage and its tutorial begin.
		Boot();
		Run("tap jStartManager.clickedButton_Event button_Event");
		StartVoyage("Tester", 4);
		return PlayTutorial();
	}

	/// <summary>A player whose tutorial is done (the game's own mark), sea events off, with what arrange saves, enters main.</summary>
	string EnterCalmMainAs(Action<jUserData> arrange)
	{
		// The lambda puts off arrange until the harness calls it, so it works on the jUserData
		// instance of that moment rather than one read now.
		return EnterMainTutorialSeen("Tester", 10, true, () => arrange(User));
	}

	/// <summary>Waits until a fisherman shows a bubble whose picture matches; returns that fisherman's object name.</summary>
	static string WaitForBubble(float seconds, string what, Predicate<string> picture)
	{
		// Checks about ten times per simulated second, e.g. up to roughly 400 checks for 40 s; the
		// first matching fisherman in FindObjectsOfType order wins.
		for (float t = 0; t < seconds; t += 0.1f) {
			foreach (jFisherMan f in UnityEngine.Object.FindObjectsOfType<jFisherMan>())
				if (f.object_Bubble.activeSelf && picture(f.sprite_BubbleItem.spriteName)) return f.name;
			Player.Wait(0.1f);
		}
		// Assert.Fail throws, so the return below only gives the compiler a value on every path.
		Assert.Fail("no " + what + " bubble in " + seconds + " s");
		return null;
	}

	// A normal fish of the first net (1-4), or a material.
	static bool Fish(string picture) { return picture.Length == 5 && picture.StartsWith("fish"); }
	/// <summary>
	/// Fish accepts a five-letter name such as "fish3" but not "fish22" (six letters, the tuna
	/// picture used below); Catch also takes any name starting with "material".
	/// </summary>
	static bool Catch(string picture) { return Fish(picture) || picture.StartsWith("material"); }

	static jFisherMan Fisher(string name) { return GameObject.Find(name).GetComponent<jFisherMan>(); }

	static int CatchCount() { return User.getCatchCount(); }

	// ---- job 11: the main screen and auto-fishing

	[Fact]
	public void Job11_MainScreenSetsUpAndFishermenCatchAsTimePasses()
	{
		string screen = EnterMainPastTutorial();
		Assert.Contains("label_Name: Tester", screen);
		// The new player starts with one fisherman.
		Assert.Contains("label_FishingCount: 1명", screen);
		Assert.True(Find<jMainManager>().enableMenuButton);
		int before = CatchCount();

		// Thirty simulated seconds of auto-fishing must raise the count on their own, before any
		// bubble is tapped.
		Run("wait 30");
		int waited = CatchCount();
		string bubble = WaitForBubble(40, "fish or material", Catch);
		// The bubble is checked in the dump's own layout: two-space indented fields, with the
		// sprite line directly after the shown bubble.
		Assert.Contains("  object_Bubble: (shown)\n  sprite_BubbleItem: " + Fisher(bubble).sprite_BubbleItem.spriteName + "\n", Run("show"));
		// One Run taps the bubble by "object/Component.method" path and then dumps the screen; the
		// asserts below read that dump.
		screen = Run("tap " + bubble + "/jFisherMan.clickedButton_Bubble", "show");

		Assert.DoesNotContain("object_Bubble", screen);
		Assert.DoesNotContain("sprite_BubbleItem", screen);
		Assert.True(waited > before, "nothing caught in 30 s");
		Assert.True(CatchCount() > waited, "the tapped fish was not caught");
		// The percent label uses integer division: 57 caught of a 200 maximum gives 5700 / 200 =
		// 28%.
		Assert.Contains("label_FisheryPercent: " + CatchCount() * 100 / User.getMaxCatchCount() + "%", screen);
	}

	[Fact]
	public void Bubbles_FullFisheryHoldsTheCatchAndBouncesOnTap()
	{
		EnterCalmMainAs(u => { });
		// Tops the fishery up to its maximum, e.g. 37 caught of 100 adds 63 of fish 1.
		User.addFishCount(1, User.getMaxCatchCount() - CatchCount());
		string fisher = WaitForBubble(20, "fish or material", Catch);

		string screen = Run("tap " + fisher + "/jFisherMan.clickedButton_Bubble", "show");
		Assert.Contains("어장이 가득 찼습니다", screen);
		// Thirty seconds later the count is still capped and the bubble stays up rather than
		// vanishing.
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

		// The treasure bubble is left untapped; 5.2 s later its timeout has hidden it and no
		// treasure screen has opened.
		string fisher = WaitForBubble(60, "treasure", p => p == "treasure");
		Run("wait 5.2");
		Assert.False(Fisher(fisher).object_Bubble.activeSelf);
		Assert.Null(Find<jTreasureManager>());

		fisher = WaitForBubble(120, "special fish", p => p == "fish23" || p == "fish24" || p == "fish25");
		// The picture name carries the fish index: "fish23" minus its first four letters leaves
		// 23.
		int index = int.Parse(Fisher(fisher).sprite_BubbleItem.spriteName.Substring(4));
		Run("tap " + fisher + "/jFisherMan.clickedButton_Bubble");
		Assert.Equal(1, User.getFishCount(index));

		fisher = WaitForBubble(60, "tuna", p => p == "fish22");
		Run("tap " + fisher + "/jFisherMan.clickedButton_Bubble");
		// Its five-second timeout goes with the tap, and cannot resolve the next bubble.
		Assert.False(Fisher(fisher).IsInvoking("clickedButton_Bubble"));
		string screen = Run("wait 1", "show");
		Assert.Contains("[jTunaAuctionManager]", screen);
	}

	[Fact]
	public void Bubbles_TappedSpecialMaterialIsGrantedOnceNotAgainAtItsTimeout()
	{
		// Issue 14 item 6: the timeout of a tapped special-material bubble used to grant it again.
		// The white sea (boat level 15 shows its button), eight fishermen and a high voyage level
		// with the office's first item make the rare bubble come within minutes; a slow boat keeps
		// the next island (back to the blue sea) away meanwhile.
		EnterCalmMainAs(u => {
			u.setFishBoatLevel(15); u.setFisherManLevel(8); u.setFisheryLevel(16); u.setLevel(60); u.setDistance(378);
			for (int i = 0; i < 3; i++) jOfficeManager.addOfficeItemLevel(1);
		});
		User.setFishBoatSpeed(20);
		// Sails into the white sea and gives the move three seconds before waiting for a bubble.
		Run("tap jMainManager.clickedButton_MoveUp_White", "wait 3");

		string fisher = WaitForBubble(700, "white sea material", p => p.StartsWith("white_material"));
		// "white_material" is fourteen letters long, so "white_material3" yields index 3.
		int index = int.Parse(Fisher(fisher).sprite_BubbleItem.spriteName.Substring(14));
		// Tapped late, so its 5-second timeout comes before the next bubble.
		Run("wait 4.3", "tap " + fisher + "/jFisherMan.clickedButton_Bubble");
		Assert.Equal(1, jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea(index));
		Run("wait 1");
		// 4.3 s plus this 1 s passes the bubble's five-second timeout, so a second grant would
		// show up here.
		Assert.Equal(1, jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea(index));
	}

	// ---- job 12: the voyage

	[Fact]
	public void Job12_VoyageReachesAnIslandGivesItsRewardsAndGoesOn()
	{
		EnterCalmMainPastTutorial();
		int lottery = User.getLottery();
		// After 90 s the map shows 0.5 km; 95 s more reach the first island.
		Assert.Contains("label_Map_Distance: 0.5km", Run("wait 90", "show"));

		string island = Run("wait 95", "show");
		Assert.Contains("label_IslandName: 1번째 섬", island);
		Assert.Contains("label_Desc1: 동쪽 바다의첫 번째 보물과\\n복권 1장을 획득하였습니다!", island);
		// The island grants one puzzle piece and one more lottery ticket.
		Assert.Equal(1, User.getPuzzle());
		Assert.Equal(lottery + 1, User.getLottery());

		// The letter is read, then its confirm, the reward box and a final confirm lead on to map
		// level 2 and the puzzle screen.
		string letter = Run("tap jAppellationManager.clickedButton_StoryBottle", "wait 1", "show");
		Assert.True(Find<jAppellationManager>().object_Story.activeSelf);
		Assert.Contains("label_Title: 1번째 편지", letter);
		Assert.Contains("label_Story: 1번째 섬에", letter);
		string after = Run("tap jAppellationManager.clickedButton_Confirm", "tap jAppellationManager.clickedButton_RewardBox",
			"tap jAppellationManager.clickedButton_Confirm", "wait 1", "show");
		Assert.Contains("label_Map_Level: Lv.2", after);
		Assert.Contains("[jPuzzleManager]", after);
		Assert.Contains("label_Lottery: " + (lottery + 1), after);
		float distance = User.getDistance();
		// Twenty more seconds must add distance, so the voyage goes on after the island.
		Run("wait 20");
		Assert.True(User.getDistance() > distance, "the voyage stopped");
	}

	// ---- job 13: the fishery

	[Fact]
	public void Job13_FisheryShowsTheCatchSellsOneSellsAllAndUpgradesWithGoldAndMaterial()
	{
		EnterCalmMainPastTutorial();
		Run("wait 60");
		// Five fish of index 2 make sure the "Fishery_Fish_02" row exists to be sold.
		User.addFishCount(2, 5);
		string screen = Run("tap jMainManager.clickedButton_Fishery", "show");
		Assert.Contains("label_FisheryCurrent: 현재 포획량 : " + CatchCount(), screen);
		Assert.Contains("label_name: [45360b]정어리 [ff0000]" + User.getFishCount(2) + "[-]마리[-]", screen);

		long gold = User.getGold();
		// The price label has thousands separators, e.g. "1,250" parses to 1250.
		long price = long.Parse(GameObject.Find("Fishery_Fish_02").GetComponent<jFisheryItem>().label_price.text,
			System.Globalization.NumberStyles.AllowThousands);
		Run("tap Fishery_Fish_02/jFisheryItem.clickedButton_Sale");
		Assert.Equal(0, User.getFishCount(2));
		Assert.Equal(gold + price, User.getGold());

		Run("tap jFisheryManager.clickedButton_saleAll");
		// Index 0 is skipped, and the fish the quest currently asks for may be kept by sell-all,
		// so its count is not checked.
		for (int i = 1; i < jUserData.Fish_Index_Max; i++)
			if (i != MonoSingleton<jQuestManager>.inst.getRequestIndex()) Assert.Equal(0, User.getFishCount(i));
		Assert.True(User.getGold() > gold + price, "sell all paid nothing");

		// Level 3 takes 3,000 gold and 3 shells.
		User.addMaterialCount(1, 3 - User.getMaterialCount(1));
		gold = User.getGold();
		screen = Run("tap jFisheryManager.clickedButton_Upgrade", "tap jFisheryManager.clickedButton_Upgrade_Gold",
			"tap jFisheryManager.clickedButton_Upgrade_Material", "show");
		Assert.Equal(3, User.getFisheryLevel());
		Assert.Equal(gold - 3000, User.getGold());
		Assert.Equal(0, User.getMaterialCount(1));
		Assert.Contains("label_FisheryLevel: Lv.3", screen);
		Assert.Contains("label_FisheryMax: 최대 포획량 : 300", screen);
	}

	[Fact]
	public void Fishery_MarketPriceChangesEvery30SecondsAndIsSavedUnderItsOwnKeys()
	{
		EnterCalmMainAs(u => { });
		Run("tap jMainManager.clickedButton_Fishery");
		float[] fish = User.getMarketPrice(false, true);
		Func<string> units = () => string.Join(" ", Array.ConvertAll(Find<jFisheryManager>().fisheryItem_Fish, row => row.label_unitPrice.text));
		string shown = units();

		// 29 s keeps the first prices; 2 s more crosses the 30-second mark and they must change.
		Run("wait 29");
		Assert.Equal(fish, User.getMarketPrice(false, true));
		Run("wait 2");
		Assert.NotEqual(fish, User.getMarketPrice(false, true));
		// The material prices come as one value per material index.
		Assert.Equal(jUserData.Material_Index_Max, User.getMarketPrice(true, true).Length);
		Assert.NotEqual(shown, units());
		// Issue 14 item 4: the first prices were also saved under the bare key, which nothing reads.
		Assert.False(ES2.Exists("UserData_Fishery_MarketPrice"));
	}

	[Fact]
	public void Fishery_UpgradeWithJewelsAfterConfirmingAndShortOfGoldMaterialOrJewelsNothingChanges()
	{
		EnterCalmMainAs(u => { });
		// Adding the negative of the current amount brings gold and jewels to zero.
		User.addGold(-User.getGold());
		User.addJewel(-User.getJewel());
		Run("tap jMainManager.clickedButton_Fishery", "tap jFisheryManager.clickedButton_Upgrade",
			"tap jFisheryManager.clickedButton_Upgrade_Gold", "tap jFisheryManager.clickedButton_Upgrade_Jewel");
		// With nothing to pay, neither the second upgrade step nor a confirmation popup opens.
		Assert.False(Find<jFisheryManager>().object_FisheryUpgrade_Sub2.activeSelf);
		Assert.Null(Find<jSimplePopupManager>());

		User.addGold(1000);
		// Gold alone opens the second step, but without material the level and the 1,000 gold stay
		// as they were.
		Run("tap jFisheryManager.clickedButton_Upgrade_Gold", "tap jFisheryManager.clickedButton_Upgrade_Material");
		Assert.True(Find<jFisheryManager>().object_FisheryUpgrade_Sub2.activeSelf);
		Assert.Equal(1, User.getFisheryLevel());
		Assert.Equal(1000, User.getGold());

		User.addJewel(15);
		// Jewels ask for confirmation first; only the popup's OK upgrades, leaving 15 - 10 = 5
		// jewels.
		string screen = Run("tap jFisheryManager.clickedButton_Upgrade_Jewel", "show");
		Assert.Contains("어장을 구매하시겠습니까?", screen);
		Assert.Equal(1, User.getFisheryLevel());
		Run("tap jSimplePopupManager.clickedButton_Ok");
		Assert.Equal(2, User.getFisheryLevel());
		Assert.Equal(5, User.getJewel());
		Assert.Equal(200, User.getMaxCatchCount());
	}

	// ---- job 14: fishing upgrades

	[Fact]
	public void Job14_FishermanWithGoldNetWithMaterialBaitWithJewels()
	{
		EnterCalmMainPastTutorial();
		// After the tutorial: the connection event's 10,000 gold and 10 jewels, and 2 shells.
		long gold = User.getGold();
		int shells = User.getMaterialCount(1);
		string screen = Run("tap jMainManager.clickedButton_Fishing", "show");
		Assert.Contains("label_TabName0: 어부", screen);

		// Button1 picks the fisherman; its gold purchase costs 1,000 and sends out a second
		// fisherman.
		screen = Run("tap jFishingManager.clikcedButton_Manufacture Button1", "tap jFishingManager.clikcedButton_Gold", "show");
		Assert.Equal(2, User.getFisherManLevel());
		Assert.Equal(gold - 1000, User.getGold());
		Assert.Contains("label_FishingCount: 2명", screen);
		Assert.True(GameObject.Find("fisherMan_Normal1") != null, "the second fisherman is not out");

		// The net costs another 1,000 gold plus 2 shells, hence the 2,000 total taken from the
		// starting gold.
		Run("tap jFishingManager.clikcedButton_Manufacture Button2", "tap jFishingManager.clikcedButton_Gold",
			"tap jFishingManager.clikcedButton_Material");
		Assert.Equal(2, User.getFishNetLevel());
		Assert.Equal(shells - 2, User.getMaterialCount(1));
		Assert.Equal(gold - 2000, User.getGold());

		int jewels = User.getJewel();
		// Bait is paid in jewels and needs the popup's OK; it takes 10.
		screen = Run("tap jFishingManager.clikcedButton_Manufacture Button3", "tap jFishingManager.clikcedButton_Jewel",
			"tap jSimplePopupManager.clickedButton_Ok", "show");
		Assert.Equal(2, User.getBaitLevel());
		Assert.Equal(jewels - 10, User.getJewel());
		Assert.Contains("label_TabLevel2: Lv.2", screen);
	}

	[Fact]
	public void Fishing_ShortOfGoldMaterialOrJewelsNothingIsBought()
	{
		EnterCalmMainAs(u => { });
		User.addGold(-User.getGold());
		User.addJewel(-User.getJewel());
		// With no gold or jewels neither payment buys a level, and no popup opens.
		Run("tap jMainManager.clickedButton_Fishing",
			"tap jFishingManager.clikcedButton_Manufacture Button1", "tap jFishingManager.clikcedButton_Gold",
			"tap jFishingManager.clikcedButton_Jewel");
		Assert.Equal(1, User.getFisherManLevel());
		Assert.Null(Find<jSimplePopupManager>());

		User.addGold(1000);
		// 1,000 gold without enough shells still leaves the net at level 1 and the gold untouched.
		Run("tap jFishingManager.clikcedButton_Manufacture Button2", "tap jFishingManager.clikcedButton_Gold",
			"tap jFishingManager.clikcedButton_Material");
		Assert.Equal(1, User.getFishNetLevel());
		Assert.Equal(1000, User.getGold());
	}

	// ---- job 16: the material transformer

	[Fact]
	public void Job16_TransformerTurnsMaterialsIntoTheNextOneByOneOrAll()
	{
		EnterCalmMainPastTutorial();
		// Sets the shells to exactly 14.
		User.addMaterialCount(1, 14 - User.getMaterialCount(1));
		int seaweed = User.getMaterialCount(2);
		long gold = User.getGold();
		string screen = Run("tap jMainManager.clickedButton_MatTransformer", "show");
		Assert.Contains("label_Title: 재료 변환기", screen);
		Assert.Contains("label_count: 14개", screen);

		// One transform takes 5 shells and 100 gold for one seaweed: 14 becomes 9.
		Run("tap transformerItems0/jMatTransformerItem.clickedButton_Transform");
		Assert.True(Find<jMatTransformerItem>().object_AllButton.activeSelf, "no button to turn all");
		Assert.Equal(9, User.getMaterialCount(1));
		Assert.Equal(seaweed + 1, User.getMaterialCount(2));
		Assert.Equal(gold - 100, User.getGold());

		// Turn-all converts as many fives as fit: 9 shells give one more seaweed and leave 4, for
		// another 100 gold.
		Run("tap transformerItems0/jMatTransformerItem.clickedButton_TransformAll");
		Assert.Equal(4, User.getMaterialCount(1));
		Assert.Equal(seaweed + 2, User.getMaterialCount(2));
		Assert.Equal(gold - 200, User.getGold());
	}

	[Fact]
	public void Transformer_RowsAreBuiltFromMaterialDataAndNeedEnoughMaterialAndGold()
	{
		EnterCalmMainAs(u => { });
		User.addGold(-User.getGold());
		User.addMaterialCount(1, 5);
		string screen = Run("tap jMainManager.clickedButton_MatTransformer", "show");
		// Each row's text is built from the material data, giving the cost in material and gold
		// and the material it makes.
		Assert.Contains("label_desc: 조개 껍대기 5개와 100베리를 사용해서\\n미역 1개를 얻을 수 있습니다.", screen);
		Assert.Contains("label_desc: 사파이어 5개와 1,300베리를 사용해서\\n루비 1개를 얻을 수 있습니다.", screen);

		// With no gold the transform does nothing and the 5 shells stay.
		Run("tap transformerItems0/jMatTransformerItem.clickedButton_Transform");
		Assert.Equal(5, User.getMaterialCount(1));
		// Now the gold is there but only 4 shells remain, so the transform fails again and the 100
		// gold stays.
		User.addGold(100);
		User.addMaterialCount(1, -1);
		Run("tap transformerItems0/jMatTransformerItem.clickedButton_Transform");
		Assert.Equal(4, User.getMaterialCount(1));
		Assert.Equal(100, User.getGold());
	}
}
