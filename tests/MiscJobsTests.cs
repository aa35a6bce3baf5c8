/*
 * Plays the game through the console from a fresh launch for each test, checking the office,
 * achievements, ranking, map and sea moves, the back key and saves. Checks read both the screen
 * text that Run returns and the game's own data calls. Each test enters the main screen through
 * Voyage, then taps buttons, waits game time and reads the screen. The ranking tests also post to
 * the local server directly through Post, stop it with ServerDown or start a new one. Several
 * tests call Restart to launch again on the same data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Office, achievements, ranking, map and seas, back key and saves (jobs 29, 32, 33, 39, 40).</summary>
public class MiscJobsTests : GameTest
{
	/// <summary>A new player past the first voyage's tutorial (it keeps the menus off): boots, marks the
	/// tutorial seen, registers the nickname and enters the main screen once its buttons are on.</summary>
	string Voyage(string name = "Tester", Action arrange = null)
	{
		// The arrange action runs on the start screen after the tutorial mark and before the
		// nickname is typed, so what it saves is in place when the main screen first builds; six
		// seconds is the wait after Start.
		return EnterMainTutorialSeen(name, 6, false, arrange);
	}

	/// <summary>
	/// Reads MonoSingleton&lt;jUserData&gt;.inst on every use, so no test keeps a reference from
	/// before a Restart.
	/// </summary>
	static jUserData User { get { return MonoSingleton<jUserData>.inst; } }

	// ---- 29 office

	[Fact]
	public void Job29_OfficeUpgradeWithJewelsAddsALotteryChance()
	{
		Voyage();
		// Fifty jewels is the price the office screen shows below; the count read after adding is
		// the baseline the upgrade must lower by exactly 50.
		User.addJewel(50);
		int jewels = User.getJewel();

		string screen = Run("tap jMainManager.clickedButton_Office", "tap jOfficeManager.clickedButton_OfficeItem Button_Office03", "show");
		Assert.Contains("label_Name_Next: Lv1. 인어 합창단", screen);
		Assert.Contains("label_UpgradeJewel: 50", screen);

		screen = Run("tap jOfficeManager.clickedButton_Upgrade", "tap jOfficeManager.clickedButton_Close", "show");
		Assert.Equal(jewels - 50, User.getJewel());
		Assert.Contains("label_ItemLevel2: Lv.1", screen);

		screen = Run("tap jOfficeManager.clickedButton_Close", "tap jMainManager.clickedButton_LotteryTicket", "tap jLotteryManager.clickedButton_UseLottery", "show");
		// The office must be gone before the lottery's remaining chances are read after one use.
		Assert.DoesNotContain("jOfficeManager", screen);
		Assert.Contains("남은 기회 : 13", screen);
	}

	[Fact]
	public void OfficeRefusesAnUpgradeWithoutTheJewelsOrMaterials()
	{
		Voyage();
		// No jewels are added, so the item 1 upgrade is expected to change neither the jewel count
		// nor the item's level.
		int jewels = User.getJewel();
		Run("tap jMainManager.clickedButton_Office", "tap jOfficeManager.clickedButton_OfficeItem Button_Office01", "tap jOfficeManager.clickedButton_Upgrade");
		Assert.Equal(jewels, User.getJewel());
		Assert.Equal(0, jOfficeManager.getOfficeItemLevel(1));

		// The first argument is the material's index and the second the count, so two of white-sea
		// material 1 against a need of three shows 2/3, and manufacture leaves item 9 at level 0.
		jUserData_SpecialMaterial.addSpecialMaterial_WhiteSea(1, 2);
		string screen = Run("tap jOfficeManager.clickedButton_OfficeItem Button_Office09", "tap jOfficeManager.clickedButton_Manufacture", "show");
		Assert.Contains("label_MaterialCount: 2/3", screen);
		Assert.Equal(0, jOfficeManager.getOfficeItemLevel(9));
	}

	[Fact]
	public void OfficeMaterialUpgradeUsesTheMaterialsUpToTheLastLevel()
	{
		Voyage();
		// Six and five against a need of five each: one manufacture leaves white-sea material 2 at
		// 6 - 5 = 1 and deep-sea material 2 at 5 - 5 = 0.
		jUserData_SpecialMaterial.addSpecialMaterial_WhiteSea(2, 6);
		jUserData_SpecialMaterial.addSpecialMaterial_DeepSea(2, 5);

		string screen = Run("tap jMainManager.clickedButton_Office", "tap jOfficeManager.clickedButton_OfficeItem Button_Office11", "show");
		// Both rows with enough material carry the bracketed colour markup, while the 2/3 row in
		// the previous test had none.
		Assert.Contains("label_MaterialCount: [fb5f37]6[-]/5", screen);
		Assert.Contains("label_MaterialCount: [fb5f37]5[-]/5", screen);

		Run("tap jOfficeManager.clickedButton_Manufacture");
		jOfficeManager office = Find<jOfficeManager>();
		Assert.Equal(1, jOfficeManager.getOfficeItemLevel(11));
		Assert.Equal(1, jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea(2));
		Assert.Equal(0, jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea(2));
		Assert.True(office.object_UpgradeTypeMax.activeSelf);
		// Level 1 is already the item's top, so the max marker shows; the static OfficeItemLevel
		// array is indexed from zero, holding item 11 at index 10.
		Assert.Equal(1, jUserDefine.OfficeItemLevel[10]);
	}

	[Fact]
	public void OfficeRadarRunsMoreOftenAsItIsUpgraded()
	{
		Voyage();
		User.addJewel(40);
		Run("tap jMainManager.clickedButton_Office");
		UISprite radar = Find<jOfficeManager>().spriteAnimation_Radar.GetComponent<UISprite>();
		// Before any upgrade the radar only alternates its two error frames, one step per quarter
		// second.
		Assert.Equal("office_radar_error1", radar.spriteName);
		Run("wait 0.25");
		Assert.Equal("office_radar_error2", radar.spriteName);

		Run("tap jOfficeManager.clickedButton_OfficeItem Button_Office12", "tap jOfficeManager.clickedButton_Upgrade", "tap jOfficeManager.clickedButton_Cancel");
		List<string> frames = new List<string> { radar.spriteName.Replace("office_radar_", "") };
		// Ninety steps of 0.03 s sample about 2.7 s; only changes are recorded, so each entry is a
		// new sprite: four error pairs, the three run frames, then error again.
		for (int i = 0; i < 90; i++) {
			Run("wait 0.03");
			string frame = radar.spriteName.Replace("office_radar_", "");
			if (frame != frames[frames.Count - 1]) frames.Add(frame);
		}
		Assert.Equal("error1 error2 error1 error2 error1 error2 error1 error2 run1 run2 run3 error1", string.Join(" ", frames.GetRange(0, 12)));
	}

	// ---- 32 achievements

	[Fact]
	public void Job32_AchievementTableShareAndCountsAfterARestart()
	{
		Voyage();
		// 100000 berries meets that row's goal exactly while 7 fish stays under 100, so one of the
		// 24 rows is reached.
		User.addGold(100000);
		User.addFishCount(1, 7);
		int fish = 7;

		string screen = Run("tap jMainManager.clickedButton_Achievement", "show");
		Assert.Contains("item_Achievement_01", screen);
		Assert.Contains("Label_Count: 100,000/100,000 달성", screen);
		Assert.Contains("Label_Count: " + fish + "/100", screen);
		Assert.Contains("label_Reached: 달성 1/24", screen);

		screen = Run("tap item_Achievement_01", "show");
		Assert.Contains("label_Desc: 베리 100,000 보유 달성!", screen);

		// Restart boots to the start screen on the same data folder; only Start is tapped before
		// both counts are checked against what was saved.
		Restart();
		screen = Run("tap jStartManager.clickedButton_Start", "wait 6", "tap jMainManager.clickedButton_Achievement", "show");
		Assert.Contains("Label_Count: 100,000/100,000 달성", screen);
		Assert.Contains("Label_Count: " + fish + "/100", screen);
	}

	[Fact]
	public void AchievementBerryCountKeepsTheMostHeldAndUnreachedRowsDoNotShare()
	{
		Voyage();
		// After +50000 and -40000 the row still reads 60,000, the peak reached right after the
		// addition, so the later drop does not lower it.
		User.addGold(50000);
		User.addGold(-40000);
		string screen = Run("tap jMainManager.clickedButton_Achievement", "tap item_Achievement_01", "show");
		Assert.Contains("Label_Count: 60,000/100,000", screen);
		// Tapping an unreached row opens no share view, and the reached count stays 0 of 24.
		Assert.DoesNotContain("jAchievementShare", screen);
		Assert.Contains("label_Reached: 달성 0/24", screen);
	}

	// ---- 33 ranking

	[Fact]
	public void Job33_RankingListsEachBoardAndTheOwnRank()
	{
		Voyage("Alpha");
		// Two seconds on the main screen pass before the board is asked for; the later ranking
		// tests keep the same wait before they rely on the player being on the server.
		string screen = Run("wait 2", "tap jRankingManager.showRanking", "wait 1", "show");
		Assert.Contains("label_BoxTitle: 항해 기록", screen);
		Assert.Contains("label_Box2: Alpha", screen);
		// A new player's voyage record is zero, and as the only row it ranks first.
		Assert.Contains("label_Box3: 0번째 섬 0.0km", screen);
		Assert.Contains("label_MyRanking: 1위", screen);

		screen = Run("tap jRankingManager.clickedButton_Tab Button_Tab2", "wait 1", "show");
		Assert.Contains("label_BoxTitle: 누적 흑진주", screen);
		Assert.Contains("label_Box3: " + User.getBlackPearl(), screen);

		screen = Run("tap jRankingManager.clickedButton_Tab Button_Tab3", "wait 1", "show");
		Assert.Contains("label_BoxTitle: 어선 판매 횟수", screen);
		// Tab 3's row must show rank, nickname and a count of 0 as consecutive lines.
		Assert.Contains("label_Box1: 1\n  label_Box2: Alpha\n  label_Box3: 0", screen);

		screen = Run("tap jRankingManager.clickedButton_Close", "show");
		Assert.DoesNotContain("jRankingManager", screen);
		Assert.Contains("scMain [jMainManager", screen);
	}

	[Fact]
	public void RankingFetchesTheNextPageAtItsHundredthRow()
	{
		Voyage("Alpha");
		Run("wait 2");
		using (HttpClient http = new HttpClient()) {
			// Registers 100 other players with voyage distances 7.5 + i, from 8.5 to 107.5, so
			// Alpha at zero ranks 101st behind a full first hundred.
			for (int i = 1; i <= 100; i++) {
				string nick = "Other" + i;
				// Each registration's reply carries the target and package index that the rank
				// post must send back.
				JsonNode reg = Post(http, "/becomeRank/init/excueteRegUser.ctv", "nick", nick, "packageNm", jUserData.PACKAGE_NAME, "billId", "b" + i);
				Post(http, "/becomeRank/rank/excueteRegRank.ctv", "nick", nick, "target", reg["data"]["target"].ToString(),
					"idx", reg["data"]["packageIdx"].ToString(), "targetDetail", "voyageDistance", "targetVal", (7.5 + i).ToString("0.0"));
			}
		}
		jRankingManager ranking = Find<jRankingManager>();
		// In the scene the rows sit in the scroll view, which moves them as it scrolls.
		ranking.wrapContent_Rank.transform.SetParent(ranking.scrollView_Rank.transform, false);

		// Higher distance ranks first, so Other100 at 107.5 heads the list and Other1 at 8.5 is
		// row 100.
		string screen = Run("tap jRankingManager.showRanking", "wait 1", "show");
		Assert.Contains("label_Box1: 1\n  label_Box2: Other100\n  label_Box3: 30번째 섬 2.5km", screen);
		Assert.Contains("label_MyRanking: 101위", screen);

		// Scrolling 9600 brings the hundredth row into view, where the next page is expected to
		// load; 100 more then shows row 101, Alpha.
		ranking.scrollView_Rank.MoveRelative(new Vector3(0, 9600));
		screen = Run("wait 1", "show");
		Assert.Contains("label_Box1: 100\n  label_Box2: Other1\n  label_Box3: 6번째 섬 1.5km", screen);
		ranking.scrollView_Rank.MoveRelative(new Vector3(0, 100));
		screen = Run("show");
		Assert.Contains("label_Box1: 101\n  label_Box2: Alpha", screen);
	}

	/// <summary>
	/// Fields come as name and value pairs in turn, so the array must have an even length; .Result
	/// blocks until the reply arrives, so posts run one after another before the JSON is parsed.
	/// </summary>
	JsonNode Post(HttpClient http, string path, params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		HttpResponseMessage response = http.PostAsync(server.Url + path, new FormUrlEncodedContent(form)).Result;
		return JsonNode.Parse(response.Content.ReadAsStringAsync().Result);
	}

	[Fact]
	public void RankingWithTheServerDownListsNothingAndRegistersAgainWithAServerThatForgot()
	{
		Voyage("Alpha");
		Run("wait 2");
		// With the server stopped the board lists no rows and no own rank.
		ServerDown();
		string screen = Run("tap jRankingManager.showRanking", "wait 1", "show");
		Assert.DoesNotContain("label_Box2", screen);
		Assert.DoesNotContain("label_MyRanking", screen);

		// A new server starts with none of the earlier registrations; GAME_SERVER is pointed at
		// it, and the three second wait lets the game register Alpha again before rank 1 is
		// checked.
		server = GameServer.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
		screen = Run("tap jRankingManager.clickedButton_Tab Button_Tab2", "wait 3", "show");
		Assert.Contains("label_BoxTitle: 누적 흑진주", screen);
		Assert.Contains("label_Box2: Alpha", screen);
		Assert.Contains("label_MyRanking: 1위", screen);
	}

	// ---- 39 map and seas

	[Fact]
	public void Job39_MapSpecialPointAndMovingBetweenTheSeas()
	{
		// The sea move buttons come with the fifteenth boat, the blue sea's group alone.
		string screen = Voyage("Tester", () => User.setFishBoatLevel(14));
		Assert.DoesNotContain("object_MoveButton", screen);
		jMainManager main = Find<jMainManager>();
		// Level 14 was saved on the start screen, so BuildBoat builds level 15 after adding 15 ×
		// 10 = 150 jewels; the move buttons then show with the blue group alone.
		screen = BuildBoat();
		Assert.Contains("  object_MoveButton: (shown)\n  object_MoveButton_Blue: (shown)\n", screen);
		Assert.DoesNotContain("object_MoveButton_White", screen);
		Assert.DoesNotContain("object_MoveButton_Deep", screen);
		// With puzzle reward state 1, the map is expected to show the first special point's clear
		// marker and not the second's.
		User.setPuzzleRewardState(1);

		screen = Run("tap jMainManager.clickedButton_Map", "show");
		Assert.Contains("label_Title: 항해 지도", screen);
		Assert.Contains("label_Distance: " + User.getDistance().ToString("N1") + "km", screen);
		jFishMapManager map = Find<jFishMapManager>();
		Assert.True(map.object_SpecialPointsClear[0].activeSelf);
		Assert.False(map.object_SpecialPointsClear[1].activeSelf);

		screen = Run("tap jFishMapManager.clickedButton_SpecialPoint Button_SpecialPoint2", "show");
		// Opening a special point's puzzle hides the map popup.
		Assert.False(Find<jPopupMenuManager>().object_Map.activeSelf);
		Assert.Contains("jPuzzleManager", screen);

		Run("tap jPuzzleManager.closePuzzle", "tap jMainManager.clickedButton_MoveUp_White");
		Assert.Equal(jUserDefine.SeaState.SeaState_White, jUserDefine.currentSeaState);
		// A sea move hides the move buttons at once; after 2.1 s they return with the new sea's
		// group.
		Assert.False(main.object_MoveButton.activeSelf);
		screen = Run("wait 2.1", "show");
		Assert.Contains("  object_MoveButton: (shown)\n  object_MoveButton_White: (shown)\n", screen);
		Assert.DoesNotContain("object_MoveButton_Blue", screen);
		// Each move waits 2.1 s so the buttons are back before the next tap: white to blue, then
		// blue to deep.
		Run("tap jMainManager.clickedButton_MoveDown_Blue", "wait 2.1", "tap jMainManager.clickedButton_MoveDown_Deep", "wait 2.1");
		Assert.Equal(jUserDefine.SeaState.SeaState_Deep, jUserDefine.currentSeaState);
		Assert.True(main.object_MoveButton.activeSelf && main.object_MoveButton_Deep.activeSelf);
		Assert.False(main.object_MoveButton_Blue.activeSelf);
		Run("tap jMainManager.clickedButton_MoveUp_Blue");
		Assert.Equal(jUserDefine.SeaState.SeaState_Blue, jUserDefine.currentSeaState);

		// Past the last leg the ship rests on the last point (the scene lays the points out in a row).
		for (int i = 0; i < map.object_Points.Length; i++) map.object_Points[i].transform.localPosition = new Vector3(i, 0);
		User.setDistance(6000000);
		map.refreshMap();
		// With points laid at x = 0, 1, 2…, the ship past the last leg sits at the last point's x,
		// Length - 1.
		Assert.Equal(map.object_Points.Length - 1, map.object_Ship.transform.localPosition.x);
	}

	[Fact]
	public void RankingStaysClosedForAReturningPlayerUntilOpened()
	{
		Voyage("Alpha");
		Run("wait 2");
		Restart();
		// Console.Error is captured around the returning player's start so any exception the game
		// writes there fails the check; the finally restores the real writer even if Run throws.
		StringWriter errors = new StringWriter();
		TextWriter console = Console.Error;
		Console.SetError(errors);
		string screen;
		try {
			screen = Run("tap jStartManager.clickedButton_Start", "wait 6", "show");
		} finally {
			Console.SetError(console);
		}
		Assert.DoesNotContain("Exception", errors.ToString());
		// The own rank stays hidden until the ranking is opened, then shows first place.
		Assert.DoesNotContain("label_MyRanking", screen);
		Assert.Contains("label_MyRanking: 1위", Run("tap jRankingManager.showRanking", "wait 1", "show"));
	}

	// ---- 40 back key and saves

	[Fact]
	public void Job40_BackKeyPopupSavesAndReturnsToTheStartAndSavesSurviveARestart()
	{
		Voyage();
		// Seven fish of kind 1 show as 7%, and 12% after five more of kind 2, one percent per fish
		// in these cases.
		User.addFishCount(1, 7);
		string screen = Run("key escape", "show");
		Assert.Contains("Object_BackButtonPopup(Clone) [jBackButtonPopupManager]", screen);

		// The O button returns to the start scene while the base and common scenes stay loaded.
		screen = Run("tap jBackButtonPopupManager.ClickedButton_O", "wait 4", "show");
		Assert.Contains("scenes: scBase, scCommon, scStart", screen);

		screen = Run("tap jStartManager.clickedButton_Start", "wait 6", "show");
		Assert.Contains("label_FisheryPercent: 7%", screen);

		User.addFishCount(2, 5);
		// The five fish added after the back-key save must survive Restart, which quits and saves.
		Restart();
		screen = Run("tap jStartManager.clickedButton_Start", "wait 6", "show");
		Assert.Contains("label_FisheryPercent: 12%", screen);
	}

	[Fact]
	public void BackKeyWaitsForAnOpenDialogueThenOpensThePopupOnceAndItsCancelStays()
	{
		Voyage();
		// The back key is ignored while the island dialogue is open.
		string screen = Run("tap jMainManager.showMysteryIsland", "key escape", "show");
		Assert.Contains("신비로운 기운이 감도는 섬을 발견했다.", screen);
		Assert.DoesNotContain("Object_BackButtonPopup", screen);

		// Two escapes after the dialogue closes must leave exactly one popup.
		screen = Run("tap jDialogueManager.clickedButton_Skip", "tap jDialogueManager.clickedButton_Button2", "key escape", "key escape", "show");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "Object_BackButtonPopup"));

		// X closes the popup and the main scene stays loaded.
		screen = Run("tap jBackButtonPopupManager.ClickedButton_X", "show");
		Assert.DoesNotContain("Object_BackButtonPopup", screen);
		Assert.Contains("scenes: scBase, scCommon, scMain", screen);
	}

}
