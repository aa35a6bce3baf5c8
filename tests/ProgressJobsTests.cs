/*
 * Each test plays the game from a fresh boot by sending text commands to the runner and then
 * checks two things: the "show" screen dump and the jUserData singleton. Most tests begin with
 * Voyage, which boots the game, plays the tutorial and lands on the main screen. The test then
 * writes user data directly, such as boat level, puzzle count, jewels or potions, to reach the
 * condition under test without playing up to it. UseTicket, OpenCells and OfferTheBoat wrap
 * command sequences that several tests share. Assertions match substrings of the dump, where
 * widgets print as "name: value" and spawned prefabs as "Object_X(Clone) [Manager]".
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 22-26, 34 and 36: gold turtle and fever, quests, puzzle, lottery, ghost shop, mid-check
/// popups and the first voyage's tutorial, played from the start.
/// </summary>
public class ProgressJobsTests : GameTest
{
	/// <summary>
	/// Reads MonoSingleton inst on every access rather than caching it, so after a Restart the
	/// tests use whatever instance inst holds at that time.
	/// </summary>
	static jUserData User { get { return MonoSingleton<jUserData>.inst; } }

	/// <summary>A new player enters the main screen (after toggles on the start screen, e.g. "Event") and plays the tutorial.</summary>
	string Voyage(params string[] toggles)
	{
		// Toggles are tapped on the start screen before the name is entered, so they are in effect
		// for the whole voyage.
		Boot();
		// The toggle name supplies both the handler and its button argument: "Event" becomes "tap
		// jStartManager.clickedButton_Event button_Event".
		foreach (string t in toggles) Run("tap jStartManager.clickedButton_" + t + " button_" + t);
		StartVoyage("Tester", 4);
		string screen = PlayTutorial();
		// Dismisses the simple popup still open after the tutorial, so the caller's first tap
		// reaches the main screen.
		Run("tap jSimplePopupManager.clickedButton_Ok");
		// The screen returned is the one PlayTutorial ended on, captured before the popup was
		// dismissed.
		return screen;
	}

	// ---- 36: tutorial, beginner guide, review

	[Fact]
	public void Job36_TutorialLeadsTheFirstVoyageThenGuideTipsFollow()
	{
		Boot();
		// Typing the name by hand instead of calling Voyage lets the test read the tutorial's
		// opening line right after the start tap, four seconds in.
		Assert.Contains("label_Ment: 말풍선을 터치해서 물고기를 낚으세요.", Run("tap jStartManager.clickedButton_Event button_Event",
			"type jStartManager.Input_Name Tester", "tap jStartManager.nameFieldChanged", "tap jStartManager.clickedButton_Start", "wait 4", "show"));

		string screen = PlayTutorial();

		Assert.Contains("label_Ment: 게임 중 궁금한 점이 있다면", screen);
		// Playing the tutorial leaves the fishery at level 2 and sets the shown-tutorial flag.
		Assert.Equal(2, User.getFisheryLevel());
		Assert.True(User.getShownTutorial());
		// Waits 80 seconds so the beginner guide can replace the tutorial's last line with a tip
		// read from the BiginnerGuideMent XML.
		string tip = Run("wait 80", "show");
		// A tip, or now and then a coupon quiz question in red.
		Assert.True(XmlParser.Read<GuideMent>("BiginnerGuideMent").Any(g => tip.Contains("label_Ment: " + g.ment)) || tip.Contains("label_Ment: [ff0000]"));
		Restart();
		// No name is typed on this launch, and the start tap alone enters the main screen.
		Run("tap jStartManager.clickedButton_Start", "wait 4");
		// On this later launch the tutorial is not replayed and the menu buttons are usable at
		// once.
		Assert.False(Find<jTutorialManager>().isTutorial);
		Assert.True(Find<jMainManager>().enableMenuButton);
	}

	[Fact]
	public void NoGuideTipsWhenTheGuideIsTurnedOff()
	{
		// The Guide toggle is tapped along with Event, which switches guide tips off for this
		// voyage.
		Voyage("Event", "Guide");

		// Eighty seconds later the tutorial's closing line is still on screen, so no tip replaced
		// it.
		Assert.Contains("label_Ment: 게임 중 궁금한 점이 있다면", Run("wait 80", "show"));
	}

	[Fact]
	public void ReviewPromptAtTheThirdBoatOpensTheStorePage()
	{
		Voyage("Event");
		BuildBoat();
		// Voyage plus two BuildBoat calls reach the third boat, and the prompt appears on that
		// second build.
		string screen = BuildBoat();
		Assert.Contains("Object_Review(Clone) [jReviewManager]", screen);

		// The store page opens; the player comes back to the game and the prompt is done.
		Assert.DoesNotContain("Object_Review", Run("tap jReviewManager.ClickedButton_reviewOk", "show"));

		// Player.OpenedUrls records each URL the game asked to open, so the store page can be
		// checked without a device.
		Assert.Contains(Player.OpenedUrls, u => u.Contains("play.google.com/store/apps/details"));
		// The shown-review flag is set, so another boat build brings no prompt.
		Assert.True(User.getShownReview());
		Assert.DoesNotContain("Object_Review", BuildBoat());
	}

	// ---- 22: gold turtle, fever time, special fisherman

	[Fact]
	public void Job22_GoldTurtleOnTheThirdCatchStartsFeverTime()
	{
		// No toggles are passed, so Event is left as it started.
		Voyage();
		GameObject turtle = Find<jMainManager>().object_Button_GoldTurtle;
		Assert.False(turtle.activeSelf);
		// The gold turtle button is hidden at first and shows after 40 seconds of fishing.
		Assert.Contains("object_Button_GoldTurtle: (shown)", Run("wait 40", "show"));
		// The green potion's faster fishing outlasts the fever.
		User.addPosion(3, 1);
		// itemBagItems2 is the bag's third slot, which holds the green potion added just above.
		Run("tap jMainManager.clickedButton_ItemBag", "tap itemBagItems2/jItemBagItem.clickedButton_UseItem", "wait 1", "tap jItemBagManager.clickedButton_CloseItemBag");
		jFisherManManager fishermen = Find<jFisherManManager>();
		// Fishing speed is recorded while the potion is active, so after the fever it can be
		// compared with the potion speed and not the base speed.
		float potionSpeed = fishermen.fishingSpeed;

		// Tapping the turtle starts the fever, and the screen is read eight seconds into it.
		string fever = Run("tap jMainManager.clickedButton_GoldTurtle", "wait 8", "show");

		Assert.Contains("Object_FeverTime(Clone) [jFeverTimeManager]", fever);
		// The substring starts at the fever window so only its own counter is checked; the
		// trailing newline keeps "label_Count: 0" from matching counts such as 10.
		Assert.DoesNotContain("label_Count: 0\n", fever.Substring(fever.IndexOf("Object_FeverTime")));		// fish caught in the fever
		// The fever speeds the whole game up through Time.timeScale, which is back to 1 once the
		// window closes 20 seconds later.
		Assert.Equal(1.8f, Time.timeScale);
		string after = Run("wait 20", "show");
		Assert.DoesNotContain("Object_FeverTime", after);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(potionSpeed, fishermen.fishingSpeed);
		Assert.True(MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(3));
	}

	[Fact]
	public void SpecialFishermanComesAboardAndItsButtonOpensTheShop()
	{
		Voyage();
		jMainManager main = Find<jMainManager>();
		// Calls showGoldTurtle directly with 110, which here shows the special-character button
		// and the first special fisherman.
		Call<jMainManager>("showGoldTurtle", 110);
		Assert.True(main.object_Button_SpecialCharacter.activeSelf);
		Assert.True(main.object_SpecialCharacter[0].activeSelf);

		// The button opens the event shop and hides itself.
		string shop = Run("tap jMainManager.clickedButton_SpecialChar", "show");

		Assert.Contains("Object_EventShop(Clone) [jEventManager]", shop);
		Assert.False(main.object_Button_SpecialCharacter.activeSelf);
	}

	// ---- 23: quests

	[Fact]
	public void Job23_QuestLineOnePaysForTheRequestedFishAndAdvances()
	{
		Voyage("Event");
		jQuestManager quests = MonoSingleton<jQuestManager>.inst;
		// The exclamation mark on quest button 0 marks a quest ready to take.
		Assert.True(quests.questButtons[0].object_ExclamationMark.activeSelf);
		Assert.Contains("label_Name: 늙은 어부", Run("tap jMainManager.clickedButton_Quest1", "show"));
		// Next, then Button2, accepts the quest; the requested fish index is set only from this
		// point on.
		Run("tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
		int fish = quests.getRequestIndex(), had = User.getFishCount(fish);
		// The doubled backslash matches a literal backslash-n in the dialogue text, and the count
		// shows fish held against the ten required, for example "(3/10)".
		Assert.Contains("마리\\n(" + had + "/10)", Run("tap jMainManager.clickedButton_Quest1", "show"));
		Run("tap jDialogueManager.clickedButton_Button2");

		// Ten of the requested fish are added directly to stand for ten caught.
		User.addFishCount(fish, 10);		// ten more of them, caught
		// A question mark replaces the exclamation mark once the request can be handed in.
		Assert.True(quests.questButtons[0].object_QuestionMark.activeSelf);
		long gold = User.getGold();
		Assert.Contains("고맙네, 좋은 물고기로군!", Run("tap jMainManager.clickedButton_Quest1", "show"));
		string result = Run("tap jDialogueManager.clickedButton_Next", "show");

		// The expected message is built from the gold actually gained, formatted with N0 so 12345
		// reads "12,345", so the test does not fix the reward amount.
		Assert.Contains("보상으로 [ffff00]" + (User.getGold() - gold).ToString("N0") + "[-]베리를 획득하였습니다!", result);
		Assert.True(User.getGold() > gold);
		// Handing in takes back exactly the ten fish, so the count returns to what it was before
		// the quest.
		Assert.Equal(had, User.getFishCount(fish));
		Run("tap jDialogueManager.clickedButton_Button2");
		Assert.Equal(jQuestManager.QuestState.QuestState_2_Standby, quests.currentQuestState[0]);
		Assert.True(quests.questButtons[0].object_ExclamationMark.activeSelf);
	}

	[Fact]
	public void QuestLineTwoAdvancesOnAMysteryIslandVisit()
	{
		Voyage();
		// Quest line two asks for one visit to the mystery island.
		Assert.Contains("신비의 섬을 1번 방문하세요.", Run("tap jMainManager.clickedButton_Quest2", "tap jDialogueManager.clickedButton_Next", "show"));
		Run("tap jDialogueManager.clickedButton_Button2");

		// showSeaEvent(30) brings the sea event on at once instead of waiting for it.
		Call<jMainManager>("showSeaEvent", 30);
		Run("tap jDialogueManager.clickedButton_Skip", "tap jDialogueManager.clickedButton_Button2");

		Assert.Equal(jQuestManager.QuestState.QuestState_1_Done, MonoSingleton<jQuestManager>.inst.currentQuestState[1]);
		long gold = User.getGold();
		Run("tap jMainManager.clickedButton_Quest2", "tap jDialogueManager.clickedButton_Next");
		Assert.True(User.getGold() > gold);
	}

	// ---- 24: puzzle

	[Fact]
	public void Job24_IslandArrivalFillsAPuzzleTab()
	{
		Voyage("Event");
		// 180 seconds of sailing reach the first island.
		Assert.Contains("label_IslandName: 1번째 섬", Run("wait 180", "show"));

		string puzzle = Run("tap jAppellationManager.clickedButton_StoryBottle", "wait 2", "tap jAppellationManager.clickedButton_Confirm",
			"tap jAppellationManager.clickedButton_RewardBox", "tap jAppellationManager.clickedButton_Confirm", "show");

		Assert.Contains("Object_Puzzle(Clone) [jPuzzleManager]", puzzle);
		// One island fills one of the tab's ten pieces, so one arrival reads 10%.
		Assert.Contains("label_RewardState: 퍼즐 10% 완료", puzzle);
		// The blind stays over a tab until all ten pieces are in; with ten it is gone.
		Assert.True(Find<jPuzzleManager>().object_Blind.activeSelf);
		Assert.Equal(1, User.getPuzzleCount(1));
	}

	[Fact]
	public void AnIslandReachedAgainGivesATicketButNoPuzzle()
	{
		Voyage("Event");
		// The first island's piece is marked as owned beforehand, so the same arrival pays a
		// lottery ticket instead.
		User.setPuzzle(1);		// the first island's puzzle came on an earlier voyage
		Assert.Contains("label_Desc1: 복권 1장을 획득하였습니다!", Run("wait 180", "show"));

		string screen = Run("tap jAppellationManager.clickedButton_RewardBox", "tap jAppellationManager.clickedButton_Confirm", "show");
		Assert.DoesNotContain("jPuzzleManager", screen);
		// The puzzle total stays at 1, so no second piece was added for the island.
		Assert.Equal(1, User.getPuzzle());
	}

	[Fact]
	public void AFinishedPuzzleTabPaysItsJewelsOnce()
	{
		Voyage("Event");
		// Ten pieces complete the first tab, so its reward button is live.
		User.setPuzzle(10);		// ten islands reached
		int jewels = User.getJewel();
		Run("tap jMainManager.clickedButton_Puzzle");
		Assert.False(Find<jPuzzleManager>().object_Blind.activeSelf);

		string paid = Run("tap jPuzzleManager.clickedButton_Reward", "show");

		Assert.Contains("label_Ment: 보상으로 보석 10개를 지급받았습니다.", paid);
		Assert.Equal(jewels + 10, User.getJewel());
		// Reopening the puzzle shows the tab as complete, and its reward state stays set so the
		// ten jewels are not paid again.
		Run("tap jPuzzleManager.clickedButton_Close", "tap jMainManager.clickedButton_Puzzle");
		Assert.True(Find<jPuzzleManager>().object_Complete.activeSelf);
		Assert.True(User.getPuzzleRewardState(1));
	}

	// ---- 25: lottery

	/// <summary>Opens the lottery and uses a ticket; returns the board.</summary>
	jLotteryItem[] UseTicket()
	{
		Run("tap jMainManager.clickedButton_LotteryTicket", "tap jLotteryManager.clickedButton_UseLottery");
		// Returns the manager's own array, not a copy, so later isOpened reads see cells opened
		// after this call.
		return MonoSingleton<jMainManager>.inst.lotteryManager.item_Lottery;
	}

	/// <summary>Opens the unopened cells that do (or do not) hold part of a treasure, at most count of them.</summary>
	string OpenCells(jLotteryItem[] board, bool treasure, int count)
	{
		// A nonzero examIndex marks a treasure cell; ToArray takes the cells before any tap, and
		// if fewer than count match, all of them are opened.
		foreach (jLotteryItem cell in board.Where(c => !c.isOpened && (c.examIndex != 0) == treasure).Take(count).ToArray())
			Run("tap " + cell.name + "/jLotteryItem.clickedButton_Open");
		// Two seconds let the board settle into its success or failure panel before the screen is
		// read.
		return Run("wait 2", "show");
	}

	[Fact]
	public void Job25_LotteryTicketFindsTheTreasureAndTakesThePrize()
	{
		Voyage("Event");		// the connection event gave a ticket
		jLotteryItem[] board = UseTicket();
		// Using the ticket spends it, and the board starts with 12 chances.
		Assert.Equal(0, User.getLottery());
		Assert.Contains("label_Chance: 남은 기회 : 12", Run("show"));

		// issue 14, 2: the treasure's cells are found (they were set as misses)
		OpenCells(board, true, 7);
		jLotteryManager lottery = MonoSingleton<jMainManager>.inst.lotteryManager;
		Assert.True(lottery.object_Lottery_Success.activeSelf);
		// Gold, jewels, tickets, black pearls and the three potion counts summed, taken before the
		// prize is chosen.
		long[] had = { User.getGold(), User.getJewel(), User.getLottery(), User.getBlackPearl(), User.getPosionCount(1) + User.getPosionCount(2) + User.getPosionCount(3) };
		string prize = Run("tap jLotteryManager.clickedButton_Gift button_Gift0", "show");
		Assert.True(lottery.object_Lottery_Result.activeSelf);

		Run("tap jLotteryManager.clickedButton_Reward");

		long[] has = { User.getGold(), User.getJewel(), User.getLottery(), User.getBlackPearl(), User.getPosionCount(1) + User.getPosionCount(2) + User.getPosionCount(3) };
		// The prize can be any of the five kinds, so the test only requires that at least one of
		// them rose.
		Assert.Contains(Enumerable.Range(0, 5), i => has[i] > had[i]);
		// If gold rose, the prize screen must show the amount, for example "label_Reward: 5,000";
		// otherwise the literal is compared with itself and passes.
		Assert.Contains("label_Reward: " + (has[0] - had[0]).ToString("N0"), has[0] > had[0] ? prize : "label_Reward: 0");
		Assert.False(lottery.object_Lottery.activeSelf);
	}

	[Fact]
	public void AFailedLotteryIsRetriedByAdOrForAJewel()
	{
		Voyage("Event");
		jLotteryItem[] board = UseTicket();
		jLotteryManager lottery = MonoSingleton<jMainManager>.inst.lotteryManager;
		// Twelve misses use up all 12 chances and bring up the failure panel.
		OpenCells(board, false, 12);
		Assert.True(lottery.object_Lottery_Fail.activeSelf);

		// An ad retry gives five more chances.
		Assert.Contains("label_Chance: 남은 기회 : 5", Run("tap jLotteryManager.clickedButton_TryAgain_Ad", "show"));
		OpenCells(board, false, 5);
		// Jewels are set to zero by subtracting the current count.
		User.addJewel(-User.getJewel());
		// With no jewels, the jewel retry leaves the chances at 0.
		Assert.Contains("label_Chance: 남은 기회 : 0", Run("tap jLotteryManager.clickedButton_TryAgain_Jewel", "show"));
		User.addJewel(1);
		// One jewel buys five chances and is spent, leaving zero.
		Assert.Contains("label_Chance: 남은 기회 : 5", Run("tap jLotteryManager.clickedButton_TryAgain_Jewel", "show"));
		Assert.Equal(0, User.getJewel());
		Run("tap jLotteryManager.clickedButton_GiveUp");
		Assert.False(lottery.object_Lottery.activeSelf);
	}

	[Fact]
	public void TheLotteryRecruitsTheNextSpecialFishermanForJewels()
	{
		Voyage("Event");
		Run("tap jMainManager.clickedButton_LotteryTicket");
		// Recruiting the next special fisherman costs 300 jewels.
		Assert.Contains("label_LotteryPurchaseJewel: 300", Run("tap jLotteryManager.clickedButton_PurchaseSpecialCharacter", "show"));
		// With too few jewels, Purchase Now brings up no confirm popup.
		Assert.DoesNotContain("jSimplePopupManager", Run("tap jLotteryManager.clickedButton_PurchaseNow", "show"));

		User.addJewel(300);
		int jewels = User.getJewel();
		Run("tap jLotteryManager.clickedButton_PurchaseNow", "tap jSimplePopupManager.clickedButton_Ok");
		string talk = "";
		// Taps Next at most five times until the recruit line appears, and otherwise gives up so
		// the assertion below fails.
		for (int i = 0; i < 5 && !talk.Contains("동료가 되었습니다"); i++) talk = Run("tap jDialogueManager.clickedButton_Next", "show");
		Run("tap jDialogueManager.clickedButton_Button2");

		Assert.Contains("핑핑이가 당신의 동료가 되었습니다.", talk);
		Assert.Equal(jewels - 300, User.getJewel());
		// The first special fisherman is now owned, at 300 jewels.
		Assert.True(User.getSpecialFisherman_All()[0]);
	}

	// ---- 26: ghost shop

	/// <summary>Opens the ghost shop and offers the boat; returns the captain's answer.</summary>
	string OfferTheBoat()
	{
		// Button1 offers the boat, and two Next taps reach the captain's reply, which names the
		// price or the level needed.
		return Run("tap jMainManager.clickedButton_GhostShop", "tap jDialogueManager.clickedButton_Button1",
			"tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Next", "show");
	}

	[Fact]
	public void Job26_SellingTheBoatStartsTheVoyageAgainForBlackPearls()
	{
		Voyage("Event");
		User.setFishBoatLevel(8);		// seven boats built
		int pearls = User.getBlackPearl();
		Assert.Contains("흑진주 10개", OfferTheBoat());

		// Accepting the sale ends the voyage and starts the second one from 0 km with a level-1
		// boat.
		string reborn = Run("tap jDialogueManager.clickedButton_Button1", "wait 2", "show");

		Assert.Contains("label_Title: 2번째 항해", reborn);
		Assert.Contains("label_Map_Distance: 0.0km", reborn);
		Assert.Equal(pearls + 10, User.getBlackPearl());
		Assert.Equal(1, User.getFishBoatLevel());
		long gold = User.getGold();
		// Four seconds into the new voyage the captain asks about the first deal, and Button1 pays
		// 100,000 gold.
		Assert.Contains("첫 거래를 해보니 어떤가?", Run("wait 4", "show"));
		Run("tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button1");
		Assert.Equal(gold + 100000, User.getGold());
	}

	[Fact]
	public void TheGhostShopBuysNoBoatBelowLevelEight()
	{
		Voyage("Event");

		Assert.Contains("최소 [ff0000]Lv.8[-]은 되야지", OfferTheBoat());
		// Button2 leaves without opening the ghost shop, and the voyage count is unchanged.
		Run("tap jDialogueManager.clickedButton_Button2");

		Assert.Null(Find<jGhostShopManager>());
		Assert.Equal(0, User.getResetCount());
	}

	[Fact]
	public void DoubleSaleCostsAHundredJewels()
	{
		Voyage("Event");
		User.setFishBoatLevel(8);
		int pearls = User.getBlackPearl();
		OfferTheBoat();
		// This button sells the boat for double pearls, but the connection event's jewels are too
		// few, so no reset happens.
		Run("tap jDialogueManager.clickedButton_GhostShop");
		Assert.Equal(0, User.getResetCount());

		User.addJewel(100);
		int jewels = User.getJewel();
		// With 100 more jewels the double sale goes through: 20 pearls instead of 10, and 100
		// jewels spent.
		Run("tap jDialogueManager.clickedButton_GhostShop", "wait 2");

		Assert.Equal(1, User.getResetCount());
		Assert.Equal(pearls + 20, User.getBlackPearl());
		Assert.Equal(jewels - 100, User.getJewel());
	}

	[Fact]
	public void GhostShopUpgradesAreBoughtWithBlackPearls()
	{
		Voyage("Event");		// the connection event gave 5 black pearls
		Run("tap jMainManager.clickedButton_GhostShop", "tap jDialogueManager.clickedButton_Button2");
		// Item01 costs 5 at level 0, exactly the pearls held.
		Assert.Contains("label_Price: 5", Run("tap jGhostShopManager.clickedButton_Item Item01", "show"));

		string bought = Run("tap jGhostShopManager.clickedButton_Purchase", "show");

		Assert.Equal(1, User.getGhostShopItemLevel(1));
		Assert.Contains("label_BlackPearlCount: 0", bought);
		// After the purchase the price rises to 10, so a second purchase with 0 pearls leaves the
		// level at 1.
		Assert.Contains("label_Price: 10", bought);
		Run("tap jGhostShopManager.clickedButton_Purchase");
		Assert.Equal(1, User.getGhostShopItemLevel(1));
	}

	[Fact]
	public void RebirthDropsTheQuestFishRequest()
	{
		// issue 14, 5: the request index was kept under its unsuffixed key
		Voyage("Event");
		// Taking quest one gives it a nonzero requested fish index.
		Run("tap jMainManager.clickedButton_Quest1", "tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
		Assert.NotEqual(0, MonoSingleton<jQuestManager>.inst.getRequestIndex());
		User.setFishBoatLevel(8);

		OfferTheBoat();
		Run("tap jDialogueManager.clickedButton_Button1", "wait 2");

		Assert.Equal(0, MonoSingleton<jQuestManager>.inst.getRequestIndex());
		Assert.True(MonoSingleton<jQuestManager>.inst.questButtons[0].object_ExclamationMark.activeSelf);
	}

	// ---- 34: mid-check popups

	[Fact]
	public void Job34_FifthBoatBringsTheFreeChargePopupOnTheFirstTwoVoyagesOnly()
	{
		Voyage("Event");
		// Level 4 means the next BuildBoat makes the fifth boat, which brings the mid-check popup.
		User.setFishBoatLevel(4);

		string screen = BuildBoat();

		Assert.Contains("Object_MidCheck(Clone) [jMidCheckManager]", screen);
		Assert.True(Find<jMidCheckManager>().object_FreeCharge.activeSelf);
		Assert.DoesNotContain("Object_MidCheck", Run("tap jMidCheckManager.clickedButton_FreeCharge", "show"));
		// Taking the free charge closes the popup and leaves isPlayingEvent false.
		Assert.False(jUserDefine.isPlayingEvent);

		// Only on the first two voyages (MidCheckType_Offerwall is this popup: its offerwall rule applies).
		User.addResetCount();
		// Two resets put the player on the third voyage, where rebuilding the fifth boat brings no
		// popup.
		User.addResetCount();
		User.setFishBoatLevel(4);
		Assert.DoesNotContain("Object_MidCheck", BuildBoat());
	}

	[Fact]
	public void EighthBoatBringsTheGhostShopPopupOnce()
	{
		Voyage("Event");
		// Level 7 makes the next build the eighth boat.
		User.setFishBoatLevel(7);
		BuildBoat();
		Assert.True(Find<jMidCheckManager>().object_GhostShop.activeSelf);

		Assert.Contains("나는 바다 유령선의 오징어 선장이다.", Run("tap jMidCheckManager.clickedButton_GhostShop", "show"));

		Run("tap jGhostShopManager.clickedButton_Close");
		// The same eighth boat built again brings no popup, so it is shown once.
		User.setFishBoatLevel(7);
		Assert.DoesNotContain("Object_MidCheck", BuildBoat());
	}

	[Fact]
	public void NetAndBaitAtSixBringTheFishermanPopup()
	{
		Voyage("Event");
		// The net is one level short, and the bait is already at six.
		User.setFishNetLevel(5);
		User.setBaitLevel(6);
		User.addJewel(1000);
		// Buys the net upgrade for jewels and confirms it, raising the net to 6 to match the bait.
		Run("tap jMainManager.clickedButton_Fishing", "tap jFishingManager.clikcedButton_Manufacture Button2",
			"tap jFishingManager.clikcedButton_Jewel", "tap jSimplePopupManager.clickedButton_Ok");
		Assert.Equal(6, User.getFishNetLevel());

		Assert.Contains("저 사람의 낚시 실력 보셨습니까?", Run("show"));
		// After the dialogue closes, the mid-check panel appears, and its fisherman button leads
		// to the event shop.
		Run("tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
		Assert.True(Find<jMidCheckManager>().object_MidCheck.activeSelf);

		Assert.Contains("Object_EventShop(Clone) [jEventManager]", Run("tap jMidCheckManager.clickedButton_Fisherman", "show"));
	}
}
