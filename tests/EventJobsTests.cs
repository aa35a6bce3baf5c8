/*
 * Plays the game's sea events, boat building and fish bowl through scripted taps, waits and typed
 * input, then checks the text screen dump and the balances that jUserData holds. The small helpers
 * pull one label or the dialogue line out of a dump, strip colour tags and parse numbers with
 * thousands separators. The event helpers build on each other: FightAndWin calls MeetMonster, and
 * Bet and MeetCostlyDisaster each force one roll band. Random outcomes (disaster cost, pirate
 * card, treasure prize) are handled by retrying until the wanted case appears or by branching on
 * what the screen shows. Many sums assume the start balance of 10000 gold and 10 jewels.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Boats, the fish bowl and the sea events (jobs 15, 17-21, 37). The events come from
/// jMainManager's roll every 60 s; a test forces the roll into an event's band with
/// the game's own call showSeaEvent(N) (pirate below 15, mystery island 15-59, disaster 60-104,
/// sea monster 105 and up), then plays the dialogue buttons as a player taps them.
/// </summary>
public class EventJobsTests : GameTest
{
	/// <summary>A new player who has already seen the first voyage's tutorial enters the main screen.</summary>
	string Sail()
	{
		return EnterMainTutorialSeen("Sailor", 6);
	}

	static long Gold() { return MonoSingleton<jUserData>.inst.getGold(); }

	static int Jewel() { return MonoSingleton<jUserData>.inst.getJewel(); }

	/// <summary>The text of the last shown label of that name, without its colour tags.</summary>
	static string Label(string screen, string name)
	{
		// Multiline lets ^ and $ match at each line, and the last match wins, so a label dumped
		// more than once gives its latest value. Colour tags of six hex digits and the closing [-]
		// are removed: "  label_Hp: [ff0000]1,200[-]" gives "1,200". The name goes into the
		// pattern unescaped. A missing label gives null, which Number then cannot parse.
		MatchCollection m = Regex.Matches(screen, "^  " + name + ": (.*)$", RegexOptions.Multiline);
		return m.Count == 0 ? null : Regex.Replace(m[m.Count - 1].Groups[1].Value, @"\[([0-9a-fA-F]{6}|-)\]", "");
	}

	/// <summary>The dialogue's line (the common scene's label_Ment, listed before the main scene's drip popup).</summary>
	static string Ment(string screen)
	{
		// Unlike Label this takes the first match, and it gives null when no line is shown.
		Match m = Regex.Match(screen, "^  label_Ment: (.*)$", RegexOptions.Multiline);
		return m.Success ? Regex.Replace(m.Groups[1].Value, @"\[([0-9a-fA-F]{6}|-)\]", "") : null;
	}

	/// <summary>
	/// Takes the first run of digits and commas and drops the commas: "1,234베리" gives 1234. Text
	/// with no digit makes long.Parse throw, and null text makes Regex.Match throw.
	/// </summary>
	static long Number(string text) { return long.Parse(Regex.Match(text, @"[\d,]+").Value.Replace(",", "")); }

	/// <summary>The warning, then the monster's card and the choice to flee or fight.</summary>
	string MeetMonster()
	{
		Call<jMainManager>("showSeaEvent", 120);
		// The 7 s wait covers the warning; Job18 checks that the camera shake has stopped by then.
		return Run("wait 7", "show");
	}

	/// <summary>Fights and wins, one harpoon hit per hit point; the result shows 3 s after the kill.</summary>
	string FightAndWin()
	{
		// Button2 on the card starts the fight, and the loop taps attack once for each point
		// parsed from label_Hp.
		long hp = Number(Label(MeetMonster(), "label_Hp"));
		Run("tap jDialogueManager.clickedButton_Button2");
		for (int i = 0; i < hp; i++) Run("tap jSeaMonsterManager.clickedButton_Attack");
		return Run("wait 3.5", "show");
	}

	/// <summary>Steps through a disaster until one costs gold; returns that result screen.</summary>
	string MeetCostlyDisaster()
	{
		// Rolls a disaster up to 20 times because its outcome varies. A roll without the loss line
		// is closed with Button2 before the next roll. After 20 misses the result is null, and the
		// callers' Ment and Number calls then fail.
		for (int i = 0; i < 20; i++) {
			Call<jMainManager>("showSeaEvent", 70);
			// After one second, two Next taps reach the disaster's outcome line.
			string screen = Run("wait 1", "tap jDialogueManager.clickedButton_Next",
				"tap jDialogueManager.clickedButton_Next", "show");
			if (screen.Contains("베리가 손실되었습니다")) return screen;
			Run("tap jDialogueManager.clickedButton_Button2");
		}
		return null;
	}

	/// <summary>The pirate's offer accepted, the bet typed and confirmed.</summary>
	string Bet(string berries)
	{
		Call<jMainManager>("showSeaEvent", 5);
		// Three Next taps go through the pirate's lines, and Button2 accepts the offer.
		Run("tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Next",
			"tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
		// The stake is typed into the input field and confirmed with Button2. An empty string is
		// allowed; the pirate's minimum test uses it.
		return Run("type jDialogueManager.object_InputBerry " + berries, "tap jDialogueManager.clickedButton_Button2", "show");
	}

	[Fact]
	public void Job15_BuyingABoatRaisesLevelAndSpeedAndAnOwnedBoatCanBeUsed()
	{
		Sail();
		string list = Run("tap jMainManager.clickedButton_FishBoat", "show");
		Assert.Contains("label_Name: Lv.2 어선", list);
		Assert.Contains("label_Button: 제작", list);

		// Boat 2 is paid for through ManufactureOk. The ten starting jewels are all gone
		// afterwards (Jewel() is 0), so that is the cost of this route.
		Run("tap jFishBoatManager.clikcedButton_Manufacture Button_FishBoat02", "tap jFishBoatManager.clikcedButton_ManufactureOk");
		string built = Run("tap jSimplePopupManager.clickedButton_Ok", "show");

		Assert.Contains("label_FishBoatLevel: Lv.2", built);
		Assert.Contains("label_FishBoatSpeed: 30km", built);
		Assert.Contains("FishBoat_02 []", built);
		Assert.Equal(0, Jewel());

		// Tapping an owned boat switches the used boat to 1, but the speed label stays at 30km, so
		// the speed shown follows the boat level and not the used boat.
		string used = Run("tap jFishBoatManager.clikcedButton_Manufacture Button_FishBoat01", "show");
		Assert.Contains("FishBoat_01 []", used);
		Assert.Equal(1, MonoSingleton<jUserData>.inst.getUsedFishBoat());
		Assert.Contains("label_FishBoatSpeed: 30km", used);
	}

	[Fact]
	public void BoatsBuildWithGoldAndMaterialOnlyWhenBothSuffice()
	{
		Sail();
		Run("tap jMainManager.clickedButton_FishBoat", "tap jFishBoatManager.clikcedButton_Manufacture Button_FishBoat02");
		Assert.Contains("label_Material: 0/2", Run("show"));

		// With 0 of the 2 materials the build does nothing and the level stays at 1.
		Run("tap jFishBoatManager.clikcedButton_ManufactureWithMaterial");
		Assert.Equal(1, MonoSingleton<jUserData>.inst.getFishBoatLevel());

		// Two shells, as fishing would bring in over a while.
		MonoSingleton<jUserData>.inst.addMaterialCount(1, 2, false);
		// With the two shells this route costs 1000 gold (10000 to 9000) and both shells.
		Run("tap jFishBoatManager.clikcedButton_Manufacture Button_FishBoat02", "tap jFishBoatManager.clikcedButton_ManufactureWithMaterial");
		Assert.Equal(2, MonoSingleton<jUserData>.inst.getFishBoatLevel());
		Assert.Equal(9000, Gold());
		Assert.Equal(0, MonoSingleton<jUserData>.inst.getMaterialCount(1));

		// Boat 3 wants 20 jewels: with 10 the build stops at the balance check.
		Run("tap jFishBoatManager.clikcedButton_Manufacture Button_FishBoat03", "tap jFishBoatManager.clikcedButton_ManufactureOk");
		// No confirmation popup appears, and the level is unchanged.
		Assert.Null(Find<jSimplePopupManager>());
		Assert.Equal(2, MonoSingleton<jUserData>.inst.getFishBoatLevel());
	}

	[Fact]
	public void Job17_FishBowlMonsterEarnsGoldAndTheBowlUpgradesAndSells()
	{
		Sail();
		FightAndWin();
		// Button2 on the win result keeps the monster, and the dialogue line confirms the move to
		// the bowl.
		Assert.Contains("어항으로 이동하였습니다", Ment(Run("tap jDialogueManager.clickedButton_Button2", "show")));

		// The bowl button stands above the result, so the new monster can be watched at once.
		string bowl = Run("tap jMainManager.clickedButton_Fishbowl", "show");
		Assert.Contains("label_FishCount: (1/3)", bowl);
		Assert.DoesNotContain("button_Gold", bowl);

		// The gold button is absent right after the monster arrives and present after 301 s.
		bowl = Run("wait 301", "show");
		Assert.Contains("button_Gold: [button_Gold]", bowl);
		long gold = Gold();
		string paid = Run("tap button_Gold", "show");
		// The gold paid in equals the reward label of the popup that the tap opens.
		Assert.Equal(gold + Number(Label(paid, "label_Reward")), Gold());
		Assert.DoesNotContain("button_Gold", paid);

		// The jewel upgrade takes all ten jewels and raises the capacity from 3 to 4.
		Run("tap jFishBowlManager.clickedButton_FishBowlUpgrade", "tap jFishBowlManager.clickedButton_FishBowlUpgrade_Jewel");
		string upgraded = Run("tap jSimplePopupManager.clickedButton_Ok", "show");
		Assert.Contains("label_FishBowlTitle: 2단계 어항", upgraded);
		Assert.Contains("label_FishCount: (1/4)", upgraded);
		Assert.Equal(0, Jewel());

		gold = Gold();
		long price = Number(Label(Run("tap button_Desc", "show"), "label_Price"));
		// Selling adds exactly the price shown on the monster's description panel.
		string sold = Run("tap jFishBowlManager.clickedButton_SellMonster", "tap jSimplePopupManager.clickedButton_Ok", "show");
		Assert.Contains("label_FishCount: (0/4)", sold);
		Assert.Equal(gold + price, Gold());

		// Closing the bowl and pressing Button2 ends the event: the bowl is empty and
		// isPlayingEvent is cleared.
		Run("tap jFishBowlManager.clickedButton_CloseFishBowl", "tap jDialogueManager.clickedButton_Button2");
		Assert.Empty(MonoSingleton<jUserData>.inst.getFishBowlMonster());
		Assert.False(jUserDefine.isPlayingEvent);
	}

	[Fact]
	public void FullFishBowlTurnsAMonsterBackToTheChoice()
	{
		Sail();
		// Three monsters kept before (each keyed by the second it came in); the first bowl holds three.
		for (int i = 1; i <= 3; i++) MonoSingleton<jUserData>.inst.addFishbowlMonster("2020010100000" + i, 1);

		FightAndWin();
		string full = Run("tap jDialogueManager.clickedButton_Button2", "show");
		// With three monsters already kept, keeping a fourth fails with the full-bowl line.
		Assert.Contains("어항에 빈 자리가 없습니다", Ment(full));
		// Button2 goes back to the choice screen, whose first option is selling, and the bowl
		// still holds three.
		string back = Run("tap jDialogueManager.clickedButton_Button2", "show");
		Assert.Contains("label_Title0: 판매하기", back);
		Assert.Equal(3, MonoSingleton<jUserData>.inst.getFishBowlMonster().Count);
	}

	[Fact]
	public void Job18_SeaMonsterWarnsFightsOnATimerAndSells()
	{
		Sail();
		CameraShake shake = Find<jMainManager>().camShake;
		Call<jMainManager>("showSeaEvent", 120);
		// The shake starts on the same call as the roll, before any frame runs.
		Assert.True(shake.enabled && shake.shake > 0);

		string card = Run("wait 7", "show");
		Assert.False(shake.enabled);
		// When the card appears, the shake is off and the camera is back at its rest position.
		Assert.Equal(Vector3.zero, shake.transform.localPosition);
		Assert.Contains("깊은 바다에서", Ment(card));
		Assert.Contains("label_Title0: 전투시작", card);
		long hp = Number(Label(card, "label_Hp"));

		string fight = Run("tap jDialogueManager.clickedButton_Button2", "wait 2.1", "tap jSeaMonsterManager.clickedButton_Attack", "show");
		// The timer text is compared verbatim after 2.1 s of fighting.
		Assert.Equal("제한시간 : 0.58", Label(fight, "label_Timer"));
		// N0 formats with the current culture's group separator; the comparison assumes a culture
		// whose separator matches the label.
		Assert.Equal((hp - 1).ToString("N0"), Label(fight, "label_Current_Hp"));
		for (int i = 1; i < hp; i++) Run("tap jSeaMonsterManager.clickedButton_Attack");

		string result = Run("wait 3.5", "show");
		Assert.Contains("label_Title0: 어항으로", result);
		Assert.Contains("label_Title0: 재료로 분해", result);
		// Button1 on the result asks to sell, and the dialogue line states the price.
		long price = Number(Ment(Run("tap jDialogueManager.clickedButton_Button1", "show")));
		long gold = Gold();
		// Two Button2 taps confirm the sale and close the event, so gold rises by exactly that
		// price.
		Run("tap jDialogueManager.clickedButton_Button2", "tap jDialogueManager.clickedButton_Button2");

		Assert.Equal(gold + price, Gold());
		Assert.Null(Find<jSeaMonsterManager>());
		Assert.True(MonoSingleton<jUserData>.inst.isShownFishBowl());
		Assert.False(jUserDefine.isFightingSeaMonser);
	}

	[Fact]
	public void SeaMonsterGetsAwayWhenFledOrWhenTheTimeRunsOut()
	{
		Sail();
		MeetMonster();
		// Button1 at the choice flees, which ends in the capture-failed line.
		string fled = Run("tap jDialogueManager.clickedButton_Button1", "show");
		Assert.Contains("포획에 실패하였습니다", Ment(fled));
		Run("tap jDialogueManager.clickedButton_Button2");
		Assert.Null(Find<jSeaMonsterManager>());

		MeetMonster();
		// One hit and then 62 s without attacking let the timer run out; the defeat leaves gold at
		// 10000 and the bowl not shown.
		string lost = Run("tap jDialogueManager.clickedButton_Button2", "tap jSeaMonsterManager.clickedButton_Attack", "wait 62", "show");
		Assert.Contains("모두들 무사하지?", Ment(lost));
		Run("tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
		Assert.Equal(10000, Gold());
		Assert.False(MonoSingleton<jUserData>.inst.isShownFishBowl());
		Assert.False(jUserDefine.isPlayingEvent);
	}

	/// <summary>
	/// Issue 14 item 1: quest line 3 counts selling (stage 1), keeping (2) and dismantling (3);
	/// when every outcome reported stage 3 the line never left stage 1.
	/// </summary>
	[Fact]
	public void QuestLine3AdvancesOnSellingKeepingAndDismantlingMonsters()
	{
		// Quest line 3 opens with the seventh boat.
		Boot();
		MonoSingleton<jUserData>.inst.setFishBoatLevel(7);
		MonoSingleton<jUserData>.inst.setShownTutorial(true);
		Run("type jStartManager.Input_Name Sailor", "tap jStartManager.nameFieldChanged", "tap jStartManager.clickedButton_Start", "wait 6");

		// Each entry is split on '|' into taps. Stage 0 sells the monster (Button1, then two
		// Button2 taps, as in Job18), stage 1 keeps it (two Button2 taps), and stage 2 dismantles
		// it with Button3 and closes the treasure popup. The order matches the tasks below.
		string[] outcomes = { "tap jDialogueManager.clickedButton_Button1|tap jDialogueManager.clickedButton_Button2|tap jDialogueManager.clickedButton_Button2",
			"tap jDialogueManager.clickedButton_Button2|tap jDialogueManager.clickedButton_Button2",
			"tap jDialogueManager.clickedButton_Button3|tap jTreasureManager.clickedButton_Ok" };
		string[] tasks = { "바다괴물 1마리를 파세요.", "바다괴물 1마리를 어항에 두세요.", "바다괴물 1마리를 재료로 분해하세요." };
		for (int stage = 0; stage < 3; stage++) {
			Run("tap jMainManager.clickedButton_Quest3");
			Assert.Contains(tasks[stage], Ment(Run("tap jDialogueManager.clickedButton_Next", "show")));
			Run("tap jDialogueManager.clickedButton_Button2");

			FightAndWin();
			Run(outcomes[stage].Split('|'));

			// After each outcome the quest button shows the completion line, and claiming it
			// raises gold.
			Assert.Contains("자네야말로 진정한 사냥꾼이군!", Ment(Run("tap jMainManager.clickedButton_Quest3", "show")));
			long gold = Gold();
			Run("tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
			Assert.True(Gold() > gold);
		}
		Assert.Equal(jQuestManager.QuestState.QuestState_1_Standby, MonoSingleton<jQuestManager>.inst.currentQuestState[2]);
		Assert.Equal(2, jQuestManager.getRequest(3));
	}

	[Fact]
	public void Job19_MysteryIslandTellsItsStoryAndGivesGold()
	{
		Sail();
		Call<jMainManager>("showSeaEvent", 30);
		string screen = Run("show");
		Assert.Contains("신비로운 기운이 감도는 섬을 발견했다.", Ment(screen));
		// Up to five Next taps, 0.6 s apart, until the gold line shows; the reward is parsed from
		// that line.
		for (int i = 0; i < 5 && !screen.Contains("베리를 획득하였습니다"); i++)
			screen = Run("wait 0.6", "tap jDialogueManager.clickedButton_Next", "show");

		long reward = Number(Ment(screen));
		Assert.True(reward > 0);
		Run("tap jDialogueManager.clickedButton_Button2");
		Assert.Equal(10000 + reward, Gold());
		Assert.Null(Find<jMysteryIslandManager>());
		Assert.False(jUserDefine.isPlayingEvent);
	}

	[Fact]
	public void ADialogueCharacterHiddenAndShownAgainInOneFrameStays()
	{
		Sail();
		jDialogueManager dialogue = MonoSingleton<jDialogueManager>.inst;
		dialogue.showMainCharacter_Supporter("Character_Captain");
		Run("wait 0");
		// An event's end and the next event's start in the same frame.
		dialogue.hideDialogue();
		dialogue.showMainCharacter_Supporter("Character_Captain");
		Run("wait 0");
		Assert.Equal(1, dialogue.transform_MainCharacter_NPC.childCount);
	}

	[Fact]
	public void NoSeaEventStartsWhileOneIsPlayingAndTheIslandStoryCanBeSkipped()
	{
		Sail();
		Call<jMainManager>("showSeaEvent", 30);
		// The monster roll comes while the island is playing, and after 4 s no monster manager
		// exists.
		Call<jMainManager>("showSeaEvent", 120);
		Run("wait 4");
		Assert.Null(Find<jSeaMonsterManager>());

		// Skip jumps straight to the island's reward line.
		string result = Run("tap jDialogueManager.clickedButton_Skip", "show");
		long reward = Number(Ment(result));
		Run("tap jDialogueManager.clickedButton_Button2");
		Assert.Equal(10000 + reward, Gold());
	}

	[Fact]
	public void Job20_NaturalDisasterTakesGoldUnlessAJewelAvoidsIt()
	{
		Sail();
		string loss = MeetCostlyDisaster();
		// The loss screen offers avoiding as its first button. Button2 accepts the loss, and gold
		// drops by the amount in the line.
		Assert.Contains("label_Title0: 회피하기", loss);
		long lost = Number(Ment(loss));
		Run("tap jDialogueManager.clickedButton_Button2");
		Assert.Equal(10000 - lost, Gold());

		MeetCostlyDisaster();
		// Avoiding a second costly disaster with Button1 keeps gold where it was and spends one
		// jewel (10 to 9).
		Run("tap jDialogueManager.clickedButton_Button1");
		Assert.Equal(10000 - lost, Gold());
		Assert.Equal(9, Jewel());
		Assert.Null(Find<jNaturalDisasterManager>());
		Assert.False(jUserDefine.isPlayingEvent);
	}

	[Fact]
	public void DisasterCannotBeAvoidedWithoutAJewel()
	{
		Sail();
		// The ten starting jewels go on boat 2.
		Run("tap jMainManager.clickedButton_FishBoat", "tap jFishBoatManager.clikcedButton_Manufacture Button_FishBoat02",
			"tap jFishBoatManager.clikcedButton_ManufactureOk", "tap jSimplePopupManager.clickedButton_Ok");
		Assert.Equal(0, Jewel());

		string loss = MeetCostlyDisaster();
		// With no jewel, Button1 leaves the same line on screen and the disaster manager stays.
		string still = Run("tap jDialogueManager.clickedButton_Button1", "show");
		Assert.Equal(Ment(loss), Ment(still));
		Assert.NotNull(Find<jNaturalDisasterManager>());

		Run("tap jDialogueManager.clickedButton_Button2");
		Assert.Equal(10000 - Number(Ment(loss)), Gold());
	}

	[Fact]
	public void Job21_PirateShipBetsOnACardAndPaysOrKeepsTheStake()
	{
		Sail();
		string cards = Bet("2000");
		Assert.Contains("노란 카드는 어디에 있을까?", Ment(cards));
		// The stake is taken when the bet is confirmed: 10000 - 2000 = 8000.
		Assert.Equal(8000, Gold());

		string result = Run("tap jPirateShipManager.clickedButton_Card Card2", "wait 2", "show");
		// A win shows three times the stake (2000 gives 6,000) and is taken with Button1; a loss
		// shows the stake lost and goes on with Next.
		bool won = result.Contains("label_WinBerry: 6,000");
		if (won) {
			Run("tap jDialogueManager.clickedButton_Button1");
		} else {
			Assert.Contains("label_LoseBerry: 2,000", result);
			Run("tap jDialogueManager.clickedButton_Next");
		}
		string close = Run("tap jDialogueManager.clickedButton_Next", "show");
		Assert.Contains(won ? "도박으로 6,000베리를 얻었습니다." : "도박으로 2,000베리를 잃었습니다.", Ment(close));
		Run("tap jDialogueManager.clickedButton_Button2");

		// A win ends at 8000 + 6000 = 14000; a loss stays at 8000.
		Assert.Equal(won ? 14000 : 8000, Gold());
		Assert.Equal(0L, jUserDefine.currentGambleBerry);
		Assert.False(jUserDefine.isPlayingEvent);
	}

	[Fact]
	public void PirateRetryStakesAgainAndEachWinTriplesThePayout()
	{
		Sail();
		long gold = 10000;
		string result = null;
		// Visits continue until a result offers the retry (Title0 "한다"), each staking 1000.
		// Between visits, Next, Next and Button2 close the lost one. Ten losing visits leave wins
		// at 0, and the assert after the loop fails.
		for (int visit = 0; visit < 10 && (result == null || !result.Contains("label_Title0: 한다")); visit++) {
			if (result != null) Run("tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
			Bet("1000");
			gold -= 1000;
			result = Run("tap jPirateShipManager.clickedButton_Card Card1", "wait 2", "show");
		}
		int wins = 0;
		while (result.Contains("label_Title0: 한다") && wins < 4) {
			wins++;
			// The n-th win in a row shows 1000 * 3^n: 3,000, then 9,000, then 27,000. The balance
			// equals gold before that retry's 1000 is subtracted, so each retry's stake shows up
			// at the next check.
			Assert.Equal((1000 * (long)System.Math.Pow(3, wins)).ToString("N0"), Label(result, "label_WinBerry"));
			Assert.Equal(gold, Gold());
			result = Run("tap jDialogueManager.clickedButton_Button2", "tap jPirateShipManager.clickedButton_Card Card3", "wait 2", "show");
			gold -= 1000;
		}
		Assert.True(wins > 0);

		// A lost retry loses the winnings too; stopping after a win takes them.
		bool won = result.Contains("label_Title0: 한다");
		Run(won ? "tap jDialogueManager.clickedButton_Button1" : "tap jDialogueManager.clickedButton_Next",
			"tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
		// The loop stops after four counted wins or a loss. A fifth win in a row is taken as 1000
		// * 3^5 = 243,000 on top of gold; a loss leaves gold with every stake gone.
		Assert.Equal(won ? gold + 1000 * (long)System.Math.Pow(3, wins + 1) : gold, Gold());
	}

	[Fact]
	public void PirateRetryWithoutTheStakeDealsNothingAndTheWinIsStillTaken()
	{
		Sail();
		string result = null;
		for (int visit = 0; visit < 10 && (result == null || !result.Contains("label_Title0: 한다")); visit++) {
			if (result != null) Run("tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
			Bet("1000");
			result = Run("tap jPirateShipManager.clickedButton_Card Card1", "wait 2", "show");
		}
		// After a win the balance drops to 500, below the 1000 stake.
		MonoSingleton<jUserData>.inst.setGold(500);
		result = Run("tap jDialogueManager.clickedButton_Button2", "tap jPirateShipManager.clickedButton_Card Card2", "wait 2", "show");
		// The retry takes no stake and deals nothing: gold stays 500 and the win stays 3,000,
		// which Button1 then takes (500 + 3000).
		Assert.Equal(500, Gold());
		Assert.Equal("3,000", Label(result, "label_WinBerry"));

		Run("tap jDialogueManager.clickedButton_Button1", "tap jDialogueManager.clickedButton_Next", "tap jDialogueManager.clickedButton_Button2");
		Assert.Equal(3500, Gold());
	}

	[Fact]
	public void PirateComesOnlyToAThousandBerriesAndTakesABetWithinTheGold()
	{
		Sail();
		// At 500 gold the pirate roll starts no event.
		MonoSingleton<jUserData>.inst.addGold(-9500);
		Call<jMainManager>("showSeaEvent", 5);
		Assert.False(jUserDefine.isPlayingEvent);

		// Back at 5000, an empty bet shows the free-bet line and takes nothing.
		MonoSingleton<jUserData>.inst.addGold(4500);
		string empty = Bet("");
		Assert.Contains("베팅은 자유!", Ment(empty));
		Assert.Equal(5000, Gold());

		// Typing 50000 and firing inputChanged caps the field at the 5,000 balance; confirming
		// then takes all of it. The brackets are not a colour tag, so Label keeps them.
		string capped = Run("type jDialogueManager.object_InputBerry 50000", "tap jDialogueManager.inputChanged object_InputBerry", "show");
		Assert.Equal("[5,000]", Label(capped, "object_InputBerry"));
		Run("tap jDialogueManager.clickedButton_Button2");
		Assert.Equal(0, Gold());
	}

	[Fact]
	public void Job37_TreasureBoxAndTunaAuctionPay()
	{
		Sail();
		Call<jMainManager>("showTreasure", jTreasureManager.TreasureMode.TreasureMode_TreasureBox, 0);
		string box = Run("show");
		Assert.Contains("label_Title: 보물상자", box);
		string prize = Label(box, "label_Reward1");
		// The prize is paid as soon as the box shows: jewels when its label starts with "보석",
		// otherwise gold.
		if (prize.StartsWith("보석")) Assert.Equal(10 + Number(prize), Jewel());
		else Assert.Equal(10000 + Number(prize), Gold());
		Run("tap jTreasureManager.clickedButton_Ok");
		Assert.Null(Find<jTreasureManager>());
		Assert.False(jUserDefine.isPlayingEvent);

		long gold = Gold();
		string auction = Run("tap jMainManager.showTunaAuction", "show");
		long start = Number(Label(auction, "label_Price"));
		Assert.EndsWith(" 경매", Label(auction, "label_Name"));
		string sold = Run("wait 3.2", "show");
		long final = Number(Label(sold, "label_Price"));
		// After 3.2 s the auction has closed at ten or more times its start price and paid it in.
		Assert.True(final >= start * 10);
		Assert.Contains("낙찰!", Label(sold, "label_Result"));
		Assert.Equal(gold + final, Gold());
		Run("tap jTunaAuctionManager.clickedButton_Ok");
		Assert.Null(Find<jTunaAuctionManager>());
		// Closing the auction does not pay the price a second time.
		Assert.Equal(gold + final, Gold());
	}

	[Fact]
	public void DismantlingABowlMonsterGivesSpecialMaterialsOfItsLevel()
	{
		Sail();
		FightAndWin();
		// Two Button2 taps keep the monster, and the loop below reads its level from the bowl's
		// only entry.
		Run("tap jDialogueManager.clickedButton_Button2", "tap jDialogueManager.clickedButton_Button2", "wait 1");
		int level = 0;
		foreach (int l in MonoSingleton<jUserData>.inst.getFishBowlMonster().Values) level = l;

		Run("tap jMainManager.clickedButton_Fishbowl", "tap button_Desc", "tap jFishBowlManager.clickedButton_TransformMaterial");
		string treasure = Run("tap jSimplePopupManager.clickedButton_Ok", "show");
		Assert.Contains(" 분해", Label(treasure, "label_Title"));
		// Dismantling gives the monster's level as the material count: level 3 shows "x3".
		Assert.Equal("x" + level, Label(treasure, "label_Reward2"));
		Assert.Empty(MonoSingleton<jUserData>.inst.getFishBowlMonster());
		Assert.Null(Find<jFishBowlManager>());

		int white = 0, deep = 0;
		// Summed over material slots 1 to 6, each sea's special materials equal the level.
		for (int i = 1; i <= 6; i++) {
			white += jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea(i);
			deep += jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea(i);
		}
		Assert.Equal(level, white);
		Assert.Equal(level, deep);
		Run("tap jTreasureManager.clickedButton_Ok");
		Assert.Null(Find<jTreasureManager>());
	}
}
