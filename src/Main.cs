using System;
using UnityEngine;

/// <summary>
/// The start: the game's scenes as the engine stand-in builds them (the scenes themselves are not
/// written), the lengths of the serialized arrays the code indexes, the rows a scene list held, the
/// objects a scene held hidden, the root components of the prefabs the code instantiates without
/// asking for them, then the console player from scLogo.
/// </summary>
public static class GameMain
{
	public static void Setup()
	{
		Player.Scene("scLogo").Root("scLogo", null, typeof(jLogoManager));
		Player.Scene("scBase").Root("scBase", null, typeof(jUIManager));
		Player.Scene("scCommon").Root("scCommon", null,
			typeof(jUserData), typeof(AudioController), typeof(jAudioManager), typeof(jCommonManager),
			typeof(jDialogueManager), typeof(jFadeIOManager), typeof(jFishAndMaterialData),
			typeof(jQuestManager), typeof(jAchievementManager), typeof(jCouponQuizManager),
			typeof(BecomeInappManager), typeof(BecomeOfferwallAds), typeof(BecomeVideoAds),
			typeof(TnkHandler), typeof(NasHandler), typeof(TapjoyHandler), typeof(AdpopcornHandler));
		Player.Scene("scStart").Root("scStart", "SCENE", typeof(jStartManager));
		Player.Scene("scMain").Root("scMain", "SCENE",
			typeof(jMainManager), typeof(jTutorialManager), typeof(jTimeEventManager))
			.Root("scMain/Ranking", null, typeof(jRankingManager));
		Player.Scene("scIntro").Root("scIntro", "SCENE", typeof(jIntroManager));

		Player.ArrayLength(typeof(jStartManager), "button_OnOff", 4);
		Player.ArrayLength(typeof(jQuestManager), "questButtons", 3);
		Player.ArrayLength(typeof(jMainManager), "object_SpecialCharacter", jUserData.SpecialFisherMan_Count);
		Player.ArrayLength(typeof(jMainManager), "object_Captain", 3);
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
		Player.ArrayLength(typeof(jUpgradeBadgeManager), "object_UpgradeBadge", 3);
		Player.ArrayLength(typeof(jLotteryManager), "item_Lottery", 25);
		Player.ArrayLength(typeof(jLotteryManager), "examItem_Lottery", 2);
		Player.ArrayLength(typeof(jLotteryManager), "prefab_SpecialCharacter", jUserData.SpecialFisherMan_Count);
		Player.ArrayLength(typeof(jLotteryManager), "sprite_bg", jUserData.SpecialFisherMan_Count);
		Player.ArrayLength(typeof(jPirateShipManager), "particle_Cards", 3);
		Player.ArrayLength(typeof(jPirateShipManager), "renderer_Cards", 3);
		Player.ArrayLength(typeof(jRankingManager), "object_TabButton", 3);
		Player.ArrayLength(typeof(jRankingManager), "sprite_BoxImage", 3);
		Player.ArrayLength(typeof(jShip), "object_Engine", 4);
		Player.ArrayLength(typeof(jShip), "object_Sail", jUserData.FishBoat_Level_Max);
		Player.ArrayLength(typeof(jShip), "object_Oar", 4);
		Player.ArrayLength(typeof(jFishMapManager), "object_Points", jUserData.Spot_Index_Max + 3);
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
		Player.ArrayLength(typeof(jItemBagManager), "itemSpecialMaterial", jUserData.SpecialMaterial_Index_Max * 2);

		Player.Rows(typeof(jRankingManager), "wrapContent_Rank", 7, typeof(jRankingItem));

		Player.Hidden(typeof(jDialogueManager), "object_Dialogue");
		Player.Hidden(typeof(jRankingManager), "object_Ranking");
		Player.Hidden(typeof(jPopupMenuManager), "object_PopupMenu");
		Player.Hidden(typeof(jPopupMenuManager), "object_Map");
		Player.Hidden(typeof(jPopupMenuManager), "object_Fishery");
		Player.Hidden(typeof(jPopupMenuManager), "object_FishBoat");
		Player.Hidden(typeof(jPopupMenuManager), "object_Fishing");
		Player.Hidden(typeof(jPopupMenuManager), "object_MatTransformer");
		Player.Hidden(typeof(jOfficeManager), "object_Upgrade");
		Player.Hidden(typeof(jOfficeManager), "object_Info");
		Player.Hidden(typeof(jOfficeManager), "object_InfoBox");

		Player.Prefab("CommonScene/Object_CouponQuiz", typeof(jCouponQuizPopupManager));
		Player.Prefab("MainScene/Object_Review", typeof(jReviewManager));
		Player.Prefab("MainScene/Object_BackButtonPopup", typeof(jBackButtonPopupManager));
	}

	public static void Main(string[] args)
	{
		Setup();
		Player.Load("scLogo");
		Player.Run(Console.In, Console.Out);
	}
}
