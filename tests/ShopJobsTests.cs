/*
 * Checks what each shop and reward path grants, and that nothing is granted when the store, the
 * server or the player falls short. Main enters the main screen past the tutorial, where the
 * connection event has already given 10 jewels; that is why 10 recurs as the "nothing changed"
 * value. Buy opens one event-shop tab and confirms a purchase, and Again relaunches so tests can
 * see what survives a restart. Tests that depend on the server turn fields on the test server on
 * or off (TestAccepts, ClockOffset, EventFile) or call ServerDown, then compare user data with the
 * values from before.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 27, 28, 30, 31, 35 and 38: the event shop, the premium shop and purchase popup, the item
/// bag and potions, pets, the connection-time event and offerwall rewards.
/// </summary>
public class ShopJobsTests : GameTest
{
	static jUserData User { get { return MonoSingleton<jUserData>.inst; } }

	/// <summary>
	/// A new player past the tutorial, with jewels to spend and sea events off (a sea event closes the
	/// shop), on the main screen once the connection event's popup has closed.
	/// </summary>
	string Main(int jewels = 0)
	{
		// The callback passed in adds the requested jewels on top of the connection event's 10, so
		// Main(3000) starts with 3010.
		return EnterMainTutorialSeen("Tester", 9, true, () => User.addJewel(jewels, false));
	}

	/// <summary>A later launch: the start screen, then the main screen.</summary>
	string Again()
	{
		Restart();
		// Nine seconds cover the start screen's load into the main screen.
		return Run("tap jStartManager.clickedButton_Start", "wait 9", "show");
	}

	/// <summary>Opens the event shop at a tab, taps an item's buy button and says yes in the popup.</summary>
	string Buy(int tab, string method, string item)
	{
		// For example, Buy(5, "clickedButton_PurchasePosion", "Item_Posion6") opens tab 5, taps
		// that handler with Item_Posion6 and presses Ok.
		return Run("tap jMainManager.clickedButton_Premium", "tap jEventManager.clickedButton_Tab Tab" + tab,
			"tap jEventManager." + method + " " + item, "tap jSimplePopupManager.clickedButton_Ok", "show");
	}

	static int BlackPearls { get { return User.getBlackPearl(); } }

	[Fact]
	public void Job27_EventShopTabsSellFishermenPetsCaptainsPotionsAndBerriesForJewels()
	{
		Main(3000);
		long gold = User.getGold();

		Buy(2, "clickedButton_PurchaseSpecialFisherman", "Item_Special");
		// A one-second pause lets the first fisherman purchase finish before the master item is
		// bought.
		Run("wait 1");
		Buy(2, "clickedButton_PurchaseSpecialFishermanMaster", "object_Fisherman_MasterItem");
		Buy(3, "clickedButton_PurchasePet_Jewel", "object_Pet_Items1");
		Buy(4, "clickedButton_PurchaseCaptain", "object_Captain_Items2");
		Buy(5, "clickedButton_PurchasePosion", "Item_Posion6");
		string screen = Buy(6, "clickedButton_PurchaseBerry", "Item_Berry1");

		Assert.True(User.getSpecialFisherman_All()[0]);
		Assert.Equal(1, User.getMastersItemLevel(3));
		Assert.Equal(1, jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot));
		Assert.True(jPremiumItemManager.isPurchased_Captain(3));
		// The potion pack leaves twelve potions of type 2.
		Assert.Equal(12, User.getPosionCount(2));
		Assert.True(User.getGold() > gold);
		// 3010 - 300 (fisherman) - 100 (master) - 100 (pet) - 1120 (captain) - 300 (potions) - 10 (berries)
		Assert.Contains("label_Jewel: 1,080", screen);
	}

	[Fact]
	public void Job27_JewelsForRealMoneyAreUnpaidUntilTheStorePaysThenTheServerVerifiesThem()
	{
		Main();
		string screen = Run("tap jMainManager.clickedButton_Jewel", "tap jEventManager.clickedButton_PurchaseJewel Item_Jewel1", "wait 3", "show");
		// Without TestPays the store never pays, so the count stays at the event's 10 jewels.
		Assert.Contains("label_Jewel: 10", screen);
		Assert.Empty(AndroidInAppPurchaseManager.Instance.Inventory.Purchases);

		// With the store paying and the server accepting, both jewel packs are credited, taking
		// the total from 10 to 280.
		AndroidInAppPurchaseManager.TestPays = server.TestAccepts = true;
		Run("tap jEventManager.clickedButton_PurchaseJewel Item_Jewel2", "wait 3");
		screen = Run("tap jEventManager.clickedButton_PurchaseJewel Item_Jewel1", "wait 3", "show");

		Assert.Contains("label_Jewel: 280", screen);
		// The purchase inventory is empty after the credited purchases as well.
		Assert.Empty(AndroidInAppPurchaseManager.Instance.Inventory.Purchases);
	}

	[Fact]
	public void Job27_NoConsoleTapNorUnverifiedPurchaseGivesJewels()
	{
		Main();
		// Joins every path and file body under dataDir into one string, so any write to saved data
		// makes the before and after strings differ.
		Func<string> save = () => { string all = ""; foreach (string f in Directory.GetFiles(dataDir, "*", SearchOption.AllDirectories)) all += f + File.ReadAllText(f); return all; };
		string before = save();
		// Calls the jewel-granting handlers straight from the command line, including a
		// verification payload and an offerwall callback; none of them may change saved data.
		Run("tap jUserData.addJewel 5000 false", "tap BecomeInappManager.PurchaseVerification {\"productId\":\"gem_100000\"} gem_100000",
			"tap jCommonManager.purchaseSucceed gem_3000", "tap TnkHandler.onReturnQueryPoint 500");
		Assert.Equal(before, save());

		// The store pays but the server is not set to accept, so the purchase adds no jewels.
		AndroidInAppPurchaseManager.TestPays = true;
		Run("tap jMainManager.clickedButton_Jewel", "tap jEventManager.clickedButton_PurchaseJewel Item_Jewel1", "wait 5");
		Assert.Equal(10, User.getJewel());
	}

	[Fact]
	public void Job27_TooFewJewelsBuyNothing()
	{
		Main();
		Buy(5, "clickedButton_PurchasePosion", "Item_Posion5");
		string screen = Buy(3, "clickedButton_PurchasePet_BlackPearl", "object_Pet_Items0");

		// The closing bracket matches only a spawned popup's line, so this shows that neither
		// purchase reached its confirm step.
		Assert.DoesNotContain("jSimplePopupManager]", screen);
		// The single red potion is the one every new player starts with, and the ten event jewels
		// are untouched.
		Assert.Equal(1, User.getPosionCount(1));
		Assert.Equal(0, jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin));
		Assert.Equal(10, User.getJewel());
	}

	[Fact]
	public void Job27_FreePotionByAdGivesOnePotionPerAdAndCountsDownToTheNext()
	{
		Main();
		int green = User.getPosionCount(3);
		string screen = Run("tap jMainManager.clickedButton_ItemShop", "tap jEventManager.clickedButton_FreePosion", "show");

		Assert.Equal(green + 1, User.getPosionCount(3));
		// Claiming starts a 30-minute cooldown.
		Assert.Contains("label_Timer: 30:00", screen);
		// A minute later the prefix "29:0" matches 29:00 through 29:09, which leaves room for a
		// few seconds of timer drift.
		Assert.Contains("label_Timer: 29:0", Run("wait 60", "show"));
		Assert.True(jTimeData.getVideoAdTime() > DateTime.Now.AddMinutes(28));
	}

	[Fact]
	public void Job28_PremiumShopAndPurchasePopupSellForRealMoneyUnpaid()
	{
		Main();
		string screen = Run("tap jMainManager.clickedButton_Premium", "tap jPremiumItemManager.clickedButton_PurchaseTab_1 Buy1",
			"tap jPremiumItemManager.clickedButton_TabButton Tab2", "tap jPremiumItemManager.clickedButton_PurchaseTab_2 Buy1", "wait 3", "show");
		Assert.Contains("label_Tab1_FishermanName: 핑핑이", screen);

		// The purchase popup replaces the event shop instead of opening on top of it.
		screen = Run("tap jMainManager.showPurchasePopup", "show");
		Assert.Contains("jPurchasePopupManager", screen);
		Assert.DoesNotContain("jEventManager", screen);
		screen = Run("tap jPurchasePopupManager.clickedButton_PurchaseItem1", "wait 3", "show");

		Assert.DoesNotContain("jPurchasePopupManager", screen);
		// Unpaid real-money purchases grant no fisherman, no pet and no jewels.
		Assert.DoesNotContain(true, User.getSpecialFisherman_All());
		Assert.Equal(0, jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin));
		Assert.Equal(10, User.getJewel());
	}

	[Fact]
	public void Job28_PaidPremiumTabGivesTheFishermanAndJewelsAndOffersTheNext()
	{
		Main();
		AndroidInAppPurchaseManager.TestPays = server.TestAccepts = true;
		Run("tap jMainManager.clickedButton_Premium", "tap jPremiumItemManager.clickedButton_PurchaseTab_1 Buy1", "wait 3");
		string screen = Run("tap jMainManager.clickedButton_Premium", "show");

		Assert.True(User.getSpecialFisherman_All()[0]);
		// 30 jewels are the event's 10 plus those bundled with the tab, and the tab then offers
		// the next fisherman.
		Assert.Contains("label_Jewel: 30", screen);
		Assert.Contains("label_Tab1_FishermanName: 바니바니", screen);
	}

	[Fact]
	public void Job30_ItemBagUsesAPotionOnServerTimeAndBuysMore()
	{
		Main(100);
		string screen = Run("tap jMainManager.clickedButton_ItemBag", "tap jItemBagItem.clickedButton_UseItem", "show");

		Assert.Contains("빨간 물약을 복용했습니다", screen);
		// The red potion count drops from one to zero once the potion is used.
		Assert.Equal(0, User.getPosionCount(1));
		Assert.True(MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(1));

		Run("tap jItemBagItem.clickedButton_PurchaseItem", "tap jEventManager.clickedButton_PurchasePosion Item_Posion1", "tap jSimplePopupManager.clickedButton_Ok");
		Assert.Equal(1, User.getPosionCount(1));
	}

	[Fact]
	public void Job30_ThePotionEndsByServerTimeNotTheDeviceClock()
	{
		Main();
		Run("tap jItemBagItem.clickedButton_UseItem");
		Again();
		// The potion is still active after a relaunch.
		Assert.True(MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(1));

		// Moving only the server clock 31 minutes ahead ends the potion, so its timer runs on
		// server time.
		server.ClockOffset = TimeSpan.FromMinutes(31);
		Again();
		Assert.False(MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(1));
	}

	[Fact]
	public void Job30_WithoutTheServerNoPotionIsUsed()
	{
		Main();
		ServerDown();
		string screen = Run("tap jItemBagItem.clickedButton_UseItem", "show");

		// With no server the potion is refused with an error message and is neither spent nor
		// started.
		Assert.Contains("포션 기능을 정상적으로 적용할 수 없습니다", screen);
		Assert.Equal(1, User.getPosionCount(1));
		Assert.False(MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(1));
	}

	[Fact]
	public void Job31_PetRewardBubblesOnServerTimeAreClaimedByTapOrAfterAWhile()
	{
		Main(200);
		Buy(3, "clickedButton_PurchasePet_Jewel", "object_Pet_Items0");
		int shells = jUserData_Material.getMaterialCount(1);
		// The first pet's bubble is tapped twice and pays one shell.
		Run("tap jPet.clickedButton_Pet", "tap jPet.clickedButton_Pet", "wait 1");
		Assert.Equal(shells + 1, jUserData_Material.getMaterialCount(1));

		Buy(3, "clickedButton_PurchasePet_Jewel", "object_Pet_Items2");
		int pearls = BlackPearls;
		// The second pet pays a black pearl on its own after seven seconds.
		Run("wait 7");
		Assert.Equal(pearls + 1, BlackPearls);

		// None before the server's interval has passed, nor without the server.
		server.ClockOffset = TimeSpan.FromMinutes(10);
		Again();
		Assert.Equal(pearls + 1, BlackPearls);
		server.ClockOffset = TimeSpan.FromMinutes(21);
		Again();
		Assert.Equal(pearls + 2, BlackPearls);

		ServerDown();
		// Without the server, a relaunch shows a warning and pays nothing.
		Assert.Contains("펫 보상이 정상적으로 동작하지 않을 수 있습니다", Again());
		Assert.Equal(pearls + 2, BlackPearls);
	}

	[Fact]
	public void Job35_ConnectionEventRewardsOncePerEventKey()
	{
		Boot();
		// Marks the tutorial as seen so the first start goes straight to the main screen and its
		// event popup.
		User.setShownTutorial(true);
		string screen = Run("type jStartManager.Input_Name Tester", "tap jStartManager.nameFieldChanged",
			"tap jStartManager.clickedButton_Start", "wait 4", "show");
		Assert.Contains("접속 이벤트 보상\\n10,000베리\\n보석 10개\\n흑진주 5개", screen);
		Assert.Equal(10, User.getJewel());

		// A second launch under the same event key pays nothing more.
		Again();
		Assert.Equal(10, User.getJewel());

		string file = Path.Combine(dataDir, "event.json");
		// Rewrites the event file with a new key so the server reports a different event; the same
		// player is then paid again, reaching 20 jewels.
		File.WriteAllText(file, File.ReadAllText(server.EventFile).Replace("connect-event-1", "connect-event-2"));
		server.EventFile = file;
		Restart();
		Assert.Contains("접속 이벤트 보상", Run("tap jStartManager.clickedButton_Start", "wait 4", "show"));
		Assert.Equal(20, User.getJewel());
	}

	[Fact]
	public void Job35_NoEventRewardsOutsideTheWindowOrWithoutTheServer()
	{
		// About a thousand years of offset puts the server clock past any event window.
		server.ClockOffset = TimeSpan.FromDays(365 * 1000);
		Assert.DoesNotContain("접속 이벤트 보상", Main());
		Assert.Equal(0, User.getJewel());

		ServerDown();
		Assert.DoesNotContain("접속 이벤트 보상", Again());
		Assert.Equal(0, User.getJewel());
	}

	[Fact]
	public void Job38_OfferwallPointsBecomeJewelsOnce()
	{
		Main();
		// Four offerwalls hold 100, 50, 30 and 20 points, 200 in all, which become 200 jewels on
		// top of the event's 10.
		TnkAd.Plugin.GrantPoints(100);
		Nas.Plugin.GrantPoints(50);
		TapjoyUnity.Tapjoy.GrantPoints(30);
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.GrantPoints(20);

		Run("tap jMainManager.clickedButton_Jewel", "tap jEventManager.clickedButton_FreeCharge FreeCharge1",
			"tap jEventManager.clickedButton_FreeCharge FreeCharge2", "tap jEventManager.clickedButton_FreeCharge FreeCharge3",
			"tap jEventManager.clickedButton_FreeCharge FreeCharge4");
		string screen = Run("tap jEventManager.clickedButton_FreeCharge FreeCharge0", "show");
		Assert.Contains("label_Jewel: 210", screen);

		// Tapping again and relaunching leaves the total at 210, so the points are not converted
		// twice.
		Run("tap jEventManager.clickedButton_FreeCharge FreeCharge0", "tap jEventManager.clickedButton_FreeCharge FreeCharge3");
		Assert.Equal(210, User.getJewel());
		Restart();
		Assert.Equal(210, User.getJewel());
	}

	[Fact]
	public void Job38_NoPointsNoJewels()
	{
		Main();
		// With no points granted, the free-charge buttons leave the jewels at the event's 10.
		Run("tap jMainManager.clickedButton_Jewel", "tap jEventManager.clickedButton_FreeCharge FreeCharge2",
			"tap jEventManager.clickedButton_FreeCharge FreeCharge3", "tap jEventManager.clickedButton_FreeCharge FreeCharge4",
			"tap jEventManager.clickedButton_FreeCharge FreeCharge0");
		Assert.Equal(10, User.getJewel());
	}
}
