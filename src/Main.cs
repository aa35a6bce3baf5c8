/*
 * Declares what the game's scenes hold and then starts them from the console. Setup only registers
 * descriptions with Player and loads nothing. Each array field's length is fixed by ArrayLength,
 * and the loops further down fill that same array's numbered parts, so the two counts must stay
 * equal. Main calls Setup before Load, so every description is in place when scLogo and the scenes
 * after it are built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: the game's scenes as the engine stand-in builds them (the scenes themselves are not
/// written), the lengths of the serialized arrays the code indexes, the scene objects that start
/// hidden, carry a script or sit in another, the rows of a scene list, the settings the scene holds, the scripts and
/// values the scenes give some named objects, the root components of the prefabs the code instantiates without
/// asking for them, then the console player from scLogo.
/// </summary>
public static class GameMain
{
	public static void Setup()
	{
		// Each Root call takes a path, a tag (null for none) and the component types placed on
		// that root object; Root returns the scene again, which is how further roots are chained.
		Player.Scene("scLogo").Root("scLogo", null, typeof(jLogoManager));
		Player.Scene("scBase").Root("scBase", null, typeof(jUIManager));
		// One scCommon root carries fifteen components, jUserData first, while TnkHandler and
		// NasHandler each get a root object of their own.
		Player.Scene("scCommon").Root("scCommon", null,
			typeof(jUserData), typeof(AudioController), typeof(jAudioManager), typeof(jCommonManager),
			typeof(jDialogueManager), typeof(jFadeIOManager), typeof(jFishAndMaterialData),
			typeof(jQuestManager), typeof(jAchievementManager), typeof(jCouponQuizManager),
			typeof(BecomeInappManager), typeof(BecomeOfferwallAds), typeof(BecomeVideoAds),
			typeof(TapjoyHandler), typeof(AdpopcornHandler))
			.Root("TnkHandler", null, typeof(TnkHandler)).Root("NasHandler", null, typeof(NasHandler));
		// scStart, scMain and scIntro tag their root "SCENE"; the scenes above pass null.
		Player.Scene("scStart").Root("scStart", "SCENE", typeof(jStartManager));
		// The slash in "scMain/Ranking" puts the ranking root inside scMain, so jRankingManager
		// sits apart from jMainManager's object.
		Player.Scene("scMain").Root("scMain", "SCENE",
			typeof(jMainManager), typeof(jTutorialManager), typeof(jTimeEventManager))
			.Root("scMain/Ranking", null, typeof(jRankingManager));
		Player.Scene("scIntro").Root("scIntro", "SCENE", typeof(jIntroManager));

		Player.ArrayLength(typeof(jStartManager), "button_OnOff", 4);
		Player.ArrayLength(typeof(jQuestManager), "questButtons", 3);
		// Lengths taken from jUserData constants follow those constants, so changing a fisherman,
		// fish, material or boat maximum resizes every array built from it.
		Player.ArrayLength(typeof(jMainManager), "object_SpecialCharacter", jUserData.SpecialFisherMan_Count);
		Player.ArrayLength(typeof(jMainManager), "object_Captain", 3);
		Player.ArrayLength(typeof(jFisherManManager), "fisherMan_Normal", jUserData.NormalFisherMan_Count);
		Player.ArrayLength(typeof(jFisherManManager), "fisherMan_Special", jUserData.SpecialFisherMan_Count);
		Player.ArrayLength(typeof(jFisheryManager), "fisheryItem_Fish", jUserData.Fish_Index_Max);
		Player.ArrayLength(typeof(jFisheryManager), "fisheryItem_Material", jUserData.Material_Index_Max);
		Player.ArrayLength(typeof(jFishBoatManager), "boatItems", jUserData.FishBoat_Level_Max);
		Player.ArrayLength(typeof(jFishingManager), "sprite_TabImage", 3);
		Player.ArrayLength(typeof(jFishingManager), "object_ButtonBlind", 4);
		Player.ArrayLength(typeof(jFishingManager), "label_TabLevel", 3);
		Player.ArrayLength(typeof(jFishingManager), "label_TabName", 3);
		Player.ArrayLength(typeof(jFishingManager), "label_TabDesc", 3);
		Player.ArrayLength(typeof(jFishingManager), "object_State", 3);
		Player.ArrayLength(typeof(jMatTransformerManager), "transformerItems", jUserData.Material_Index_Max);
		Player.ArrayLength(typeof(jUpgradeBadgeManager), "object_UpgradeBadge", 3);
		Player.ArrayLength(typeof(jLotteryManager), "item_Lottery", 25);
		Player.ArrayLength(typeof(jLotteryManager), "examItem_Lottery", 2);
		Player.ArrayLength(typeof(jLotteryExamItem), "object_Star", 4);
		Player.ArrayLength(typeof(jLotteryManager), "prefab_SpecialCharacter", jUserData.SpecialFisherMan_Count);
		Player.ArrayLength(typeof(jLotteryManager), "sprite_bg", jUserData.SpecialFisherMan_Count);
		// These two lengths come from the length of a jUserData array, so one more entry there
		// adds one more UI slot.
		Player.ArrayLength(typeof(jGhostShopManager), "items", jUserData.GhostShopItem_Level_Max.Length);
		Player.ArrayLength(typeof(jPuzzleManager), "object_puzzleTab", jUserData.Puzzle_Reward_Jewel.Length);
		Player.ArrayLength(typeof(jPuzzleManager), "object_puzzleButton", jUserData.Puzzle_Reward_Jewel.Length);
		Player.ArrayLength(typeof(jPirateShipManager), "particle_Cards", 3);
		Player.ArrayLength(typeof(jPirateShipManager), "renderer_Cards", 3);
		Player.ArrayLength(typeof(jPirateShipManager), "sprite_Cards", 4);
		Player.ArrayLength(typeof(jRankingManager), "object_TabButton", 3);
		Player.ArrayLength(typeof(jRankingManager), "sprite_BoxImage", 3);
		Player.ArrayLength(typeof(jShip), "object_Engine", 4);
		Player.ArrayLength(typeof(jShip), "object_Sail", jUserData.FishBoat_Level_Max);
		Player.ArrayLength(typeof(jShip), "object_Oar", 4);
		// The map's point array is six longer than Spot_Index_Max, while the letter items below
		// get Spot_Index_Max + 1; each is separate, so changing the spot count moves both.
		Player.ArrayLength(typeof(jFishMapManager), "object_Points", jUserData.Spot_Index_Max + 6);
		Player.ArrayLength(typeof(jFishMapManager), "object_SpecialPoints", 5);
		Player.ArrayLength(typeof(jFishMapManager), "object_SpecialPointsClear", 5);
		Player.ArrayLength(typeof(jOfficeManager), "label_ItemLevel", 12);
		Player.ArrayLength(typeof(jOfficeManager), "object_FishingRod", 4);
		Player.ArrayLength(typeof(jOfficeManager), "object_Trophy", 3);
		Player.ArrayLength(typeof(jOfficeManager), "object_Knife", 3);
		Player.ArrayLength(typeof(jOfficeManager), "object_MaterialBox", 12);
		Player.ArrayLength(typeof(jEventManager), "object_Captain_Items", 3);
		Player.ArrayLength(typeof(jEventManager), "object_Pet_Items", 4);
		Player.ArrayLength(typeof(jItemBagManager), "potions_Icon", 4);
		Player.ArrayLength(typeof(jItemBagManager), "itemBagItems", 4);
		// The special-material slots are twice SpecialMaterial_Index_Max.
		Player.ArrayLength(typeof(jItemBagManager), "itemSpecialMaterial", jUserData.SpecialMaterial_Index_Max * 2);
		Player.ArrayLength(typeof(jEventManager), "object_Tab", 7);
		Player.ArrayLength(typeof(jEventManager), "object_Button", 7);
		Player.ArrayLength(typeof(jDialogueButton), "object_ButtonType", 2);
		Player.ArrayLength(typeof(jDialogueButton), "label_Title", 1);
		Player.ArrayLength(typeof(jLetterManager), "object_Items", jUserData.Spot_Index_Max + 1);
		Player.ArrayLength(typeof(jPremiumItemManager), "object_TabButtons", 4);
		Player.ArrayLength(typeof(jPremiumItemManager), "object_TabObjects", 4);

		// The delete popup starts hidden and also carries a DeletePopup component.
		Player.Field(typeof(jStartManager), "object_DelPopup", false, typeof(DeletePopup));
		Player.Field(typeof(jDialogueManager), "object_Dialogue", false);
		Player.Field(typeof(jDialogueManager), "object_InputBerry", false);
		Player.Field(typeof(jFishBowlMonster), "button_Gold", false);
		Player.Field(typeof(jRankingManager), "object_Ranking", false);
		Player.Field(typeof(jPopupMenuManager), "object_PopupMenu", false);
		Player.Field(typeof(jPopupMenuManager), "object_Map", false);
		Player.Field(typeof(jPopupMenuManager), "object_Fishery", false);
		Player.Field(typeof(jPopupMenuManager), "object_FishBoat", false);
		Player.Field(typeof(jPopupMenuManager), "object_Fishing", false);
		Player.Field(typeof(jPopupMenuManager), "object_MatTransformer", false);
		Player.Field(typeof(jDripPopupManager), "sprite_Bg", false);
		Player.Field(typeof(jLotteryManager), "object_Lottery", false);
		Player.Field(typeof(jMainManager), "object_Button_GoldTurtle", false);
		Player.Field(typeof(jMainManager), "object_Button_SpecialCharacter", false);
		// The sea-move buttons: one group per sea, in the move button; the scene starts in the blue sea.
		foreach (string sea in new[] { "Blue", "White", "Deep" }) {
			// Only the Blue group is passed true; White and Deep are passed false. All three are
			// then placed under object_MoveButton.
			Player.Field(typeof(jMainManager), "object_MoveButton_" + sea, sea == "Blue");
			Player.Under(typeof(jMainManager), "object_MoveButton_" + sea, "object_MoveButton");
		}
		Player.Under(typeof(jFisherMan), "sprite_BubbleItem", "object_Bubble");
		Player.Field(typeof(jOfficeManager), "object_Upgrade", false);
		Player.Field(typeof(jOfficeManager), "object_Info", false);
		Player.Field(typeof(jOfficeManager), "object_InfoBox", false);
		// Seven jRankingItem rows are made under wrapContent_Rank.
		Player.Rows(typeof(jRankingManager), "wrapContent_Rank", 7, typeof(jRankingItem));

		// The scene's analytics settings: an event token for each product sold.
		List<string> products = new List<string>(jUserData.IAP_KEY_JEWEL);
		// The order is every jewel key, then the special, pet, captain and gosu keys, then the
		// single super key.
		products.AddRange(jUserData.IAP_KEY_PREMIUM_SPECIAL);
		products.AddRange(jUserData.IAP_KEY_PREMIUM_PET);
		products.AddRange(jUserData.IAP_KEY_PREMIUM_CAPTAIN);
		products.AddRange(jUserData.IAP_KEY_PREMIUM_GOSU);
		products.Add(jUserData.IAP_KEY_SUPER);
		// The same list is given as both the key setting and the token-value setting.
		Player.Value(typeof(BecomeOfferwallAds), "adjustKey_AOS", products);
		Player.Value(typeof(BecomeOfferwallAds), "adjustTokenValue_AOS", products);

		// Pets, potions and bag slots 1 to 4; the event shop's items, named as the player taps them.
		string[] petNames = { "돌핑", "후르티", "러버덕", "인어공주" };
		// Four passes match the length 4 set for potions_Icon, itemBagItems and object_Pet_Items.
		// Part names count from 0 but indices from 1, so potions_Icon0 gets posionIndex=1.
		for (int i = 1; i <= 4; i++) {
			Player.Part("object_Pet" + i, typeof(jPet), "petIndex=" + i);
			Player.Part("potions_Icon" + (i - 1), typeof(jPosion), "posionIndex=" + i + " addTime=30");
			Player.Part("itemBagItems" + (i - 1), typeof(jItemBagItem), "itemIndex=" + i);
			Player.Part("object_Pet_Items" + (i - 1), typeof(jEventPetItem), "itemIndex=" + i + " petName=" + petNames[i - 1]);
		}
		// Items 1 to 4 get price 30 and reward 1; items 5 to 8 get price 300 and reward 11.
		for (int i = 1; i <= 8; i++)
			Player.Part("Item_Posion" + i, typeof(jEventPremiumItem), "itemIndex=" + i + (i <= 4 ? " itemPrice=30 itemReward=1" : " itemPrice=300 itemReward=11"));
		// Three passes match the length 3 of object_Captain_Items.
		for (int i = 1; i <= 3; i++) {
			Player.Part("object_Captain_Items" + (i - 1), typeof(jEventPremiumItem), "itemIndex=" + i + " itemPrice=1120");
			// Price and ratio are both i*i*10 and bonus is (i-1)*10, so the three items are
			// 10/10/0, 40/40/10 and 90/90/20.
			Player.Part("Item_Berry" + i, typeof(jEventGoldItem), "itemIndex=" + i + " itemPrice=" + (i * i * 10) + " berryRatio=" + (i * i * 10) + " berryBonus=" + (i - 1) * 10);
		}
		// One Item_Jewel part per jewel key, so adding a key adds a shop item.
		for (int i = 1; i <= jUserData.IAP_KEY_JEWEL.Length; i++)
			Player.Part("Item_Jewel" + i, typeof(jEventPremiumItem), "itemIndex=" + i);
		Player.Part("object_Fisherman_MasterItem", typeof(jEventMasterItem), "itemIndex=5");
		// The numbered rows of the material transformer, the lottery board and the ghost shop's list.
		for (int i = 1; i <= jUserData.Material_Index_Max; i++)
			Player.Part("transformerItems" + (i - 1), typeof(jMatTransformerItem), "itemIndex=" + i);
		// The count 25 must equal item_Lottery's length set above.
		for (int i = 1; i <= 25; i++)
			Player.Part("item_Lottery" + (i - 1), typeof(jLotteryItem), "itemIndex=" + i);
		for (int i = 1; i <= jUserData.GhostShopItem_Level_Max.Length; i++)
			Player.Part("items" + (i - 1), typeof(jGhostShopItem), "index=" + i);

		// Each prefab path is given the component its root carries.
		Player.Prefab("CommonScene/Object_CouponQuiz", typeof(jCouponQuizPopupManager));
		Player.Prefab("MainScene/Object_Review", typeof(jReviewManager));
		Player.Prefab("MainScene/Object_BackButtonPopup", typeof(jBackButtonPopupManager));
	}

	public static void Main(string[] args)
	{
		// Setup runs first so the descriptions exist before any scene loads.
		Setup();
		Player.Load("scLogo");
		// Console.In and Console.Out are handed to Run as its input and output.
		Player.Run(Console.In, Console.Out);
	}
}
