/*
 * Keeps the fishing game's player progress as named ES2 save entries: currencies, upgrade levels,
 * fishbowl monsters, ghost shop and masters items, puzzles, potions and flags. Most getters test
 * the key with ES2.Exists and fall back to a default (often 1 for levels, 0 for counts), while add
 * methods do a load, change and save themselves. Fish and material counts go through
 * jUserData_Fish and jUserData_Material instead of direct keys. Many setters and adders also
 * refresh main-scene UI, sounds, achievements or retention events. backup_UserData moves an older
 * save from the Resources location into File storage.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Scene-wide singleton reached as MonoSingleton&lt;jUserData&gt;.inst; its own code calls back
/// into that instance too. Apart from the static FishBoat_Speed, the values it manages live in ES2
/// storage rather than in instance fields.
/// </summary>
public class jUserData : MonoSingleton<jUserData> {

	/// <summary>
	/// ES2 key under which setUserId stores the id string and getUserId reads it.
	/// </summary>
	static string UserId = "UserId";
	public static string[] IAP_KEY_JEWEL = { "gem_3000", "gem_10000", "gem_30000", "gem_50000", "gem_70000", "gem_100000" };
	public static string[] IAP_KEY_PREMIUM_SPECIAL = { "pm_3000", "pm_10000", "pm_20000", "pm_30000", "pm_50000" };
	public static string[] IAP_KEY_PREMIUM_PET = { "npet_12000", "npet_50000" };
	public static string[] IAP_KEY_PREMIUM_CAPTAIN = { "bfk_captain_29900", "bfk_captain_50000" };
	public static string[] IAP_KEY_PREMIUM_GOSU = { "bfk_gosu_30000", "bfk_gosu_50000", "bfk_gosu_100000" };

	public static string IAP_KEY_SUPER = "spm_30000"; 

	public static string PACKAGE_NAME = "com.dalrovan.ggggbigfisherman";

	// 지역 변동주기
	public static int Fishery_Level_Max = 16;
	/// <summary>
	/// Seconds in one market price cycle; getMarketPriceTime counts down from this value since the
	/// last setMarketPriceTime.
	/// </summary>
	public static int Fishery_MarketPrice_Time = 30;
	public static int FishBoat_Level_Max = 15;
	public static int FisherMan_Level_Max = 16;
	public static int Fishing_Level_Max = 18;
	public static int FishBowl_Level_Max = 9;
	/// <summary>
	/// Mutable static: setFishBoatSpeed overwrites it with the ghost shop bonus already applied,
	/// and getFishBoatSpeed returns it as is.
	/// </summary>
	public static int FishBoat_Speed = 20;
	/// <summary>
	/// Bounds the ghost shop loops in backup_UserData; item indexes are 1-based, so 1 through 14
	/// are valid, matching the 14 names in getGhostShopItemName.
	/// </summary>
	public static int GhostShopItem_Index_Max = 14;

    // 물고기 종류
    public static int Fish_Index_Max = 25;
    public static int SpecialFish_Count = 3;

    /// <summary>
    /// Sizes the zero-filled material market price array in getMarketPrice and the material loops
    /// in backup_UserData and getCatchCount.
    /// </summary>
    public static int Material_Index_Max = 14;
    public static int SpecialMaterial_Index_Max = 6;

    public static float SeaMonster_RewardTime = 300f;	// 5분 주기로 지급

    public static float EventItem_Time = 3600f; // 우연의 선물 노력하면 시간 받기 시간 1시간
    public static float EventItem_4_Time = 28800f; // 소환 노력하면 시간 받기 시간 8시간

    public static int Reset_Double_Jewel = 100;			// 환생 할인율 1회당 100%
    public static int Gamble_Input_Min = 1000;			// 도박최소 금액 사암

    /// <summary>
    /// Five entries, one for each puzzle reward flag index 1 to 5 that backup_UserData copies.
    /// </summary>
    public static int[] Puzzle_Reward_Jewel = { 10, 15, 20, 25, 30 };

    /// <summary>
    /// setFisherManLevel refreshes the fishing max count only for levels above
    /// NormalFisherMan_Count.
    /// </summary>
    public static int NormalFisherMan_Count = 8;
    /// <summary>
    /// Five special fishermen; isSoldOutSpecialFisherman checks this many slots and
    /// setSpecialFisherman hides the premium box button once the count reaches it.
    /// </summary>
    public static int SpecialFisherMan_Count = 5;

    public static string[] SpecialFisherMan_Name = { "핑핑이", "바니바니", "드루피", "플루토", "공남이" };
    public static string[] Captain_Name = { "대머리선장", "기스무진 2세", "콧수염선장" };


    /// <summary>
    /// One maximum per ghost shop item, 14 entries, read at position index - 1 for the 1-based item
    /// index.
    /// </summary>
    public static int[] GhostShopItem_Level_Max = { 8, 25, 25, 10, 25, 30, 30, 30, 30, 10, 10, 10, 20, 20 };

    public static int Spot_Index_Max = 50;

	public static int[] Material_Ratio = { 15000, 8000, 6000, 5000, 2000, 1000, 500, 200, 100, 50, 10, 1 };
    public static int MaterialRatioMax = 100000;

    #region Variables
    /// <summary>
    /// ES2 key names. Several are prefixes with an index or type appended, for example
    /// UserData_GhostShopItem_Level + 3 gives the key "UserData_GhostShopItem_Level3".
    /// </summary>
    static string IsShown_Intro = "IsShown_Intro";
	static string IsShown_Tutorial = "IsShown_Tutorial";
	static string IsShown_Lottery = "IsShown_Lottery";
	static string IsShown_Office = "IsShown_Office";
	static string IsShown_Review = "IsShown_Review";

	static string UserData_Name = "UserData_Name";
	static string UserData_Level = "UserData_Level";

	static string UserData_Gold = "UserData_Gold";
	static string UserData_Jewel = "UserData_Jewel";
	static string UserData_BlackPearl = "UserData_BlackPearl";
	static string UserData_Lottery = "UserData_Lottery";
	static string UserData_Distance = "UserData_Distance";

	static string UserData_Level_FishBoat = "UserData_Level_FishBoat";
	static string UserData_Level_FisherMan = "UserData_Level_FisherMan";
	static string UserData_Level_FishNet = "UserData_Level_FishNet";
	static string UserData_Level_Bait = "UserData_Level_Bait";
	static string UserData_Fishery_Level = "UserData_Fishery_Level";
	static string UserData_Fish_Count = "UserData_Fish_Count";
	static string UserData_Material_Count = "UserData_Material_Count";
	static string UserData_MaxCatchCount = "UserData_MaxCatchCount";
	/// <summary>
	/// Base key: getMarketPrice and setMarketPrice add "_Fish" or "_Material", and the timestamp
	/// uses "_Time".
	/// </summary>
	static string UserData_Fishery_MarketPrice = "UserData_Fishery_MarketPrice";

	static string UserData_FishBowl_Show = "UserData_FishBowl_Show";
	static string UserData_FishBowl_Level = "UserData_FishBowl_Level";
	static string UserData_FishBowl_Monster = "UserData_FishBowl_Monster";
	static string UserData_MaxMonsterCount = "UserData_MaxMonsterCount";
	static string UserData_GhostShopItem_Level = "UserData_GhostShopItem_Level";
	static string UserData_GhostShopItem_Value = "UserData_GhostShopItem_Value";

    static string UserData_Special_Fisherman = "UserData_Special_Fisherman";
    static string UserData_Special_Fisherman_New = "UserData_Special_Fisherman_New";

    static string UserData_Puzzle = "UserData_Puzzle";
	static string UserData_Puzzle_Reward = "UserData_Puzzle_Reward";

    static string UserData_ResetCount = "UserData_ResetCount";

    static string UserData_IGAW_TypeValue = "UserData_IGAW_TypeValue";
    
    static string UserData_Posion_Count = "UserData_Posion_Count";

    static string UserData_MastersItem_Level = "UserData_MastersItem_Level";
    static string UserData_MastersItem_Value = "UserData_MastersItem_Value";

    static string UserData_LastTimeEventKey = "UserData_LastTimeEventKey";
    #endregion

    /// <summary>
    /// Maps a 1-based ghost shop item index to its display name; index 0 or anything above 14
    /// throws IndexOutOfRangeException.
    /// </summary>
    public string getGhostShopItemName(int index)
	{
		string[] ItemNameList = { 
			"터보엔진", 
			"황금거북 레이더", 
			"보물 레이더", 
			"포획용 작살", 
			"낚시대", 
			"괴물 사냥꾼", 
			"베리 사냥꾼", 
			"수산 시장", 
			"퀘스트의 달인", 
			"업글의 달인", 
			"제작의 달인",
            "재료변환의 달인",
            "흑진주\n마스터",
            "재료왕 김재료"};
		// Shifts the 1-based index to the 0-based array position, so index 1 returns the first
		// name.
		return ItemNameList[index - 1];
	}


	/// <summary>
	/// Overwrites any earlier id; getUserId returns string.Empty until this is called.
	/// </summary>
	public void setUserId(string userId)
	{
		ES2.Save<string>(userId, UserId);
	}
	public string getUserId()
	{
		if (ES2.Exists(UserId)) {
			return ES2.Load<string>(UserId);
		}
		return string.Empty;
	}
    /// <summary>
    /// Moves an older save from the Resources location into File storage. It reads every value
    /// while the default location is Resources, switches the default to File, then writes them back
    /// through the normal setters. Reading and writing must stay in that order, because every
    /// getter and setter uses the global default location.
    /// </summary>
    public void backup_UserData()
    {
        // From here until it is switched back, every ES2 call without an explicit location reads
        // the Resources data.
        ES2GlobalSettings.defaultSaveLocation = ES2Settings.SaveLocation.Resources;
        // A missing name counts as no old save: the default location is restored to File before
        // returning, so later calls still use File storage.
        if (isExistName() == false)
        {
            ES2GlobalSettings.defaultSaveLocation = ES2Settings.SaveLocation.File;
            return;
        }

        // The quiz data is loaded now while Resources is active; setSavedQuizData writes it after
        // the switch.
        MonoSingleton<jCouponQuizManager>.inst.getSavedQuizData();
        Debug.LogError("backup_UserData");
        bool isShown_Intro = getShownIntro();
        bool isShown_Tutorial = getShownTutorial();
        bool isShown_Lottery = getShownLottery();
        string userName = getName();
        int userLevel = getLevel();

        // The _Old getters read the plain keys of the old save; the matching setters below write
        // the encrypted keys, which getGold, getJewel and related getters read.
        long userGold = getGold_Old();
        int userJewel = getJewel_Old();
        int userBlackPearl = getBlackPearl_Old();
        int userLottery = getLottery_Old();

        float userDistance = getDistance();
        int userFishBoat = getFishBoatLevel();
        int userUsedFishBoat = getUsedFishBoat();
        int userFisherMan = getFisherManLevel();
        int userFishNet = getFishNetLevel();
        int userBait = getBaitLevel();
        int userFishery = getFisheryLevel();

        int maxCatchCount = getMaxCatchCount();

        int maxMonsterCount = getMaxMonsterCount();

        bool isShownFishBowl = this.isShownFishBowl();
        int fishBowl = getFishBowlLevel();
        Dictionary<string, int> fishBowlMonster = getFishBowlMonster();

        // Ghost shop levels and values are collected into 0-based arrays from 1-based indexes, so
        // slot 0 holds item 1.
        int[] ghostShopItemLevels = new int[GhostShopItem_Index_Max];
        for (int i = 0; i < GhostShopItem_Index_Max; i++)
            ghostShopItemLevels[i] = getGhostShopItemLevel(i + 1);

        int[] ghostShopItemValues = new int[GhostShopItem_Index_Max];
        for (int i = 0; i < GhostShopItem_Index_Max; i++)
            ghostShopItemValues[i] = getGhostShopItemValue(i + 1);

        int[] userFishCounts = new int[Fish_Index_Max];
        for (int i = 0; i < Fish_Index_Max; i++)
        {
			// Old saves kept one key per fish index; these counts are later handed to
			// jUserData_Fish.
			userFishCounts[i] = getFishCount_Old(i + 1);
        }

        int[] userMaterialCounts = new int[Material_Index_Max];
        for (int i = 0; i < Material_Index_Max; i++)
        {
			userMaterialCounts[i] = getMaterialCount_Old(i + 1);
        }

        int spCharMan = getSpecialFisherman();

        int puzzle = getPuzzle();

        bool[] isRewardPuzzles = new bool[5];
        for (int i = 0; i < 5; ++i)
            isRewardPuzzles[i] = getPuzzleRewardState(i + 1);

        int resetCount = getResetCount();


        bool hasSeanomo = false;
        bool hasPosunbokchang = false;
        bool hasStarterpack = false;

        // The three timestamps are kept only when present; the has flags stop an empty DateTime
        // from being written to File storage.
        DateTime seanomoDate = new DateTime();
        DateTime posunbokchangDate = new DateTime();
        DateTime starterpackDate = new DateTime();

        if (ES2.Exists("Event_Item_Time_3"))
        {
            seanomoDate = DateTime.FromBinary(ES2.Load<long>("Event_Item_Time_3"));
            hasSeanomo = true;
        }
        if (ES2.Exists("Event_Item_Time_4"))
        {
            posunbokchangDate = DateTime.FromBinary(ES2.Load<long>("Event_Item_Time_4"));
            hasPosunbokchang = true;
        }
		if(ES2.Exists("Event_Item_Time_6"))
		{
			starterpackDate = DateTime.FromBinary(ES2.Load<long>("Event_Item_Time_6"));
			hasStarterpack = true;
		}

        // From here every write goes to File storage.
        ES2GlobalSettings.defaultSaveLocation = ES2Settings.SaveLocation.File;
        MonoSingleton<jCouponQuizManager>.inst.setSavedQuizData();

        // Flags are written only when true, because the shown getters test key existence: saving
        // false would still read as shown.
        if (isShown_Intro)
            setShownIntro(true);

        if (isShown_Tutorial)
            setShownTutorial(true);

        if (isShown_Lottery)
            setShownLottery(true);

        // Setters such as setFishBoatLevel and setBaitLevel also refresh main-scene objects when
        // the current scene is scMain.
        setName(userName);
        setLevel(userLevel);

        // setGold, setJewel and setBlackPearl clamp negative values to 0 before saving.
        setGold(userGold);
        setJewel(userJewel);
        setBlackPearl(userBlackPearl);
        setLottery(userLottery);

        setDistance(userDistance);
        setFishBoatLevel(userFishBoat);
        setUsedFishBoat(userUsedFishBoat);
        setFisherManLevel(userFisherMan);
        setFishNetLevel(userFishNet);
        setBaitLevel(userBait);
        setFisheryLevel(userFishery);

        setMaxCatchCount(maxCatchCount);

        setMaxMonsterCount(maxMonsterCount);

        // setShowFishBowl only writes true, so a false flag is left unwritten.
        if (isShownFishBowl)
            setShowFishBowl();

        setFishBowlLevel(fishBowl);
        // addFishbowlMonster reloads and saves the whole dictionary on each call, once per monster
        // entry.
        if (fishBowlMonster.Count > 0)
        {
            foreach (KeyValuePair<string, int> pair in fishBowlMonster)
                addFishbowlMonster(pair.Key, pair.Value);
        }

        for (int i = 0; i < ghostShopItemLevels.Length; i++)
            setGhostShopItemLevel(ghostShopItemLevels[i], i + 1);

        for (int i = 0; i < ghostShopItemValues.Length; i++)
            setGhostShopItemValue(ghostShopItemValues[i], i + 1);

        // Refresh is turned off so no fishery UI or quest checks run for each index during the
        // copy.
        for (int i = 0; i < userFishCounts.Length; i++)
        {
            setFishCount(userFishCounts[i], i + 1, false);
        }

        for (int i = 0; i < userMaterialCounts.Length; i++)
        {
            setMaterialCount(userMaterialCounts[i], i + 1, false);
        }

        // Writes the fish and material stores once after all counts have been set.
        jUserData_Fish.saveFish();
        jUserData_Material.saveMaterial();

        setSpecialFisherman(spCharMan);

        setPuzzle(puzzle);

        for (int i = 0; i < 5; ++i)
            if (isRewardPuzzles[i])
                setPuzzleRewardState(i + 1);

        setResetCount(resetCount);


        // Timestamps are written back as DateTime.ToBinary longs, the same format they were read
        // in.
        if(hasSeanomo)
            ES2.Save<long>(seanomoDate.ToBinary(), "Event_Item_Time_3");
        if(hasPosunbokchang)
            ES2.Save<long>(posunbokchangDate.ToBinary(), "Event_Item_Time_4");
        if(hasStarterpack)
            ES2.Save<long>(starterpackDate.ToBinary(), "Event_Item_Time_6");
    }

    /// <summary>
    /// Looks up the fish data entry chosen by fish net level and returns its price.
    /// </summary>
    public int getCurrentHighestFishPrice()
    {
        // The index is the net level plus 3, capped at Fish_Index_Max and shifted to 0-based: net
        // level 5 gives entry 7 (the eighth fish), net level 23 gives min(26, 25) - 1 = 24.
        return MonoSingleton<jFishAndMaterialData>.inst.getFishData()[Mathf.Min(getFishNetLevel() + 3, Fish_Index_Max) - 1].price;
    }

    /// <summary>
    /// Deletes the progress keys below and resets the fish and material stores. Keys it does not
    /// touch, such as name, jewel, black pearl, ghost shop items, puzzles and reset count, survive.
    /// </summary>
    public void resetGameData()
    {
        ES2.Delete(UserData_Level);

        ES2.Delete(UserData_Gold);
        ES2.Delete(UserData_Lottery);
        ES2.Delete(UserData_Distance);
        ES2.Delete(UserData_Level_FishBoat);
        ES2.Delete(UserData_Level_FishBoat + "_Used");
        ES2.Delete(UserData_Level_FisherMan);
        ES2.Delete(UserData_Level_FishNet);
        ES2.Delete(UserData_Level_Bait);
        ES2.Delete(UserData_Fishery_Level);
        jUserData_Fish.resetFish();

        jUserData_Material.resetMaterial();

        ES2.Delete(UserData_MaxCatchCount);

        ES2.Delete(UserData_FishBowl_Show);
        ES2.Delete(UserData_FishBowl_Level);
        ES2.Delete(UserData_FishBowl_Monster);

        ES2.Delete(UserData_MaxMonsterCount);
    }

	/// <summary>
	/// True whenever the key exists, whatever bool was saved: setShownIntro(false) still makes this
	/// return true. The other shown getters below follow the same rule.
	/// </summary>
	public bool getShownIntro()
	{
		if (ES2.Exists(IsShown_Intro)) {
			return true;
		}
		return false;
	}

	public void setShownIntro(bool isShown)
	{
		ES2.Save<bool>(isShown, IsShown_Intro);
	}

	public bool getShownTutorial()
	{
		if (ES2.Exists(IsShown_Tutorial)) {
			return true;
		}
		return false;
	}
	public void setShownTutorial(bool isShown)
	{
		ES2.Save<bool>(isShown, IsShown_Tutorial);
	}

	public bool getShownLottery()
	{
		if (ES2.Exists(IsShown_Lottery)) {
			return true;
		}
		return false;
	}
	public void setShownLottery(bool isShown)
	{
		ES2.Save<bool>(isShown, IsShown_Lottery);
	}

	public bool getShownOffice()
	{
		if (ES2.Exists(IsShown_Office)) {
			return true;
		}
		return false;
	}
	public void setShownOffice(bool isShown)
	{
		ES2.Save<bool>(isShown, IsShown_Office);
	}

	public bool getShownReview()
	{
		if (ES2.Exists(IsShown_Review)) {
			return true;
		}
		return false;
	}
	public void setShownReview(bool isShown)
	{
		ES2.Save<bool>(isShown, IsShown_Review);
	}

	public void setName(string name)
	{
		ES2.Save<string>(name, UserData_Name);
	}
	public string getName()
	{
		if (ES2.Exists(UserData_Name)) {
			return ES2.Load<string>(UserData_Name);
		}
		return string.Empty;
	}
    public bool isExistName()
    {
        return ES2.Exists(UserData_Name);
    }
    public void setLevel(int level)
    {
        ES2.Save<int>(level, UserData_Level);
    }
    /// <summary>
    /// Missing key returns level 1.
    /// </summary>
    public int getLevel()
    {
        if (ES2.Exists(UserData_Level))
        {
            // Caps the loaded level at 51: a stored 60 reads back as 51.
            return Mathf.Min(51, ES2.Load<int>(UserData_Level));
        }
        return 1;
    }
    /// <summary>
    /// Starts from the raw stored value, not the capped getLevel result, so a stored 60 becomes 61.
    /// </summary>
    public void addLevel()
    {
        int lvl = 1;
        if (ES2.Exists(UserData_Level))
        {
            lvl = ES2.Load<int>(UserData_Level);
        }
        lvl += 1;
        setLevel(lvl);
    }

    #region 보유 골드
    /// <summary>
    /// Negative input is clamped to 0, so a spend larger than the balance leaves 0 rather than a
    /// debt.
    /// </summary>
    public void setGold(long gold)
    {
        if (gold < 0)
        {
            gold = 0;
        }
        // Gold is stored under the encrypted key variant; the plain UserData_Gold key is read only
        // by getGold_Old.
        ES2.Save<long>(gold, UserData_Gold + "?encrypt=true&password=usergold");     // 보유금액 암호회
    }
    public long getGold()
    {
        if (ES2.Exists(UserData_Gold + "?encrypt=true&password=usergold"))
        {
            long amount = ES2.Load<long>(UserData_Gold + "?encrypt=true&password=usergold"); // 암호회한 보유금액

            // A negative stored amount is reported as 0 and overwritten with 0.
            if (amount < 0)
            {
                amount = 0;
                setGold(0);
            }
            return amount;
        }
        return 0;
    }
    /// <summary>
    /// Reads the plain pre-encryption key that backup_UserData copies from.
    /// </summary>
    public long getGold_Old()
    {
        if (ES2.Exists(UserData_Gold))
        {
            return ES2.Load<long>(UserData_Gold);
        }
        return 0;
    }
    /// <summary>
    /// Adds a signed amount to the encrypted gold balance and then runs sounds, achievements and UI
    /// refreshes.
    /// </summary>
    public void addGold(long gold, bool useRefresh = true)
    {
        long currentGold = 0;
        if (ES2.Exists(UserData_Gold + "?encrypt=true&password=usergold"))
        {
            currentGold = ES2.Load<long>(UserData_Gold + "?encrypt=true&password=usergold");
        }

        // Overflow guard: if the sum would pass long.MaxValue the balance is pinned there. With a
        // negative gold this test is false whenever the balance is not negative, so spends simply
        // subtract.
        if(long.MaxValue - currentGold < gold)
        {
            currentGold = long.MaxValue;
        }
        else{
            currentGold += gold;
        }
        
        setGold(currentGold);

        // Spends play "purchase"; gains, including zero, play "gold" and report the achievement.
        if(gold < 0)
            MonoSingleton<jAudioManager>.inst.playSfx("purchase");
        else
        {
            MonoSingleton<jAudioManager>.inst.playSfx("gold");
            // The achievement receives the new total balance, not the amount just added.
            MonoSingleton<jAchievementManager>.inst.setAchievementCount(currentGold, jAchievementManager.AchieveType.AchieveType_Berry);
        }

        // The upgrade badges refresh only while the main scene is active, since they belong to
        // jMainManager.
        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
            MonoSingleton<jMainManager>.inst.upgradeBadgeManager.refreshUpgradeReq();

        if (useRefresh)
            MonoSingleton<jMainManager>.inst.refreshData_Gold();
    }
    #endregion

    #region 보유 다이아
    /// <summary>
    /// Jewels are clamped at 0 like gold.
    /// </summary>
    public void setJewel(int jewel)
    {
        if (jewel < 0)
        {
            jewel = 0;
        }
        ES2.Save<int>(jewel, UserData_Jewel + "?encrypt=true&password=userjewel");
    }
    public int getJewel()
    {
        if (ES2.Exists(UserData_Jewel + "?encrypt=true&password=userjewel")) {
            int amount = ES2.Load<int>(UserData_Jewel + "?encrypt=true&password=userjewel");
            if (amount < 0)
            {
                amount = 0;
                setJewel(0);
            }
            return amount;
        }
        return 0;
    }
	public int getJewel_Old()
	{
		if (ES2.Exists(UserData_Jewel)) {
			return ES2.Load<int>(UserData_Jewel);
		}
		return 0;
	}
	public void addJewel(int jewel, bool useRefresh = true)
    {
        int currentJewel = 0;
        if (ES2.Exists(UserData_Jewel + "?encrypt=true&password=userjewel"))
        {
            currentJewel = ES2.Load<int>(UserData_Jewel + "?encrypt=true&password=userjewel");
        }
        // No overflow guard on this int sum, unlike addGold; a negative result is clamped to 0 by
        // setJewel, so 30 plus -50 is saved as 0.
        currentJewel += jewel;
        setJewel(currentJewel);

        if (jewel < 0)// 사용할 때
        {
            MonoSingleton<jAudioManager>.inst.playSfx("jewel");
        }
        else // 추가 획득할 때
        {
            MonoSingleton<jAudioManager>.inst.playSfx("jewel");
        }

        if (useRefresh)
            MonoSingleton<jMainManager>.inst.refreshData_Jewel();
    }
    #endregion

    #region 흑진주
    /// <summary>
    /// Black pearls are clamped at 0 and stored under their own key name with the same encryption
    /// suffix as jewels.
    /// </summary>
    public void setBlackPearl(int blackPearl)
    {
        if (blackPearl < 0)
        {
            blackPearl = 0;
        }
        ES2.Save<int>(blackPearl, UserData_BlackPearl + "?encrypt=true&password=userjewel");
    }
    public int getBlackPearl()
    {
        if (ES2.Exists(UserData_BlackPearl + "?encrypt=true&password=userjewel"))
        {
            int amount = ES2.Load<int>(UserData_BlackPearl + "?encrypt=true&password=userjewel");
            if (amount < 0)
            {
                amount = 0;
                setBlackPearl(0);
            }
            return amount;
        }
        return 0;
    }

    public int getBlackPearl_Old()
	{
		if (ES2.Exists(UserData_BlackPearl)) {
			return ES2.Load<int>(UserData_BlackPearl);
		}
		return 0;
	}

    /// <summary>
    /// Loads, adds and saves through setBlackPearl with no sound or UI refresh.
    /// </summary>
    public void addBlackPearl(int blackPearl)
    {
        int currentJewel = 0;
        if (ES2.Exists(UserData_BlackPearl + "?encrypt=true&password=userjewel"))
        {
            currentJewel = ES2.Load<int>(UserData_BlackPearl + "?encrypt=true&password=userjewel");
        }
        currentJewel += blackPearl;

        setBlackPearl(currentJewel);
	}
    #endregion

	/// <summary>
	/// Unlike the other currencies there is no clamp, so negative lottery counts can be stored.
	/// </summary>
	public void setLottery(int lottery)
	{
		ES2.Save<int>(lottery, UserData_Lottery + "?encrypt=true&password=userjewel");
	}
	public int getLottery()
	{
		if (ES2.Exists(UserData_Lottery + "?encrypt=true&password=userjewel")) {
			return ES2.Load<int>(UserData_Lottery + "?encrypt=true&password=userjewel");
		}
		return 0;
	}
	public int getLottery_Old()
	{
		if (ES2.Exists(UserData_Lottery)) {
			return ES2.Load<int>(UserData_Lottery);
		}
		return 0;
	}
	/// <summary>
	/// A negative lottery argument subtracts; useRefresh false skips the main UI update.
	/// </summary>
	public void addLottery(int lottery, bool useRefresh = true)
	{
		int currentLottery = 0;
		if (ES2.Exists(UserData_Lottery + "?encrypt=true&password=userjewel")) {
			currentLottery = ES2.Load<int>(UserData_Lottery + "?encrypt=true&password=userjewel");
		}
		currentLottery += lottery;
		setLottery(currentLottery);

		if (useRefresh)
			MonoSingleton<jMainManager>.inst.refreshData_Lottery();
	}

	public void setDistance(float distance)
	{
		ES2.Save<float>(distance, UserData_Distance);
	}
	public float getDistance()
	{
		if (ES2.Exists(UserData_Distance)) {
			return ES2.Load<float>(UserData_Distance);
		}
		return 0;
	}
	/// <summary>
	/// Accumulates distance without clamping; a missing key starts from 0.
	/// </summary>
	public void addDistance(float distance)
	{
		float currentDist = 0;
		if (ES2.Exists(UserData_Distance)) {
			currentDist = ES2.Load<float>(UserData_Distance);
		}
		currentDist += distance;
		ES2.Save<float>(currentDist, UserData_Distance);
	}

	public int getFishBoatSpeed()
	{
		return FishBoat_Speed;
	}
	/// <summary>
	/// Sets the static speed and then applies ghost shop item 1's value as a percentage bonus.
	/// </summary>
	public void setFishBoatSpeed(int speed)
	{
        FishBoat_Speed = speed;

        int ghostShopValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(1); //  터보엔진 증가율

        // The int product is divided by a float and truncated: speed 20 with value 15 gives 20 *
        // 115 / 100.0 = 23, and speed 7 with value 10 gives 7.7, saved as 7.
        if (ghostShopValue > 0)
            FishBoat_Speed = (int)(FishBoat_Speed * (100 + ghostShopValue) / 100.0f);
	}

	/// <summary>
	/// Saving the boat level also resets the fisherman manager's fishing speed to 1 when the main
	/// scene is active.
	/// </summary>
	public void setFishBoatLevel(int level)
	{
		ES2.Save<int>(level, UserData_Level_FishBoat);
        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
			MonoSingleton<jMainManager>.inst.fisherManManager.setFishingSpeed(1f);
	}
	public int getFishBoatLevel()
	{
		if (ES2.Exists(UserData_Level_FishBoat)) {
			return ES2.Load<int>(UserData_Level_FishBoat);
		}
		return 1;
	}
	/// <summary>
	/// Raises the boat level by one from a default of 1, so the first call saves 2, then fires the
	/// milestone popups and the retention event.
	/// </summary>
	public void addFishBoatLevel()
	{
		int currentLevel = 1;
		if (ES2.Exists(UserData_Level_FishBoat))
		{
			currentLevel = ES2.Load<int>(UserData_Level_FishBoat);
		}
		currentLevel += 1;
		setFishBoatLevel(currentLevel);

		// Levels 5, 3 and 8 each open a different popup; other levels open none.
		if(currentLevel == 5)
		{
			MonoSingleton<jMainManager>.inst.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_FreeCharge, 0);
		}
		else if(currentLevel == 3)
		{
			MonoSingleton<jMainManager>.inst.showReviewPopup();
		}
		else if(currentLevel == 8)
		{
			MonoSingleton<jMainManager>.inst.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Ghostshop, 0);
		}

		// The "fishboat" counter goes up by one each time the new level passes it: counter 2 and
		// new level 3 send "어선 3렙" and leave the counter at 3, so each level is sent once.
		if(MonoSingleton<jUserData>.inst.getIGAW_TypeValue("fishboat") < currentLevel)
		{
			BecomeOfferwallAds.Instance.sendRetention("어선 " + currentLevel + "렙");

			MonoSingleton<jUserData>.inst.addIGAW_TypeValue("fishboat");
		}
	}

    /// <summary>
    /// Stored beside the boat level under the same key with "_Used" appended; defaults to 1.
    /// </summary>
    public void setUsedFishBoat(int usedIndex)
    {
        ES2.Save<int>(usedIndex, UserData_Level_FishBoat + "_Used");
    }
    public int getUsedFishBoat()
    {
        if (ES2.Exists(UserData_Level_FishBoat + "_Used"))
        {
            return ES2.Load<int>(UserData_Level_FishBoat + "_Used");
        }
        return 1;
    }

    /// <summary>
    /// The max fishing count is recalculated only for levels above NormalFisherMan_Count (8) while
    /// the main scene is active.
    /// </summary>
    public void setFisherManLevel(int level)
	{
		ES2.Save<int>(level, UserData_Level_FisherMan);
        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain && level > NormalFisherMan_Count)
            MonoSingleton<jMainManager>.inst.fisherManManager.setFishingMaxCount();
	}
	public int getFisherManLevel()
	{
		if (ES2.Exists(UserData_Level_FisherMan)) {
			return ES2.Load<int>(UserData_Level_FisherMan);
		}
		return 1;
	}
	public void addFisherManLevel()
	{
		int currentLevel = 1;
		if (ES2.Exists(UserData_Level_FisherMan))
		{
			currentLevel = ES2.Load<int>(UserData_Level_FisherMan);
		}
		currentLevel += 1;
		setFisherManLevel(currentLevel);
	}

	public void setFishNetLevel(int level)
	{
		ES2.Save<int>(level, UserData_Level_FishNet);
	}
	public int getFishNetLevel()
	{
		if (ES2.Exists(UserData_Level_FishNet)) {
			return ES2.Load<int>(UserData_Level_FishNet);
		}
		return 1;
	}
	/// <summary>
	/// After raising the net level, the popup at 6, 8 and 10 needs the bait level to be at least as
	/// high. Whichever of the two stats reaches the threshold second triggers it: bait already at 6
	/// and net going from 5 to 6 shows the level 6 popup here.
	/// </summary>
	public void addFishNetLevel()
	{
		int currentLevel = 1;
		if (ES2.Exists(UserData_Level_FishNet)) 
		{
			currentLevel = ES2.Load<int>(UserData_Level_FishNet);
		}
		currentLevel += 1;
		setFishNetLevel(currentLevel);

		if(currentLevel == 6 && getBaitLevel() >= 6)
		{
			MonoSingleton<jMainManager>.inst.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 6);
		}
		if(currentLevel == 8 && getBaitLevel() >= 8)
		{
			MonoSingleton<jMainManager>.inst.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 8);
		}
		if(currentLevel == 10 && getBaitLevel() >= 10)
		{
			MonoSingleton<jMainManager>.inst.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 10);
		}
	}
	/// <summary>
	/// Any bait level change recalculates the max fishing count while in the main scene.
	/// </summary>
	public void setBaitLevel(int level)
	{
		ES2.Save<int>(level, UserData_Level_Bait);
        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
            MonoSingleton<jMainManager>.inst.fisherManManager.setFishingMaxCount();
    }
	public int getBaitLevel()
	{
		if (ES2.Exists(UserData_Level_Bait)) {
			return ES2.Load<int>(UserData_Level_Bait);
		}
		return 1;
	}
	/// <summary>
	/// Mirror of addFishNetLevel: the popup at 6, 8 and 10 needs the net level to have reached the
	/// same value already.
	/// </summary>
	public void addBaitLevel()
	{
		int currentLevel = 1;
		if (ES2.Exists(UserData_Level_Bait)) 
		{
			currentLevel = ES2.Load<int>(UserData_Level_Bait);
		}
		currentLevel += 1;
		setBaitLevel(currentLevel);

		if(currentLevel == 6 && getFishNetLevel() >= 6)
		{
			MonoSingleton<jMainManager>.inst.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 6);
		}
		if(currentLevel == 8 && getFishNetLevel() >= 8)
		{
			MonoSingleton<jMainManager>.inst.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 8);
		}
		if(currentLevel == 10 && getFishNetLevel() >= 10)
		{
			MonoSingleton<jMainManager>.inst.showMidCheck(jMidCheckManager.MidCheckType.MidCheckType_Fisherman, 10);
		}
	}
	public void setFisheryLevel(int level)
	{
		ES2.Save<int>(level, UserData_Fishery_Level);
	}
	public int getFisheryLevel()
	{
		if (ES2.Exists(UserData_Fishery_Level)) {
			return ES2.Load<int>(UserData_Fishery_Level);
		}
		return 1;
	}
	public void addFisheryLevel()
	{
		int currentLevel = 1;
		if (ES2.Exists(UserData_Fishery_Level)) 
		{
			currentLevel = ES2.Load<int>(UserData_Fishery_Level);
		}
		currentLevel += 1;
		setFisheryLevel(currentLevel);
	}

	/// <summary>
	/// Fish and material prices are kept under separate keys; isNew does not affect the key.
	/// </summary>
	public void setMarketPrice(bool isMaterial, bool isNew, float[] marketPrice)
	{
		string keyStr = UserData_Fishery_MarketPrice;
		if (isMaterial) keyStr += "_Material";
		else keyStr += "_Fish";

		ES2.Save<float>(marketPrice, keyStr);
	}
	/// <summary>
	/// Returns the saved price array, or creates, saves and returns a zero-filled one on first use.
	/// </summary>
	public float[] getMarketPrice(bool isMaterial, bool isNew)
	{
		string keyStr = UserData_Fishery_MarketPrice;
		if (isMaterial) keyStr += "_Material";
		else keyStr += "_Fish";

		if (ES2.Exists(keyStr)) 
		{
			float[] copyValue = ES2.LoadArray<float>(keyStr);
			return copyValue;
		}

        // The new array length depends on the kind: 14 entries for materials, 25 for fish.
        if (isMaterial)
        {
            float[] newMarket = new float[Material_Index_Max];
            ES2.Save<float>(newMarket, keyStr);
            return newMarket;
        }

        float[] newValue = new float[Fish_Index_Max];
		ES2.Save<float>(newValue, keyStr);
		return newValue;
	}
	/// <summary>
	/// Stores the current local time as a DateTime.ToBinary long; getMarketPriceTime measures from
	/// it.
	/// </summary>
	public void setMarketPriceTime()
	{
		ES2.Save<long>(DateTime.Now.ToBinary(), UserData_Fishery_MarketPrice + "_Time");
	}
	/// <summary>
	/// Returns the seconds left in the current price cycle, or 0 when no time was saved.
	/// </summary>
	public int getMarketPriceTime()
	{
		if (!ES2.Exists(UserData_Fishery_MarketPrice + "_Time")) {
			return 0;
		}
		long targetTime = ES2.Load<long>(UserData_Fishery_MarketPrice + "_Time");
		DateTime saveTime = DateTime.FromBinary(targetTime);
		// Whole elapsed seconds since the save. With a 30-second cycle, 12 seconds passed returns
		// 18 and 45 seconds passed returns max(0, -15) = 0.
		int passedTime = (int)(DateTime.Now - saveTime).TotalSeconds;
		return Mathf.Max(0, Fishery_MarketPrice_Time - passedTime);
	}

	/// <summary>
	/// Total held items: counts for fish indexes 1 to 25 plus material indexes 1 to 14.
	/// </summary>
	public int getCatchCount()
	{
		int currentFishCount = 0;
		for (int i = 1; i <= Fish_Index_Max; i++)
		{
			currentFishCount += getFishCount(i);
		}
		for (int i = 1; i <= Material_Index_Max; i++)
		{
			currentFishCount += getMaterialCount(i);
		}
		return currentFishCount;
	}
	/// <summary>
	/// Defaults to 100 when nothing is saved.
	/// </summary>
	public int getMaxCatchCount()
	{
		if (ES2.Exists(UserData_MaxCatchCount)) { 
			return ES2.Load<int>(UserData_MaxCatchCount);
		}
		return 100;
	}
	public void setMaxCatchCount(int count)
	{
		ES2.Save<int>(count, UserData_MaxCatchCount);
	}

	/// <summary>
	/// Defaults to 3 when nothing is saved.
	/// </summary>
	public int getMaxMonsterCount()
	{
		if (ES2.Exists(UserData_MaxMonsterCount)) { 
			return ES2.Load<int>(UserData_MaxMonsterCount);
		}
		return 3;
	}
	public void setMaxMonsterCount(int count)
	{
		ES2.Save<int>(count, UserData_MaxMonsterCount);
	}

	/// <summary>
	/// An explicitly saved flag wins; without it the fishbowl counts as shown when at least one
	/// monster is stored.
	/// </summary>
	public bool isShownFishBowl()
	{
		if (ES2.Exists(UserData_FishBowl_Show)) {
			return ES2.Load<bool>(UserData_FishBowl_Show);
		}
		Dictionary<string, int> fishbowlMonster = getFishBowlMonster();
		if (fishbowlMonster.Count > 0) {
			return true;
		}
		return false;
	}
	public void setShowFishBowl()
	{
		ES2.Save<bool>(true, UserData_FishBowl_Show);
	}
	public void setFishBowlLevel(int level)
	{
		ES2.Save<int>(level, UserData_FishBowl_Level);
	}
	public int getFishBowlLevel()
	{
		if (ES2.Exists(UserData_FishBowl_Level)) {
			return ES2.Load<int>(UserData_FishBowl_Level);
		}
		return 1;
	}
	public void addFishBowlLevel()
	{
		int currentLevel = 1;
		if (ES2.Exists(UserData_FishBowl_Level))
		{
			currentLevel = ES2.Load<int>(UserData_FishBowl_Level);
		}
		currentLevel += 1;
		setFishBowlLevel(currentLevel);
	}
	/// <summary>
	/// Returns a new empty dictionary when nothing is saved, so callers can read Count without a
	/// null check.
	/// </summary>
	public Dictionary<string, int> getFishBowlMonster()
	{
		Dictionary<string, int> resultDictionary;
		if (ES2.Exists(UserData_FishBowl_Monster)) 
		{
			resultDictionary = ES2.LoadDictionary<string, int>(UserData_FishBowl_Monster);
		}
		else
		{
			resultDictionary = new Dictionary<string, int>();
		}
		return resultDictionary;
	}
	/// <summary>
	/// If the key is already present its old value is kept and value_ is dropped, but the
	/// dictionary is saved either way.
	/// </summary>
	public void addFishbowlMonster(string key_, int value_)
	{
		Dictionary<string, int> resultDictionary;
		if (ES2.Exists(UserData_FishBowl_Monster)) 
		{
			resultDictionary = ES2.LoadDictionary<string, int>(UserData_FishBowl_Monster);
		}
		else
		{
			resultDictionary = new Dictionary<string, int>();
		}

		// The ContainsKey check prevents the exception Dictionary.Add throws on a duplicate key.
		if (!resultDictionary.ContainsKey(key_))
		{
			resultDictionary.Add(key_, value_);
		}
		ES2.Save<string, int>(resultDictionary, UserData_FishBowl_Monster);
	}
	/// <summary>
	/// Removing a missing key still saves the unchanged or empty dictionary.
	/// </summary>
	public void removeFishbowlMonster(string key_)
	{
		Dictionary<string, int> resultDictionary;
		if (ES2.Exists(UserData_FishBowl_Monster)) 
		{
			resultDictionary = ES2.LoadDictionary<string, int>(UserData_FishBowl_Monster);
		}
		else
		{
			resultDictionary = new Dictionary<string, int>();
		}

		if (resultDictionary.ContainsKey(key_))
		{
			resultDictionary.Remove(key_);
		}
		ES2.Save<string, int>(resultDictionary, UserData_FishBowl_Monster);
	}

	/// <summary>
	/// Item 13 and item 5 also send a retention event that includes the new level.
	/// </summary>
	public void setGhostShopItemLevel(int level, int index)
	{
		ES2.Save<int>(level, UserData_GhostShopItem_Level + index);

        if(index == 13)
        {
            BecomeOfferwallAds.Instance.sendRetention("흑진주 마스터 " + level);
        }
        else if (index == 5)
        {
            BecomeOfferwallAds.Instance.sendRetention("낚시대 " + level);
        }
	}
	/// <summary>
	/// Items never bought read as level 0.
	/// </summary>
	public int getGhostShopItemLevel(int index)
	{
		if (ES2.Exists(UserData_GhostShopItem_Level + index)) {
			return ES2.Load<int>(UserData_GhostShopItem_Level + index);
		}
		return 0;
	}
	/// <summary>
	/// Changing item 14's value recalculates the max fishing count when the main scene is active.
	/// </summary>
	public void setGhostShopItemValue(int value, int index)
	{
		ES2.Save<int>(value, UserData_GhostShopItem_Value + index);
        if (index == 14)
        {
            if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
                MonoSingleton<jMainManager>.inst.fisherManManager.setFishingMaxCount();
        }
	}
	/// <summary>
	/// Items without a saved value read as 0, which setFishBoatSpeed treats as no bonus.
	/// </summary>
	public int getGhostShopItemValue(int index)
	{
		if (ES2.Exists(UserData_GhostShopItem_Value + index)) {
			return ES2.Load<int>(UserData_GhostShopItem_Value + index);
		}
		return 0;
	}

	/// <summary>
	/// Checks the first quest slot, currentQuestState[0], against the requested fish count for each
	/// of three stages. An in-progress stage calls completeQuest1 once the count reaches the
	/// request. A done stage calls it again if the count has dropped below the request. The three
	/// blocks are independent ifs, so they are evaluated one after another.
	/// </summary>
	public void refreshFishQuest()
	{
		// 퀘스트 완료 여부 체크
		if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_1_Ing) {
			int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();
			if (jQuestManager.getRequest(1) <= getFishCount(requestIndex)) {
				MonoSingleton<jQuestManager>.inst.completeQuest1(1);
			}
		}
		// 퀘스트 포기 여부 체크
		else if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_1_Done) {
			int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();
			if (jQuestManager.getRequest(1) > getFishCount(requestIndex)) {
				MonoSingleton<jQuestManager>.inst.completeQuest1(1);
			}
		}	

		// 퀘스트 완료 여부 체크
		if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_2_Ing) {
			int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();
			if (jQuestManager.getRequest(1) <= getFishCount(requestIndex)) {
				MonoSingleton<jQuestManager>.inst.completeQuest1(2);
			}
		}
		// 퀘스트 포기 여부 체크
		else if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_2_Done) {
			int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();
			if (jQuestManager.getRequest(1) > getFishCount(requestIndex)) {
				MonoSingleton<jQuestManager>.inst.completeQuest1(2);
			}
		}	

		// 퀘스트 완료 여부 체크
		if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_3_Ing) {
			int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();
			if (jQuestManager.getRequest(1) <= getFishCount(requestIndex)) {
				MonoSingleton<jQuestManager>.inst.completeQuest1(3);
			}
		}
		// 퀘스트 포기 여부 체크
		else if (MonoSingleton<jQuestManager>.inst.currentQuestState[0] == jQuestManager.QuestState.QuestState_3_Done) {
			int requestIndex = MonoSingleton<jQuestManager>.inst.getRequestIndex();
			if (jQuestManager.getRequest(1) > getFishCount(requestIndex)) {
				MonoSingleton<jQuestManager>.inst.completeQuest1(3);
			}
		}	
	}

	/// <summary>
	/// Always writes the count; useRefresh false returns right after the write, as backup_UserData
	/// uses it.
	/// </summary>
	public void setFishCount(int count, int itemIndex, bool useRefresh = true)
	{
		jUserData_Fish.setFish(itemIndex, count);

		if (!useRefresh) return;

		// During fever time the fishery UI and quest checks are skipped even when useRefresh is
		// true.
		if (jUserDefine.isFeverTime == true) return;

		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable(0);
		MonoSingleton<jMainManager>.inst.refreshFisheryPercent();

		refreshFishQuest();
	}
	public int getFishCount(int itemIndex)
	{
		return jUserData_Fish.getFishCount(itemIndex);
	}
	public int getFishCount_Old(int itemIndex)
	{
		if (ES2.Exists(UserData_Fish_Count + itemIndex)) {
			return ES2.Load<int>(UserData_Fish_Count + itemIndex);
		}
		return 0;
	}
	/// <summary>
	/// Has no useRefresh switch; only fever time skips the UI refresh and quest check.
	/// </summary>
	public void addFishCount(int itemIndex, int add)
	{
		// Positive amounts add fish and count toward the fish achievement. Zero or negative
		// amounts go to minusFish with the sign flipped, so -3 removes 3.
		if (add > 0)
		{
			jUserData_Fish.addFish(itemIndex, add);
			MonoSingleton<jAchievementManager>.inst.addAchievementCount(add, jAchievementManager.AchieveType.AchieveType_Fish);
		}
		else
		{
			jUserData_Fish.minusFish(itemIndex, -1 * add);
		}

		if (jUserDefine.isFeverTime == true) return;
		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable(0);
		MonoSingleton<jMainManager>.inst.refreshFisheryPercent();

		refreshFishQuest();
	}


    /// <summary>
    /// Like setFishCount, but it also refreshes the transformer view and does not check quests.
    /// </summary>
    public void setMaterialCount(int count, int itemIndex, bool useRefresh = true)
	{
		jUserData_Material.setMaterial(itemIndex, count);

		if (!useRefresh) return;

		if (jUserDefine.isFeverTime == true) return;

		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable(0);
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshTransformer(0);
        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
	}
    public int getMaterialCount(int itemIndex)
	{
        return jUserData_Material.getMaterialCount(itemIndex);
	}
	public int getMaterialCount_Old(int itemIndex)
	{
		if (ES2.Exists(UserData_Material_Count + itemIndex)) {
			return ES2.Load<int>(UserData_Material_Count + itemIndex);
		}
		return 0;
	}
	/// <summary>
	/// Positive amounts add material and the material achievement; others subtract the negated
	/// amount.
	/// </summary>
	public void addMaterialCount(int itemIndex, int add, bool useRefresh = true)
	{
        if (add > 0)
        {
            jUserData_Material.addMaterial(itemIndex, add);
            MonoSingleton<jAchievementManager>.inst.addAchievementCount(add, jAchievementManager.AchieveType.AchieveType_Material);
        }
        else
        {
            jUserData_Material.minusMaterial(itemIndex, -1 * add);
        }

        // Fever time is checked first, then useRefresh; either one skips the fishery, transformer
        // and upgrade badge refresh.
        if (jUserDefine.isFeverTime == true) return;

        if (!useRefresh) return;

		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable(0);

        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshTransformer(0);
        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
        MonoSingleton<jMainManager>.inst.upgradeBadgeManager.refreshUpgradeReq();
    }


    /// <summary>
    /// Marks special fisherman index (1 to 5) in the saved five-slot bool array and saves the whole
    /// array.
    /// </summary>
    public void setSpecialFisherman_New(int index)
    {
        bool[] isSoldOuts = new bool[5];
        if (ES2.Exists(UserData_Special_Fisherman_New))
        {
            isSoldOuts = ES2.LoadArray<bool>(UserData_Special_Fisherman_New);
        }
        // The 1-based index is shifted to 0-based; index 0 or above the array length throws.
        isSoldOuts[index - 1] = true;
        ES2.Save<bool>(isSoldOuts, UserData_Special_Fisherman_New);

        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
            MonoSingleton<jMainManager>.inst.refreshPremiumBox();
    }
    /// <summary>
    /// Returns false for every index until a flag has been saved.
    /// </summary>
    public bool getSpecialFisherman_New(int index)
    {
        bool[] isSoldOuts = new bool[5];
        if (ES2.Exists(UserData_Special_Fisherman_New))
        {
            isSoldOuts = ES2.LoadArray<bool>(UserData_Special_Fisherman_New);
        }
        return isSoldOuts[index - 1];
    }
    /// <summary>
    /// Returns a new all-false array of five when nothing is saved.
    /// </summary>
    public bool[] getSpecialFisherman_All()
    {
        bool[] isSoldOuts = new bool[5];
        if (ES2.Exists(UserData_Special_Fisherman_New))
        {
            isSoldOuts = ES2.LoadArray<bool>(UserData_Special_Fisherman_New);
        }
        return isSoldOuts;
    }
    public bool isSoldOutSpecialFisherman()
    {
        // With no saved array the result is false; otherwise it is true only if each of the first
        // SpecialFisherMan_Count slots is set.
        bool[] isSoldOuts = new bool[5];
        if (ES2.Exists(UserData_Special_Fisherman_New))
        {
            isSoldOuts = ES2.LoadArray<bool>(UserData_Special_Fisherman_New);
        }
        else return false;

        bool isSoldOut = true;
        for (int i = 0; i < SpecialFisherMan_Count; ++i)
        {
            if (!isSoldOuts[i])
            {
                isSoldOut = false;
                break;
            }
        }
        return isSoldOut;
    }
    /// <summary>
    /// A count of 5 or more hides the premium box button, but only while in the main scene.
    /// </summary>
    public void setSpecialFisherman(int count)
	{
		ES2.Save<int>(count, UserData_Special_Fisherman);
		if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain) {
			if (count >= SpecialFisherMan_Count) {
				MonoSingleton<jMainManager>.inst.object_Button_PremiumBox.SetActive(false);
			}
		}
    }
    public int getSpecialFisherman()
	{
		if (ES2.Exists(UserData_Special_Fisherman)) {
			return ES2.Load<int>(UserData_Special_Fisherman);
		}
		return 0;
	}
	public void addSpecialFisherman()
	{
		int currentLevel = 0;
		if (ES2.Exists(UserData_Special_Fisherman))
		{
			currentLevel = ES2.Load<int>(UserData_Special_Fisherman);
		}
		currentLevel += 1;
		setSpecialFisherman(currentLevel);
	}

    /// <summary>
    /// Splits the total puzzle count into pages of 10 and returns how many fall in the 1-based tab.
    /// With 23 saved: tab 1 gives 10, tab 2 gives 10, tab 3 gives 3, and tab 4 gives max(-7, 0) =
    /// 0.
    /// </summary>
    public int getPuzzleCount(int tabIndex)
    {
        int currentPuzzleCount = 0;
        if (ES2.Exists(UserData_Puzzle))
        {
            currentPuzzleCount = ES2.Load<int>(UserData_Puzzle);
        }

        int resultValue = Mathf.Max(Mathf.Min(currentPuzzleCount - (tabIndex - 1) * 10, 10), 0);
        return resultValue;
    }
    public int getPuzzle()
    {
        int currentPuzzleCount = 0;
        if (ES2.Exists(UserData_Puzzle))
        {
            currentPuzzleCount = ES2.Load<int>(UserData_Puzzle);
        }

        return currentPuzzleCount;
    }
    public void setPuzzle(int puzzle)
    {
        ES2.Save<int>(puzzle, UserData_Puzzle);
    }
    /// <summary>
    /// Increments the total and sends a retention event with the new number.
    /// </summary>
    public void addPuzzle()
    {
        int currentPuzzleCount = 0;
        if (ES2.Exists(UserData_Puzzle))
        {
            currentPuzzleCount = ES2.Load<int>(UserData_Puzzle);
        }
        currentPuzzleCount += 1;
        setPuzzle(currentPuzzleCount);

        BecomeOfferwallAds.Instance.sendRetention("섬도착 " + currentPuzzleCount + "번째");
    }


    /// <summary>
    /// Reads existence only, so any index ever passed to setPuzzleRewardState reports true; no
    /// method here clears it.
    /// </summary>
    public bool getPuzzleRewardState(int index)
    {
        if (ES2.Exists(UserData_Puzzle_Reward + index))
        {
            return true;
        }
        return false;
    }
    public void setPuzzleRewardState(int index)
    {
        ES2.Save<bool>(true, UserData_Puzzle_Reward + index);
    }

    public void setResetCount(int count)
    {
        ES2.Save<int>(count, UserData_ResetCount);
    }
    public int getResetCount()
    {
        if (ES2.Exists(UserData_ResetCount))
        {
            return ES2.Load<int>(UserData_ResetCount);
        }
        return 0;
    }
    /// <summary>
    /// Increments the reset count and sends a retention event with the new total.
    /// </summary>
    public void addResetCount()
    {
        int currentCount = 0;
        if (ES2.Exists(UserData_ResetCount))
        {
            currentCount = ES2.Load<int>(UserData_ResetCount);
        }
        currentCount += 1;
        setResetCount(currentCount);


        BecomeOfferwallAds.Instance.sendRetention("환생 " + currentCount + "회");
    }


    #region 광고툴
    /// <summary>
    /// Per-type counter under UserData_IGAW_TypeValue plus the type string; addFishBoatLevel
    /// compares it with the boat level so each level's retention event is sent once.
    /// </summary>
    public int getIGAW_TypeValue(string type)
    {
        int value = 0;
        if (ES2.Exists(UserData_IGAW_TypeValue + type))
        {
            value = ES2.Load<int>(UserData_IGAW_TypeValue + type);
        }
        return value;
    }

    public void addIGAW_TypeValue(string type)
    {
        int value = 0;
        if (ES2.Exists(UserData_IGAW_TypeValue + type))
        {
            value = ES2.Load<int>(UserData_IGAW_TypeValue + type);
        }
        value += 1;
        ES2.Save<int>(value, UserData_IGAW_TypeValue + type);
    }

    #endregion
    #region 퀘스트 포션
    /// <summary>
    /// Overwrites the potion count for a numeric type under the Posion_Count key plus the type.
    /// </summary>
    public void setPosion(int type, int count)
    {
        ES2.Save<int>(count, UserData_Posion_Count + type);
    }
    public void addPosion(int type, int count)
    {
        int value = 0;
        if (ES2.Exists(UserData_Posion_Count + type))
        {
            value = ES2.Load<int>(UserData_Posion_Count + type);
        }
        value += count;
        setPosion(type, value);
    }
    /// <summary>
    /// Subtracts one without a floor, so an empty count is saved as -1.
    /// </summary>
    public void usePosion(int type)
    {
        int value = 0;
        if (ES2.Exists(UserData_Posion_Count + type))
        {
            value = ES2.Load<int>(UserData_Posion_Count + type);
        }
        value -= 1;
        ES2.Save<int>(value, UserData_Posion_Count + type);
    }
    /// <summary>
    /// Reports negative saved counts as 0 and writes 0 back, which repairs a count usePosion took
    /// below zero.
    /// </summary>
    public int getPosionCount(int type)
    {
        int value = 0;
        if (ES2.Exists(UserData_Posion_Count + type))
        {
            value = ES2.Load<int>(UserData_Posion_Count + type);
        }
        if (value < 0)
        {
            value = 0;
            setPosion(type, 0);
        }

        return value;
    }
    #endregion
    /// <summary>
    /// Masters item levels and values use their own keys, separate from the ghost shop items.
    /// </summary>
    public void setMastersItemLevel(int level, int index)
    {
        ES2.Save<int>(level, UserData_MastersItem_Level + index);
    }

    public int getMastersItemLevel(int index)
    {
        if (ES2.Exists(UserData_MastersItem_Level + index))
        {
            return ES2.Load<int>(UserData_MastersItem_Level + index);
        }
        return 0;
    }

    /// <summary>
    /// Changing item 3's value recalculates the max fishing count when the main scene is active.
    /// </summary>
    public void setMastersItemValue(int value, int index)
    {
        ES2.Save<int>(value, UserData_MastersItem_Value + index);

        if (index == 3)
        {
            if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
                MonoSingleton<jMainManager>.inst.fisherManManager.setFishingMaxCount();
        }
    }

    public int getMastersItemValue(int index)
    {
        if (ES2.Exists(UserData_MastersItem_Value + index))
        {
            return ES2.Load<int>(UserData_MastersItem_Value + index);
        }
        return 0;
    }

    public void setLastTimeEventKey(string key)
    {
        ES2.Save<string>(key, UserData_LastTimeEventKey);
    }
    /// <summary>
    /// Returns the literal default written below when no key has been saved.
    /// </summary>
    public string getLastTimeEventKey()
    {
        string preKey = "aaaaaaaa";
        if (ES2.Exists(UserData_LastTimeEventKey))
        {
            preKey = ES2.Load<string>(UserData_LastTimeEventKey);
        }
        return preKey;
    }
}
