/*
 * Drives the main fishing screen as a singleton MonoBehaviour: it starts the session, keeps the
 * HUD labels in step with jUserData, and routes button presses to popups and sub-managers. Start
 * builds the background and caches the data tables, then runs initGame. initGame loads saved fish
 * and materials, refreshes the HUD panels and plays the ship intro; once no tutorial is active it
 * unlocks the menu and starts fishing, the per-second distance ticker and the 60-second random
 * event timers. The ticker (addMapDistance) adds travelled distance and hands off to
 * refreshAppellationData when the next title threshold is reached, and resetGame stops this loop
 * and reruns initGame. Sea events and island arrival share the jUserDefine.isPlayingEvent flag,
 * which eventPlay sets and eventEnd clears, and the overlay managers are created on first use from
 * Resources prefabs under transform_EventParent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class jMainManager : MonoSingleton<jMainManager>
{
    /// <summary>
    /// Scene references to sub-managers that are called directly; none of them is null-checked
    /// before use in this class.
    /// </summary>
    public jPopupMenuManager popupMenuManager = null;
    public jLotteryManager lotteryManager = null;
    public jDripPopupManager dripPopupManager = null;
    public jPirateShipManager pirateShipManager = null;
    public jAppellationManager appellationManager = null;
    public jFisherManManager fisherManManager = null;
    public jBeginnerGuideManager beginnerGuideManager = null;
    public jUpgradeBadgeManager upgradeBadgeManager = null;
    public jItemBagManager itemBagManager = null;
    public jPetManager petManager = null;

    public Transform transform_Bg = null;
    public Transform transform_EventParent = null;

    public UI2DSprite sprite_Island = null;

    public GameObject object_Buttons_Top = null;
    public GameObject object_Buttons_Top_Money = null;
    public GameObject object_Buttons_Top_Money_Bg = null;
    public GameObject object_Buttons_Top_Others = null;
    public GameObject object_Button_Fishery = null;
    public GameObject object_Button_FishBowl = null;
    public GameObject object_Blind_FishBowl = null;
    public GameObject object_FishBowl_BerryMark = null;
    public GameObject object_Buttons_Side = null;
    public GameObject object_Button_Left = null;
    public GameObject object_Button_Back = null;
    public GameObject object_NameBox = null;
    public GameObject object_Button_Quest2 = null;
    public GameObject object_Button_Quest3 = null;
    public GameObject object_Button_PremiumBox = null;
    public GameObject object_Button_GoldTurtle = null;
    public GameObject object_Button_SpecialCharacter = null;
    /// <summary>
    /// Indexed by special fisherman number minus one: in showGoldTurtle, element i is shown for
    /// fisherman i + 1 and every other element is hidden.
    /// </summary>
    public GameObject[] object_SpecialCharacter;

    /// <summary>
    /// Parent of the three sea-move button groups; only the group for the current sea state is
    /// active after a move.
    /// </summary>
    public GameObject object_MoveButton = null;
    public GameObject object_MoveButton_Blue = null;
    public GameObject object_MoveButton_White = null;
    public GameObject object_MoveButton_Deep = null;

    public GameObject object_ShadowBox = null;

    public UISprite sprite_Fishery = null;
    public UILabel label_FisheryLevel = null;
    public UILabel label_FisheryPercent = null;
    public UISprite sprite_FishBoat = null;
    public UILabel label_FishBoatLevel = null;
    public UILabel label_FishBoatSpeed = null;
    public UISprite sprite_Fishing = null;
    public UILabel label_FishingLevel = null;
    public UILabel label_FishingCount = null;

    public UILabel label_Gold = null;
    public UILabel label_Jewel = null;

    public UILabel label_Title = null;
    public UILabel label_Name = null;
    public UILabel label_Map_Level = null;
    public UILabel label_Map_Distance = null;

    public UILabel label_Lottery = null;

    public GameObject object_Island = null;
    public UILabel label_IslandName = null;

    public GameObject object_ShipBase = null;
    public GameObject object_FishBoat = null;

    /// <summary>
    /// refreshCaptain reads indexes 0, 1 and 2, so the array needs at least three entries.
    /// </summary>
    public GameObject[] object_Captain;

    /// <summary>
    /// Cached tables: Start fills them, and the getters below also fill them lazily if they are
    /// still null.
    /// </summary>
    private List<FisheryItemData> Data_Fish = null;
    private List<FisheryItemData> Data_Material = null;
    private List<AppellationData> Data_Appellation = null;

    /// <summary>
    /// Gate for nearly every menu handler below; initGame clears it during the ship intro and sets
    /// it only when no tutorial is running.
    /// </summary>
    public bool enableMenuButton = false;

    /// <summary>
    /// Absolute travelled distance at which the current title segment ends; addMapDistance compares
    /// against it every tick, and refreshAppellationData recomputes it.
    /// </summary>
    public float nextDistance = 0f;

    public CameraShake camShake = null;

    public void setAppellationData()
    {
        // The voyage number is the reset count plus one, so a player who has never reset sees
        // voyage 1.
        label_Title.text = (MonoSingleton<jUserData>.inst.getResetCount() + 1) + "번째 항해";

        int currentLevel = MonoSingleton<jUserData>.inst.getLevel();
        label_Map_Level.text = "Lv." + currentLevel;
    }

    private void refreshAppellationData()
    {
        // Start already loads this list; the null check lets this method work even if that load
        // has not happened.
        if (Data_Appellation == null)
        {
            Data_Appellation = XmlParser.Read<AppellationData>("AppellationData", false, false);
        }

        int currentLevel = MonoSingleton<jUserData>.inst.getLevel();
        int nextLevel = 1;

        // Each title group covers five levels, so the search starts at the group the current level
        // is in: levels 1 to 5 start at index 0, and level 7 gives (6 / 5) + 1 = 2 and starts at
        // index 1.
        int appellationIndex = (currentLevel - 1) / 5 + 1;
        float distance = MonoSingleton<jUserData>.inst.getDistance();

        int group = 0;
        int phase = 0;

        // Finds the first group, from the current one on, whose cumulative totalDistance is still
        // above the travelled distance.
        for (int i = appellationIndex - 1; i < Data_Appellation.Count; i++)
        {
            if (distance < Data_Appellation[i].totalDistance)
            {
                // group is 1-based while i is the list index.
                group = i + 1;

                nextDistance = 0f;
                // From the second group on, distance becomes the amount travelled inside this
                // group, while nextDistance stays absolute and starts at the previous group's end.
                if (i > 0)
                {
                    distance -= Data_Appellation[i - 1].totalDistance;
                    nextDistance = Data_Appellation[i - 1].totalDistance;
                }

                // 칭호1
                if (distance < Data_Appellation[i].distance1)
                {
                    phase = 1;

                    nextDistance += Data_Appellation[i].distance1;
                    // Breaking leaves nextDistance at the end of the segment the player is in,
                    // which is the value addMapDistance waits for.
                    break;
                }
                else
                {
                    // Past this segment: its length comes off the remainder and the threshold
                    // moves to its end before the next segment is tested.
                    distance -= Data_Appellation[i].distance1;
                    nextDistance += Data_Appellation[i].distance1;
                }

                // 칭호2
                if (distance < Data_Appellation[i].distance2)
                {
                    phase = 2;

                    nextDistance += Data_Appellation[i].distance2;
                    break;
                }
                else
                {
                    distance -= Data_Appellation[i].distance2;
                    nextDistance += Data_Appellation[i].distance2;
                }

                // 칭호3
                if (distance < Data_Appellation[i].distance3)
                {
                    phase = 3;

                    nextDistance += Data_Appellation[i].distance3;
                    break;
                }
                else
                {
                    distance -= Data_Appellation[i].distance3;
                    nextDistance += Data_Appellation[i].distance3;
                }

                // 칭호4
                if (distance < Data_Appellation[i].distance4)
                {
                    phase = 4;

                    nextDistance += Data_Appellation[i].distance4;
                    break;
                }
                else
                {
                    distance -= Data_Appellation[i].distance4;
                    nextDistance += Data_Appellation[i].distance4;
                }

                // 칭호5
                if (distance < Data_Appellation[i].distance5)
                {
                    phase = 5;

                    nextDistance += Data_Appellation[i].distance5;
                    break;
                }
            }
        }

        // Example with made-up data: first group totalDistance 100, segment lengths 10, 20, 20,
        // 25, 25, travelled 35 at level 1. Index 0 matches because 35 < 100, so group is 1. 35 is
        // not below 10 (remainder 25, nextDistance 10) and 25 is not below 20 (remainder 5,
        // nextDistance 30). 5 is below 20, so phase is 3, nextDistance is 50 and nextLevel is 0 *
        // 5 + 3 = 3.
        nextLevel = (group - 1) * 5 + phase;

        // On a level change it saves fish, achievements and materials and shows the title reward,
        // and the ticker is not restarted in that branch. With no change the ticker restarts;
        // stopping first leaves only one string-started copy running.
        if (currentLevel != nextLevel)
        {
            MonoSingleton<jUserData>.inst.setLevel(nextLevel);

            jUserData_Fish.saveFish();
            MonoSingleton<jAchievementManager>.inst.saveAchievementCount();
            jUserData_Material.saveMaterial();
            appellationManager.showAppellationReward(jAppellationManager.AppellationType.AppellationType_Single, null);
        }
        else
        {
            StopCoroutine("addMapDistance");
            StartCoroutine("addMapDistance");
        }
    }

    private IEnumerator addMapDistance()
    {
        // Each tick waits one second and adds speed / 3600, treating the boat speed as km per
        // hour: a speed of 360 adds 0.1 km per tick.
        float sec = 1;

        // Speed is read before the wait, so a speed change during the wait takes effect on the
        // next tick.
        float speed = MonoSingleton<jUserData>.inst.getFishBoatSpeed();
        float distance = speed / 3600.0f;
        
        yield return new WaitForSeconds(sec);

        MonoSingleton<jUserData>.inst.addDistance(distance);
        // The map popup is refreshed after the distance is added, so it shows the updated value.
        popupMenuManager.refreshMap();

        float distance_ = MonoSingleton<jUserData>.inst.getDistance();
        label_Map_Distance.text = distance_.ToString("N1") + "km";
        
        // Reaching nextDistance passes control to refreshAppellationData, which restarts this
        // coroutine or leaves it stopped. Otherwise the coroutine starts a new copy of itself by
        // name, which lets StopCoroutine("addMapDistance") end the chain.
        if (distance_ >= nextDistance)
        {
            refreshAppellationData();
        }
        else
        {
            StartCoroutine("addMapDistance");
        }
    }

    /// <summary>
    /// Starts a new voyage. It stops the ticker and fishing, increments the reset count, wipes game
    /// and quest data and grants the black pearl reward. It then waits for the ShipReset clip and
    /// restarts through initGame.
    /// </summary>
    public IEnumerator resetGame(int rewardBlackPearl)
    {
        MonoSingleton<jAudioManager>.inst.stopBgm(0f);
        MonoSingleton<jAudioManager>.inst.playSfx("reset");

        object_ShipBase.GetComponent<Animation>().Play("ShipReset");

        // Stopped before the data reset so no tick adds distance to the wiped state.
        StopCoroutine("addMapDistance");

        fisherManManager.stopFishing();

        MonoSingleton<jUserData>.inst.addResetCount();
        MonoSingleton<jUserData>.inst.resetGameData();

        // 퀘스트
        MonoSingleton<jQuestManager>.inst.resetQuestData();

        // Granted after resetGameData and resetQuestData, so whatever those calls clear is cleared
        // before the reward is added.
        MonoSingleton<jUserData>.inst.addBlackPearl(rewardBlackPearl);

        // 배 스피드 체크
        List<UpgradeData> upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();
        // Boat levels are 1-based and the upgrade table is 0-based, so level 1 reads entry 0.
        MonoSingleton<jUserData>.inst.setFishBoatSpeed(upgradeData_FishBoat[MonoSingleton<jUserData>.inst.getFishBoatLevel() - 1].boatSpeed);

        // Waiting the clip length delays the main music and initGame until the reset animation has
        // finished.
        yield return new WaitForSeconds(object_ShipBase.GetComponent<Animation>().GetClip("ShipReset").length);

        MonoSingleton<jAudioManager>.inst.playBgm("Main");

        // Cleared here so the eventEnd call inside initGame does not schedule the title popup for
        // an island left over from the previous voyage.
        jUserDefine.isWatingArriveIsland = false;

        MonoSingleton<jQuestManager>.inst.refreshQuestState();
        MonoSingleton<jQuestManager>.inst.refreshQuestMark();

        fisherManManager.setFishingMaxCount();
        fisherManManager.setFishingSpeed(1f);

        beginnerGuideManager.stopGuideMent();

        StartCoroutine("initGame");

        // The reset count was incremented above, so 1 here means this is the first reset; the gift
        // dialogue opens 4 s later through Invoke.
        if (MonoSingleton<jUserData>.inst.getResetCount() == 1)
        {
            Invoke("firstResetDialogue", 4f);
        }
    }

    /// <summary>
    /// Returns the background to the blue sea from deep or white water with the matching animation;
    /// when the sea is already blue, nothing happens.
    /// </summary>
    public void resetBg()
    {
        if (jUserDefine.currentSeaState == jUserDefine.SeaState.SeaState_Deep)
            moveUp_Blue();
        else if (jUserDefine.currentSeaState == jUserDefine.SeaState.SeaState_White)
            moveDown_Blue();
    }

    /// <summary>
    /// Opens a dialogue over the shadow box with a Next button; each of the two follow-up buttons
    /// hides the shadow box again.
    /// </summary>
    private void firstResetDialogue()
    {
        showShadowBox();

        MonoSingleton<jDialogueManager>.inst.showDialogue("오징어 선장",
            "첫 거래를 해보니 어떤가?\n조금 허무하겠지만 흑진주를 잘 활용하면 나를 또 찾아올걸세!\n첫 거래도 기념할겸 약간의 베리를 선물로 주지!",
            true);

        MonoSingleton<jDialogueManager>.inst.showNameBox();

        MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_FirstReset);
        MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Captain");
        MonoSingleton<jDialogueManager>.inst.hideSideCharacter();
    }

    /// <summary>
    /// Next on the first-reset dialogue adds 100000 gold, then swaps to a reward message with two
    /// choices: keep sailing or open the ghost shop.
    /// </summary>
    private void clickedButton_FirstReset(object obj)
    {
        MonoSingleton<jUserData>.inst.addGold(100000);
        MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty,
            "100,000만 베리를 획득하였습니다.\n보상받은 흑진주로 유령상점에서 능력치를 높여보세요!",
            true);

        MonoSingleton<jDialogueManager>.inst.hideNameBox();

        MonoSingleton<jDialogueManager>.inst.showButton1("계속항해하기", Color.green, clickedButton_FirstReset_Continue);
        MonoSingleton<jDialogueManager>.inst.showButton2("유령상점방문", Color.yellow, clickedButton_FirstReset_GhostShop);

        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
        MonoSingleton<jDialogueManager>.inst.hideSideCharacter();
    }

    /// <summary>
    /// Closes the dialogue and the shadow box and returns to play.
    /// </summary>
    private void clickedButton_FirstReset_Continue(object obj)
    {
        hideShadowBox();
        MonoSingleton<jDialogueManager>.inst.hideDialogue();
    }

    /// <summary>
    /// Hides the shadow box and opens the ghost shop through the same lazy creation path as its
    /// menu button.
    /// </summary>
    private void clickedButton_FirstReset_GhostShop(object obj)
    {
        hideShadowBox();
        showGhostShop();
    }

    /// <summary>
    /// Rebuilds the background child under transform_Bg; the sea-move animations later look up
    /// their Animation on this child.
    /// </summary>
    private void setBackground()
    {
        // Destroy takes effect at the end of the frame, so iterating the Transform while
        // destroying its children does not skip any of them.
        if (transform_Bg.childCount > 0)
        {
            foreach (Transform child in transform_Bg)
            {
                Destroy(child.gameObject);
            }
        }

        // backgroundIndex 1 selects the day prefab; every other value selects night and tints the
        // island to RGB 60, 135, 230 out of 256.
        if (jUserDefine.backgroundIndex == 1)
        {
            GameObject go = Instantiate(Resources.Load("BG/BG_Day", typeof(GameObject))) as GameObject;
            go.transform.parent = transform_Bg;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            sprite_Island.color = Color.white;
        }
        else
        {
            GameObject go = Instantiate(Resources.Load("BG/BG_Night", typeof(GameObject))) as GameObject;
            go.transform.parent = transform_Bg;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            
            sprite_Island.color = new Color(60.0f / 256.0f, 135.0f / 256.0f, 230.0f / 256.0f, 1);
        }

        // A new background starts in the blue sea, so the stored state is reset to match the new
        // child.
        jUserDefine.currentSeaState = jUserDefine.SeaState.SeaState_Blue;
    }

    /// <summary>
    /// Shared by Start and resetGame. Panels are refreshed first, then the ship intro plays, and
    /// gameplay systems start only after the tutorial check.
    /// </summary>
    public IEnumerator initGame()
    {
        // Set for the whole coroutine, including its waits, and cleared to empty on its last line.
        MonoSingleton<jAudioManager>.inst.bannedName = "alert";

        // Side buttons stay hidden until the intro animation has finished.
        hideSideButtons();

        object_Buttons_Top.SetActive(true);
        object_Buttons_Top_Others.SetActive(true);
        
        // Same layout as hideMoneyButton, so a money-only top bar from an earlier screen is
        // undone.
        object_Buttons_Top_Money.transform.localPosition = Vector3.zero;
        object_Buttons_Top_Money_Bg.SetActive(false);

        label_Name.text = MonoSingleton<jUserData>.inst.getName();
        label_Map_Distance.text = MonoSingleton<jUserData>.inst.getDistance().ToString("N1") + "km";

        // Loaded before the refresh calls so the panels below show the saved state.
        jUserData_Fish.loadFish();
        jUserData_Material.loadMaterial();
        jUserData_SpecialMaterial.loadSpecialMaterial();

        refreshData_Gold();
        refreshData_Jewel();
        refreshData_Lottery();
        refreshFishBowl();
        refreshFishBoat();
        // Passing false refreshes the fishermen without starting them; fishing starts later in the
        // non-tutorial branch.
        refreshFisherMan(false);
        refreshQuestButton();
        // Runs after refreshFishBoat, which stores the boat speed that this method displays.
        refreshManagementData();
        refreshFisheryPercent();

        yield return new WaitForSeconds(0.2f);

        object_ShipBase.GetComponent<Animation>().Play();

        // Menu buttons stay locked during the intro and are unlocked only in the non-tutorial
        // branch below.
        enableMenuButton = false;

        upgradeBadgeManager.setUpgradeReq();

        // Waits for the default ship clip plus 0.2 s before the side buttons appear.
        yield return new WaitForSeconds(object_ShipBase.GetComponent<Animation>().clip.length + 0.2f);

        showSideButtons();

        // playWaveSound reschedules itself, so cancelling first keeps a single wave chain when
        // initGame runs again after a reset.
        if (IsInvoking("playWaveSound"))
        {
            CancelInvoke("playWaveSound");
        }

        playWaveSound();
        
        // A player who has not seen the tutorial gets it now; otherwise any tutorial object is
        // destroyed.
        if (!MonoSingleton<jUserData>.inst.getShownTutorial())
        {
            MonoSingleton<jTutorialManager>.inst.showTutorial();
        }
        else
        {
            MonoSingleton<jTutorialManager>.inst.destroyTutorial();
        }

        // While a tutorial is active, fishing, the distance ticker, quests and the random event
        // timers are not started here.
        if (!MonoSingleton<jTutorialManager>.inst.isTutorial)
        {
            enableMenuButton = true;

            fisherManManager.startFishing();

            setAppellationData();
            // setAppellationData only fills labels; refreshAppellationData also starts the
            // distance ticker when the level is unchanged.
            refreshAppellationData();

            MonoSingleton<jQuestManager>.inst.refreshQuestState();
            MonoSingleton<jQuestManager>.inst.refreshQuestMark();

            beginnerGuideManager.showGuideMent();

            // Cancelling before Invoke keeps exactly one pending timer per event type.
            if (IsInvoking("showSeaEvent_Rand"))
                CancelInvoke("showSeaEvent_Rand");

            Invoke("showSeaEvent_Rand", 60f);

            if (IsInvoking("showGoldTurtle_Rand"))
                CancelInvoke("showGoldTurtle_Rand");

            Invoke("showGoldTurtle_Rand", 60f);

            // Clears isPlayingEvent and, if an island arrival is pending, schedules the title
            // popup.
            eventEnd();

            MonoSingleton<jTimeEventManager>.inst.checkTimeEvent();
        }

        MonoSingleton<jAudioManager>.inst.bannedName = string.Empty;
    }

    /// <summary>
    /// Copies the three captain purchase states into the jUserDefine flags and shows or hides
    /// object_Captain[0..2] to match, so it can be called again after a purchase.
    /// </summary>
    public void refreshCaptain()
    {
        bool captain1 = jPremiumItemManager.isPurchased_Captain(1);
        bool captain2 = jPremiumItemManager.isPurchased_Captain(2);
        bool captain3 = jPremiumItemManager.isPurchased_Captain(3);

        if (captain1)
        {
            jUserDefine.isPurchasedCaptain1 = true;
            object_Captain[0].SetActive(true);
        }
        else
        {
            jUserDefine.isPurchasedCaptain1 = false;
            object_Captain[0].SetActive(false);
        }

        if (captain2)
        {
            jUserDefine.isPurchasedCaptain2 = true;
            object_Captain[1].SetActive(true);
        }
        else
        {
            jUserDefine.isPurchasedCaptain2 = false;
            object_Captain[1].SetActive(false);
        }

        if (captain3)
        {
            jUserDefine.isPurchasedCaptain3 = true;
            object_Captain[2].SetActive(true);
        }
        else
        {
            jUserDefine.isPurchasedCaptain3 = false;
            object_Captain[2].SetActive(false);
        }
    }

    /// <summary>
    /// Stores the office item level in a static field on jUserDefine for code that reads it there.
    /// </summary>
    public void refreshOfficeEffect()
    {
        jUserDefine.OfficeItemLevel = jOfficeManager.getOfficeItemsLevel();
    }

    /// <summary>
    /// Scene entry point: static setup runs first, then initGame runs as a coroutine.
    /// </summary>
    private void Start()
    {
        // Keeps the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        MonoSingleton<jAudioManager>.inst.playBgm("Main");

        object_Button_Back.SetActive(false);
        object_NameBox.transform.localPosition = new Vector3(-314.0f, 124.0f);

        // Creates the background child that the sea-move animations look up.
        setBackground();

        refreshCaptain();
        refreshOfficeEffect();
        refreshPremiumBox();

        Data_Fish = MonoSingleton<jFishAndMaterialData>.inst.getFishData();
        Data_Material = MonoSingleton<jFishAndMaterialData>.inst.getMaterialData();
        // Loaded here unconditionally, so the refreshAppellationData calls from initGame find the
        // list filled.
        Data_Appellation = XmlParser.Read<AppellationData>("AppellationData", false, false);

        StartCoroutine("initGame");

        // The first purchase popup is scheduled 300 s after start.
        if (jUserDefine.isUsableSPM)
        {
            Invoke("showPremiumPopup", 300f);
        }
    }

    /// <summary>
    /// Retries every 300 s while a dialogue is open. Once it calls showPurchasePopup it stops
    /// rescheduling, even if that method's own guards return early.
    /// </summary>
    void showPremiumPopup()
    {
        if (MonoSingleton<jDialogueManager>.inst.isActive)
        {
            // 대화창 열려있음
            Invoke("showPremiumPopup", 300f);
        }
        else
        {
            showPurchasePopup();
        }
    }

    /// <summary>
    /// Hides the premium box button only when all checks pass: special fishermen sold out, all four
    /// pets above level 0, at least one captain bought, and the package bought. Each failed check
    /// returns without touching the button, so this method never shows it.
    /// </summary>
    public void refreshPremiumBox()
    {
        if (!MonoSingleton<jUserData>.inst.isSoldOutSpecialFisherman())
            return;

        int dolphinLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
        int parrotLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
        int duckLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
        int mermaidLevel = jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);
        // The product is zero if any pet level is zero; for example, levels 3, 1, 0, 2 multiply to
        // 0 and the method returns.
        if (dolphinLevel * parrotLevel * duckLevel * mermaidLevel == 0)
            return;

        bool captain1 = jPremiumItemManager.isPurchased_Captain(1);
        bool captain2 = jPremiumItemManager.isPurchased_Captain(2);
        bool captain3 = jPremiumItemManager.isPurchased_Captain(3);
        if (!captain1 && !captain2 && !captain3)
            return;

        if (!jPremiumItemManager.isPurchased_GosuPackage())
            return;

        object_Button_PremiumBox.SetActive(false);
    }

    /// <summary>
    /// Sets isPlayingEvent and closes every menu and overlay, so a sea event or island arrival
    /// starts on a clear screen.
    /// </summary>
    public void eventPlay()
    {
        jUserDefine.isPlayingEvent = true;

        MonoSingleton<jCommonManager>.inst.closeSimplePopup();
        MonoSingleton<jCommonManager>.inst.hideAchievement();
        MonoSingleton<jCommonManager>.inst.closeEncyclopedia();
        MonoSingleton<jCommonManager>.inst.hideEventShop();
        popupMenuManager.clickedButton_ClosePopupMenu();
        itemBagManager.closeItemBag();

        // These overlays are created lazily and may not exist yet; FindObjectOfType returns null
        // in that case and the close call is skipped.
        jPuzzleManager puzzleManager = FindObjectOfType(typeof(jPuzzleManager)) as jPuzzleManager;
        if (puzzleManager != null)
        {
            puzzleManager.closePuzzle();
        }

        jFishBowlManager fishBowlManager = FindObjectOfType(typeof(jFishBowlManager)) as jFishBowlManager;
        if (fishBowlManager != null)
        {
            fishBowlManager.closeFishBowl();
        }

        jOfficeManager officeManager = FindObjectOfType(typeof(jOfficeManager)) as jOfficeManager;
        if (officeManager != null)
        {
            officeManager.closeOffice();
        }

        jPurchasePopupManager purchasePopupManager = FindObjectOfType(typeof(jPurchasePopupManager)) as jPurchasePopupManager;
        if (purchasePopupManager != null)
        {
            purchasePopupManager.closePurchasePopup();
        }
    }

    /// <summary>
    /// Clears isPlayingEvent so random events can fire again.
    /// </summary>
    public void eventEnd()
    {
        jUserDefine.isPlayingEvent = false;

        // If an island arrival is waiting, the title popup is scheduled one second later on the
        // appellation manager.
        if (jUserDefine.isWatingArriveIsland)
        {
            appellationManager.Invoke("showAppellation", 1);
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes the upper bound, so the next wave sound plays 10
    /// to 29 s later; the chain runs until CancelInvoke.
    /// </summary>
    private void playWaveSound()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("wave");
        Invoke("playWaveSound", Random.Range(10, 30));
    }

    /// <summary>
    /// Wrapper with no parameters, so Invoke can call the event roll with eventValue 0.
    /// </summary>
    private void showSeaEvent_Rand()
    {
        showSeaEvent(0);
    }

    /// <summary>
    /// Rolls for a random sea event each minute; a nonzero eventValue forces the roll instead of
    /// drawing one.
    /// </summary>
    private void showSeaEvent(int eventValue = 0)
    {
        // With events disabled it returns before rescheduling, so the minute timer stops until
        // initGame schedules it again.
        if (!jUserDefine.isUsableEvent)
        {
            return;
        }

        Debug.Log("================ Show Event ================");

        // Rescheduling comes before the isPlayingEvent check, so a tick that lands during an event
        // still keeps the timer alive.
        if (IsInvoking("showSeaEvent_Rand"))
            CancelInvoke("showSeaEvent_Rand");

        Invoke("showSeaEvent_Rand", 60f);

        if (jUserDefine.isPlayingEvent)
        {
            return;
        }

        // Roll bands out of 0 to 999: 0 to 14 pirate ship, 15 to 59 mystery island, 60 to 104
        // natural disaster, then sea monster for the next seaMonsterRange values; anything higher
        // gives no event.
        int rand = 999;
        if (eventValue == 0)
        {
            rand = Random.Range(0, 1000);
        }
        else
        {
            rand = eventValue;
        }

        // Example: ghost shop item 6 worth 20 gives shipBlessing 10 after integer halving, and
        // (int)(55 * 110 / 100) = 60, so sea monsters take rolls 105 to 164. With item 6 at 0, the
        // range is 55.
        int shipBlessing = MonoSingleton<jUserData>.inst.getGhostShopItemValue(6) / 2;
        int seaMonsterRange = (int)(55f * (100 + shipBlessing) / 100f);

        // 15
        if (rand < 15)
        {
            // Below jUserData.Gamble_Input_Min gold the pirate roll ends with no event and no
            // fallback to another band.
            if (MonoSingleton<jUserData>.inst.getGold() < jUserData.Gamble_Input_Min)
            {
                return;
            }

            eventPlay();
            pirateShipManager.showPirateShip();
        }
        // 60
        else if (rand < 60)
        {
            eventPlay();
            showMysteryIsland();
        }
        // 105
        else if (rand < 105)
        {
            eventPlay();
            showNaturalDisaster();
        }
        else if (rand < 105 + seaMonsterRange)
        {
            eventPlay();
            showSeaMonster();
        }
        else
        {
            Debug.Log("No Event");
        }
    }

    /// <summary>
    /// Wrapper with no parameters so Invoke can call showGoldTurtle with its default argument.
    /// </summary>
    private void showGoldTurtle_Rand()
    {
        showGoldTurtle();
    }

    /// <summary>
    /// Same one-minute timer pattern as showSeaEvent: a disabled flag ends the chain, and a busy
    /// event only skips this tick.
    /// </summary>
    public void showGoldTurtle(int _rand = 0)
    {
        if (!jUserDefine.isUsableEvent)
        {
            return;
        }

        if (IsInvoking("showGoldTurtle_Rand"))
            CancelInvoke("showGoldTurtle_Rand");

        Invoke("showGoldTurtle_Rand", 60f);

        if (jUserDefine.isPlayingEvent)
        {
            return;
        }

        // Rolls 0 to 499; a nonzero _rand replaces the roll, so 0 itself cannot be forced.
        int rand = Random.Range(0, 500);
        if (_rand != 0)
        {
            rand = _rand;
        }

        // Example: ghost shop item 2 worth 10 shows the turtle on rolls 0 to 109 and a special
        // fisherman on 110 to 137. The fisherman band is always 28 rolls wide.
        int shopValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(2);
        if (rand < 100 + shopValue)
        {
            // turtle
            object_Button_GoldTurtle.SetActive(true);
            object_Button_GoldTurtle.GetComponent<Animation>().Play();

            MonoSingleton<jAudioManager>.inst.playSfx("turtle");
        }
        else if (rand < 128 + shopValue)
        {
            // special fisherman
            int randSpecialFisherman = 0;

            bool[] checkSpecialFisherman = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
            for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
            {
                if (checkSpecialFisherman[i] == false)
                {
                    randSpecialFisherman = i + 1;
                    break;
                }
            }

            if (randSpecialFisherman == 0)
            {
                return;
            }

            // Only the matching character object is turned on and told to start fishing after 3 s;
            // every other one is turned off.
            for (int i = 0; i < object_SpecialCharacter.Length; i++)
            {
                if (randSpecialFisherman == (i + 1))
                {
                    object_SpecialCharacter[i].SetActive(true);
                    object_SpecialCharacter[i].GetComponent<jFisherMan>().Invoke("startFishing", 3f);
                }
                else
                {
                    object_SpecialCharacter[i].SetActive(false);
                }
            }

            object_Button_SpecialCharacter.SetActive(true);
            object_Button_SpecialCharacter.GetComponent<Animation>().Play();

            MonoSingleton<jAudioManager>.inst.playSfx("turtle");
        }
    }

    /// <summary>
    /// N0 adds thousand separators with no decimals, e.g. 1234567 shows as 1,234,567.
    /// </summary>
    public void refreshData_Gold()
    {
        long gold = MonoSingleton<jUserData>.inst.getGold();
        label_Gold.text = gold.ToString("N0");
    }

    public void refreshData_Jewel()
    {
        int jewel = MonoSingleton<jUserData>.inst.getJewel();
        label_Jewel.text = jewel.ToString("N0");
    }

    public void refreshData_Lottery()
    {
        int lotteryCount = MonoSingleton<jUserData>.inst.getLottery();
        label_Lottery.text = lotteryCount.ToString("N0");

        // Keeps the open lottery popup's own counter in step with the HUD count.
        if (lotteryManager.isActive)
            lotteryManager.label_LotteryCount.text = MonoSingleton<jUserData>.inst.getLottery().ToString();
    }

    /// <summary>
    /// Quest buttons unlock by boat level: below 5 only quest 1, at 5 and 6 quest 2 as well, from 7
    /// all three. The left button column moves down by 64 for each hidden quest button.
    /// </summary>
    public void refreshQuestButton()
    {
        int boatLevel = MonoSingleton<jUserData>.inst.getFishBoatLevel();

        if (boatLevel < 5)
        {
            object_Button_Quest2.SetActive(false);
            object_Button_Quest3.SetActive(false);

            object_Button_Left.transform.localPosition = new Vector3(0, 128);
        }
        else if (boatLevel < 7)
        {
            object_Button_Quest2.SetActive(true);
            object_Button_Quest3.SetActive(false);

            object_Button_Left.transform.localPosition = new Vector3(0, 64);
        }
        else
        {
            object_Button_Quest2.SetActive(true);
            object_Button_Quest3.SetActive(true);

            object_Button_Left.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Shows the fish bowl button or its blind, then checks each fish bowl monster's stored start
    /// time.
    /// </summary>
    public void refreshFishBowl()
    {
        if (MonoSingleton<jUserData>.inst.isShownFishBowl())
        {
            object_Button_FishBowl.SetActive(true);
            object_Blind_FishBowl.SetActive(false);
        }
        else
        {
            object_Button_FishBowl.SetActive(false);
            object_Blind_FishBowl.SetActive(true);
        }

        // Each monster key names an ES2 entry holding a DateTime in binary form; keys without a
        // saved entry are skipped.
        Dictionary<string, int> FishBowl_Monster = MonoSingleton<jUserData>.inst.getFishBowlMonster();
        if (FishBowl_Monster.Count > 0)
        {
            foreach (KeyValuePair<string, int> data in FishBowl_Monster)
            {
                if (ES2.Exists(data.Key))
                {
                    System.DateTime time = System.DateTime.FromBinary(ES2.Load<long>(data.Key));
                    int passedSec = (int)((System.DateTime.Now - time).TotalSeconds);

                    // Once a monster's reward time has passed, the berry mark is switched on;
                    // nothing in this method switches it off.
                    if (passedSec >= jUserData.SeaMonster_RewardTime)
                    {
                        MonoSingleton<jMainManager>.inst.object_FishBowl_BerryMark.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps the boat model to the one in use, then stores the speed for the boat level and shows
    /// the sea-move buttons from level 15.
    /// </summary>
    public void refreshFishBoat()
    {
        int fishBoatLevel = MonoSingleton<jUserData>.inst.getFishBoatLevel();
        int usedFishBoat = MonoSingleton<jUserData>.inst.getUsedFishBoat();
        
        if (object_FishBoat.transform.childCount > 0)
        {
            // Names use two digits, e.g. boat 3 is "FishBoat_03". When that model is already
            // loaded, the method returns before the speed and move-button updates below.
            if (object_FishBoat.transform.GetChild(0).name == "FishBoat_" + usedFishBoat.ToString("00"))
            {
                return;
            }

            // Destroy is deferred to the end of the frame, so childCount and the indexes stay
            // stable during this loop.
            for (int i = 0; i < object_FishBoat.transform.childCount; i++)
            {
                Destroy(object_FishBoat.transform.GetChild(i).gameObject);
            }
        }

        GameObject go = Instantiate(Resources.Load("FishBoat/FishBoat_" + usedFishBoat.ToString("00"), typeof(GameObject))) as GameObject;
        // Renamed because Instantiate appends "(Clone)" to the name, and the name check above
        // needs the plain prefab name.
        go.name = "FishBoat_" + usedFishBoat.ToString("00");
        go.transform.parent = object_FishBoat.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        List<UpgradeData> upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();
        // Level 1 reads table entry 0, the same indexing resetGame uses.
        MonoSingleton<jUserData>.inst.setFishBoatSpeed(upgradeData_FishBoat[fishBoatLevel - 1].boatSpeed);

        // Boats at level 15 and above get the buttons for moving between sea layers.
        if (fishBoatLevel >= 15)
        {
            showMoveButton();
        }
        else
        {
            hideMoveButton();
        }
    }

    /// <summary>
    /// Refreshes the fishermen and, unless told otherwise, restarts their fishing; initGame passes
    /// false.
    /// </summary>
    public void refreshFisherMan(bool withFishing = true)
    {
        fisherManManager.refreshFisherMan();

        if (withFishing)
        {
            fisherManManager.startFishing();
        }
    }
        
    /// <summary>
    /// Refreshes the three upgrade panels and stores the maximum catch for the current fishery
    /// level.
    /// </summary>
    public void refreshManagementData()
    {
        List<UpgradeData> upgradeData_Fishery = jUpgradeDataManager.getUpgradeData_Fishery();
        int fisheryLevel = MonoSingleton<jUserData>.inst.getFisheryLevel();
        // The fishery row's desc text must parse as an int; int.Parse throws on anything else.
        MonoSingleton<jUserData>.inst.setMaxCatchCount(int.Parse(upgradeData_Fishery[fisheryLevel - 1].desc));

        sprite_Fishery.spriteName = "fishery" + (fisheryLevel - 1);
        label_FisheryLevel.text = "Lv." + fisheryLevel;

        int fishBoatLevel = MonoSingleton<jUserData>.inst.getFishBoatLevel();
        // Reads the speed that refreshFishBoat stored, so initGame calls that method first.
        int fishBoatSpeed = MonoSingleton<jUserData>.inst.getFishBoatSpeed();
        sprite_FishBoat.spriteName = "sh3_engine" + fishBoatLevel;
        label_FishBoatLevel.text = "Lv." + fishBoatLevel;

        label_FishBoatSpeed.text = fishBoatSpeed.ToString("N0") + "km";
        
        int fishingLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
        sprite_Fishing.spriteName = "fs_man" + fishingLevel;
        label_FishingLevel.text = "Lv." + fishingLevel;

        // The crew count label stops at 8 even when the fisherman level is higher.
        if (fishingLevel > 8)
        {
            label_FishingCount.text = "8명";
        }
        else
        {
            label_FishingCount.text = fishingLevel + "명";
        }
    }

    /// <summary>
    /// Shows how full the fishery is as a whole percent, capped at 100.
    /// </summary>
    public void refreshFisheryPercent()
    {
        int nowCatch = MonoSingleton<jUserData>.inst.getCatchCount();
        int maxCatch = MonoSingleton<jUserData>.inst.getMaxCatchCount();

        if (MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(4))
        {
            // While item 4 is in use, capacity counts as three times the normal maximum.
            maxCatch = maxCatch * 3;
        }

        // The catch is multiplied by 100 as an int before the float division, and the cast
        // truncates: 45 of 60 gives 75%, and with item 4 the capacity is 180, giving 25%.
        float percent = Mathf.Min(100f, (nowCatch * 100) / (float)maxCatch);
        label_FisheryPercent.text = ((int)percent) + "%";
    }

    /// <summary>
    /// Returns the cached list, loading it on first use if Start has not filled it yet.
    /// </summary>
    public List<FisheryItemData> getFishData()
    {
        if (Data_Fish == null)
        {
            Data_Fish = MonoSingleton<jFishAndMaterialData>.inst.getFishData();
        }

        return Data_Fish;
    }

    public List<FisheryItemData> getMaterialData()
    {
        if (Data_Material == null)
        {
            Data_Material = MonoSingleton<jFishAndMaterialData>.inst.getMaterialData();
        }

        return Data_Material;
    }

    /// <summary>
    /// index is 1-based: 1 returns the first material, and 0 or a value above Count throws.
    /// </summary>
    public FisheryItemData getMaterialData_Unit(int index)
    {
        Debug.Log("index " + index);

        if (Data_Material == null)
        {
            Data_Material = MonoSingleton<jFishAndMaterialData>.inst.getMaterialData();
        }

        Debug.Log("index " + Data_Material.Count);

        return Data_Material[index - 1];
    }

    public void showShadowBox()
    {
        object_ShadowBox.SetActive(true);
    }

    public void hideShadowBox()
    {
        object_ShadowBox.SetActive(false);
    }

    /// <summary>
    /// During tutorial step 3 this button works even with the menu locked and clears that step.
    /// </summary>
    public void clickedButton_Fishery()
    {
        if (MonoSingleton<jTutorialManager>.inst.isTutorial)
        {
            if (MonoSingleton<jTutorialManager>.inst.stepIndex == 3)
            {
                MonoSingleton<jTutorialManager>.inst.step3_clear();

                MonoSingleton<jAudioManager>.inst.playButtonSfx();

                popupMenuManager.showFishery();
            }
        }

        // Shared gate used by nearly every handler below.
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        popupMenuManager.showFishery();
    }

    public void clickedButton_FishBoat()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        popupMenuManager.showFishBoat();
    }

    public void clickedButton_Fishing()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        popupMenuManager.showFishing();
    }

    /// <summary>
    /// Each shop button opens the event shop with its own numeric tab argument.
    /// </summary>
    public void clickedButton_Gold()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jCommonManager>.inst.showEventShop(6);
    }

    public void clickedButton_Encyclopedia()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jCommonManager>.inst.showEncyclopedia();
    }

    public void clickedButton_Office()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        showOffice();
    }

    public void clickedButton_Jewel()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jCommonManager>.inst.showEventShop(7);
    }

    public void clickedButton_Fishbowl()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        showFishBowl();
    }

    public void clickedButton_GhostShop()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        showGhostShop();
    }

    public void clickedButton_Back()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        showBackButtonPopup();
    }

    public void clickedButton_Quest1()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jQuestManager>.inst.showQuest(1);
    }

    public void clickedButton_Quest2()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jQuestManager>.inst.showQuest(2);
    }

    public void clickedButton_Quest3()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jQuestManager>.inst.showQuest(3);
    }

    public void clickedButton_Achievement()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jCommonManager>.inst.showAchievementTable();
    }

    public void clickedButton_Puzzle()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        showPuzzle(1);
    }

    /// <summary>
    /// The skill index is the last character of the button's name, so names must end in a digit or
    /// int.Parse throws; this handler ignores enableMenuButton.
    /// </summary>
    public void clickedButton_Skill(GameObject button)
    {
        int index = int.Parse((button.name.Substring((button.name.Length - 1), 1)));
        Debug.Log("button index : " + index);
        button.GetComponent<Animation>().Play();

        MonoSingleton<jAudioManager>.inst.playButtonSfx();
    }

    public void clickedButton_Premium()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jCommonManager>.inst.showEventShop(1);
    }
    public void clickedButton_ItemBag()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        itemBagManager.showItemBag();
    }

    public void clickedButton_ItemShop()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jCommonManager>.inst.showEventShop(5);
    }

    public void clickedButton_Map()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        popupMenuManager.showMap();
    }
    
    /// <summary>
    /// Same tutorial pattern as the fishery button, for tutorial step 11.
    /// </summary>
    public void clickedButton_MatTransformer()
    {
        if (MonoSingleton<jTutorialManager>.inst.isTutorial)
        {
            if (MonoSingleton<jTutorialManager>.inst.stepIndex == 11)
            {
                MonoSingleton<jTutorialManager>.inst.step11_clear();

                MonoSingleton<jAudioManager>.inst.playButtonSfx();

                popupMenuManager.showMatTransformer();
            }
        }

        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        popupMenuManager.showMatTransformer();
    }

    public void clickedButton_LotteryTicket()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        lotteryManager.showLottery();
    }

    /// <summary>
    /// The button hides as soon as it is tapped, so one turtle starts one fever time.
    /// </summary>
    public void clickedButton_GoldTurtle()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        object_Button_GoldTurtle.SetActive(false);
        startFeverTime();
    }

    /// <summary>
    /// Tapping the special character hides its button and opens the event shop on tab 2.
    /// </summary>
    public void clickedButton_SpecialChar()
    {
        if (!enableMenuButton)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        object_Button_SpecialCharacter.SetActive(false);

        MonoSingleton<jCommonManager>.inst.showEventShop(2);
    }

    public void showMoveButton()
    {
        object_MoveButton.SetActive(true);
    }

    public void hideMoveButton()
    {
        object_MoveButton.SetActive(false);
    }

    /// <summary>
    /// Hides the move buttons for 2 s while a sea transition plays, so a second move cannot start
    /// mid-animation.
    /// </summary>
    private IEnumerator hideAndShowMoveButton()
    {
        object_MoveButton.SetActive(false);
        yield return new WaitForSeconds(2.0f);
        object_MoveButton.SetActive(true);
    }

    /// <summary>
    /// Sea-layer moves always pass through blue: blue to white, blue to deep, white to blue and
    /// deep to blue. Each move sets the state, swaps the visible button group, and plays the
    /// transition on the background child.
    /// </summary>
    private void moveUp_White()
    {
        jUserDefine.currentSeaState = jUserDefine.SeaState.SeaState_White;

        object_MoveButton_Blue.SetActive(false);
        object_MoveButton_White.SetActive(true);

        // GetComponentInChildren returns the first Animation under transform_Bg, which is on the
        // child created by setBackground.
        transform_Bg.GetComponentInChildren<Animation>().Play("WhiteSeaFromBlueSea");

        StartCoroutine("hideAndShowMoveButton");
    }

    private void moveDown_Deep()
    {
        jUserDefine.currentSeaState = jUserDefine.SeaState.SeaState_Deep;

        object_MoveButton_Blue.SetActive(false);
        object_MoveButton_Deep.SetActive(true);

        transform_Bg.GetComponentInChildren<Animation>().Play("DeepSeaFromBlueSea");

        StartCoroutine("hideAndShowMoveButton");
    }

    private void moveDown_Blue()
    {
        jUserDefine.currentSeaState = jUserDefine.SeaState.SeaState_Blue;

        object_MoveButton_White.SetActive(false);
        object_MoveButton_Blue.SetActive(true);

        transform_Bg.GetComponentInChildren<Animation>().Play("BlueSeaFromWhiteSea");

        StartCoroutine("hideAndShowMoveButton");
    }

    private void moveUp_Blue()
    {
        jUserDefine.currentSeaState = jUserDefine.SeaState.SeaState_Blue;

        object_MoveButton_Deep.SetActive(false);
        object_MoveButton_Blue.SetActive(true);

        transform_Bg.GetComponentInChildren<Animation>().Play("BlueSeaFromDeepSea");

        StartCoroutine("hideAndShowMoveButton");
    }

    /// <summary>
    /// The four sea-move handlers do not check enableMenuButton.
    /// </summary>
    public void clickedButton_MoveUp_White()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        moveUp_White();
    }

    public void clickedButton_MoveDown_Deep()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        moveDown_Deep();
    }

    public void clickedButton_MoveDown_Blue()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        moveDown_Blue();
    }

    public void clickedButton_MoveUp_Blue()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        moveUp_Blue();
    }

    /// <summary>
    /// Hides both bars; showArriveIsland uses this and showLeaveIsland reverses it.
    /// </summary>
    public void hideAllButtons()
    {
        object_Buttons_Side.SetActive(false);
        object_Buttons_Top.SetActive(false);
    }

    public void showAllButtons()
    {
        object_Buttons_Side.SetActive(true);
        object_Buttons_Top.SetActive(true);
    }

    /// <summary>
    /// Shifts the money group right by 68 and hides the other top buttons, leaving only currency on
    /// show; hideMoneyButton restores the default layout.
    /// </summary>
    public void showMoneyButton()
    {
        object_Buttons_Top_Money.transform.localPosition = new Vector3(68.0f, 0);
        object_Buttons_Top_Others.SetActive(false);
        object_Buttons_Top_Money_Bg.SetActive(true);
    }

    public void hideMoneyButton()
    {
        object_Buttons_Top_Money.transform.localPosition = Vector3.zero;
        object_Buttons_Top_Others.SetActive(true);
        object_Buttons_Top_Money_Bg.SetActive(false);
    }

    public void hideSideButtons()
    {
        object_Buttons_Side.SetActive(false);
    }

    public void showSideButtons()
    {
        object_Buttons_Side.SetActive(true);
    }

    /// <summary>
    /// Lets other managers lock or unlock the menu handlers above.
    /// </summary>
    public void setMenuButtonEnable(bool enble_)
    {
        enableMenuButton = enble_;
    }

    /// <summary>
    /// Does nothing while the bounce is still playing, so repeated calls during one bounce do not
    /// restart it or add popups.
    /// </summary>
    public void playFisheryBounceAnimation(bool withMent = true)
    {
        if (object_Button_Fishery.GetComponent<Animation>().isPlaying == false)
        {
            object_Button_Fishery.GetComponent<Animation>().Play();

            if(withMent)
            {
                MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어장이 가득 찼습니다.\n어장을 비우시거나 업그레이드 해주세요.",
                    jDripPopupManager.FaceType.FaceType_Angry, jDripPopupManager.DurationType.DurationType_Short, 0f);
            }
        }
    }

    public void playFishBowlBounceAnimation()
    {
        if (object_Button_FishBowl.activeSelf == false)
            return;

        object_Button_FishBowl.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Raises the fish bowl button and its berry mark from depths 116 and 117 to 516 and 517; the
    /// mark stays one above the button.
    /// </summary>
    public void showFishBowl_ForSeaMonster()
    {
        if (object_Button_FishBowl.activeSelf == false)
            return;

        object_Button_FishBowl.GetComponent<UISprite>().depth = (500 + 16);
        object_FishBowl_BerryMark.GetComponent<UISprite>().depth = (500 + 17);
    }

    /// <summary>
    /// Restores the depths raised by showFishBowl_ForSeaMonster.
    /// </summary>
    public void hideFishBowl_ForSeaMonster()
    {
        if (object_Button_FishBowl.activeSelf == false)
            return;

        object_Button_FishBowl.GetComponent<UISprite>().depth = (100 + 16);
        object_FishBowl_BerryMark.GetComponent<UISprite>().depth = (100 + 17);
    }

    /// <summary>
    /// Returns to the blue sea first, waiting 2 s for the transition. It then starts the island
    /// arrival as an event and, 1.4 s into the arrival clip, shakes the camera lightly.
    /// </summary>
    public IEnumerator showArriveIsland()
    {
        if (jUserDefine.currentSeaState == jUserDefine.SeaState.SeaState_Deep)
        {
            moveUp_Blue();
            yield return new WaitForSeconds(2.0f);
        }
        else if (jUserDefine.currentSeaState == jUserDefine.SeaState.SeaState_White)
        {
            moveDown_Blue();
            yield return new WaitForSeconds(2.0f);
        }

        MonoSingleton<jAudioManager>.inst.playSfx("island");

        eventPlay();

        hideAllButtons();

        object_Island.SetActive(true);
        
        // The island number is the current level minus one.
        label_IslandName.text = (MonoSingleton<jUserData>.inst.getLevel() - 1) + "번째 섬";

        object_ShipBase.GetComponent<Animation>().Play("ArriveIsland");

        yield return new WaitForSeconds(1.4f);

        camShake.enabled = true;
        camShake.shake = 0.5f;
    }

    /// <summary>
    /// Clears the island wait flag before eventEnd, so eventEnd does not schedule the title popup
    /// again, then removes the island and restores the ship's scale and the buttons.
    /// </summary>
    public void showLeaveIsland()
    {
        jUserDefine.isWatingArriveIsland = false;
        eventEnd();

        object_Island.SetActive(false);
        
        object_ShipBase.transform.Find("Object_ShipParent").localScale = Vector3.one;

        showAllButtons();
    }

    /// <summary>
    /// Saves achievement counts, fish, materials and special materials on pause and reloads the
    /// three item stores on resume.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            MonoSingleton<jAchievementManager>.inst.saveAchievementCount();
            jUserData_Fish.saveFish();
            jUserData_Material.saveMaterial();
            jUserData_SpecialMaterial.saveSpecialMaterial();
        }
        else
        {
            jUserData_Fish.loadFish();
            jUserData_Material.loadMaterial();
            jUserData_SpecialMaterial.loadSpecialMaterial();
        }
    }

    /// <summary>
    /// Saves fish and materials when this component is disabled.
    /// </summary>
    void OnDisable()
    {
        jUserData_Fish.saveFish();
        jUserData_Material.saveMaterial();
    }

    /// <summary>
    /// A stronger shake than the 0.5 used on island arrival; it runs until stopCameraShake disables
    /// the component.
    /// </summary>
    public void playCameraShake()
    {
        camShake.enabled = true;
        camShake.shake = 2.4f;
    }

    public void stopCameraShake()
    {
        camShake.enabled = false;
    }

    /// <summary>
    /// Reuses an active fever time manager if one exists, otherwise builds it from its prefab;
    /// every overlay method below follows this pattern.
    /// </summary>
    public void startFeverTime()
    {
        jFeverTimeManager feverTimeObject = (jFeverTimeManager)FindObjectOfType(typeof(jFeverTimeManager));

        if (feverTimeObject != null)
        {
            feverTimeObject.startFeverTime();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_FeverTime");
            GameObject o = Instantiate<GameObject>(prefab);
            // SetParent keeps world position by default, so scale and local position are reset
            // after parenting to sit the overlay on transform_EventParent.
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jFeverTimeManager>().startFeverTime();
        }
    }

    public void showSeaMonster()
    {
        jSeaMonsterManager seaMonsterManager = (jSeaMonsterManager)FindObjectOfType(typeof(jSeaMonsterManager));

        if (seaMonsterManager != null)
        {
            seaMonsterManager.showSeaMonster();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_SeaMonster");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jSeaMonsterManager>().showSeaMonster();
        }
    }

    public void showMysteryIsland()
    {
        jMysteryIslandManager mysteryIslandManager = (jMysteryIslandManager)FindObjectOfType(typeof(jMysteryIslandManager));

        if (mysteryIslandManager != null)
        {
            mysteryIslandManager.showMysteryIsland();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_MysteryIsland");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            // The mystery island overlay sits 14 units up instead of at the parent's origin.
            o.transform.localPosition = new Vector3(0, 14);
            o.GetComponent<jMysteryIslandManager>().showMysteryIsland();
        }
    }

    public void showNaturalDisaster()
    {
        jNaturalDisasterManager naturalDisasterManager = (jNaturalDisasterManager)FindObjectOfType(typeof(jNaturalDisasterManager));

        if (naturalDisasterManager != null)
        {
            naturalDisasterManager.showNaturalDisaster();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_Disaster");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jNaturalDisasterManager>().showNaturalDisaster();
        }
    }

    public void showTreasure(jTreasureManager.TreasureMode mode = jTreasureManager.TreasureMode.TreasureMode_TreasureBox, int index = 0)
    {
        jTreasureManager treasureManager = (jTreasureManager)FindObjectOfType(typeof(jTreasureManager));

        if (treasureManager != null)
        {
            treasureManager.showTreasure(mode, index);
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_Treasure");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jTreasureManager>().showTreasure(mode, index);
        }
    }

    public void showTunaAuction()
    {
        jTunaAuctionManager tunaAuctionManager = (jTunaAuctionManager)FindObjectOfType(typeof(jTunaAuctionManager));

        if (tunaAuctionManager != null)
        {
            tunaAuctionManager.showTunaAuction();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_Tuna");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jTunaAuctionManager>().showTunaAuction();
        }
    }

    /// <summary>
    /// Creates the review popup at most once per open instance, and not at all once the player has
    /// seen it; the prefab is only instantiated here, not told to show.
    /// </summary>
    public void showReviewPopup()
    {
        if (MonoSingleton<jUserData>.inst.getShownReview())
        {
            return;
        }

        jReviewManager reviewManager = (jReviewManager)FindObjectOfType(typeof(jReviewManager));

        if (reviewManager != null)
        {
            return;
        }

        GameObject prefab = Resources.Load<GameObject>("MainScene/Object_Review");
        GameObject o = Instantiate<GameObject>(prefab);
        o.transform.SetParent(transform_EventParent);
        o.transform.localScale = Vector3.one;
        o.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns if a back-button popup already exists, so repeated back presses create only one.
    /// </summary>
    public void showBackButtonPopup()
    {
        jBackButtonPopupManager backButtonPopupManager = (jBackButtonPopupManager)FindObjectOfType(typeof(jBackButtonPopupManager));

        if (backButtonPopupManager != null)
        {
            return;
        }

        GameObject prefab = Resources.Load<GameObject>("MainScene/Object_BackButtonPopup");
        GameObject o = Instantiate<GameObject>(prefab);
        o.transform.SetParent(transform_EventParent);
        o.transform.localScale = Vector3.one;
        o.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Opens the puzzle on a tab and, if asked, plays the open animation for one puzzle, on either
    /// the existing manager or a new one.
    /// </summary>
    public void showPuzzle(int tabIndex = 1, bool useAnimation = false, int puzzleIndex = 0)
    {
        jPuzzleManager puzzleManager = (jPuzzleManager)FindObjectOfType(typeof(jPuzzleManager));

        if (puzzleManager != null)
        {
            puzzleManager.showPuzzle(tabIndex);

            if (useAnimation)
                puzzleManager.showOpenAnimation(puzzleIndex);

            return;
        }

        GameObject prefab = Resources.Load<GameObject>("MainScene/Object_Puzzle");
        GameObject o = Instantiate<GameObject>(prefab);
        o.transform.SetParent(transform_EventParent);
        o.transform.localScale = Vector3.one;
        o.transform.localPosition = Vector3.zero;
        o.GetComponent<jPuzzleManager>().showPuzzle(tabIndex);

        if (useAnimation)
            o.GetComponent<jPuzzleManager>().showOpenAnimation(puzzleIndex);
    }

    public void showFishBowl()
    {
        jFishBowlManager fishBowlManager = (jFishBowlManager)FindObjectOfType(typeof(jFishBowlManager));

        if (fishBowlManager != null)
        {
            fishBowlManager.showFishBowl();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_FishBowl");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jFishBowlManager>().showFishBowl();
        }
    }

    public void showGhostShop()
    {
        jGhostShopManager ghostShopManager = (jGhostShopManager)FindObjectOfType(typeof(jGhostShopManager));

        if (ghostShopManager != null)
        {
            ghostShopManager.showGhostShop();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_GhostShop");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jGhostShopManager>().showGhostShop();
        }
    }

    public void showOffice()
    {
        jOfficeManager officeManager = (jOfficeManager)FindObjectOfType(typeof(jOfficeManager));

        if (officeManager != null)
        {
            officeManager.showOffice();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_Office");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jOfficeManager>().showOffice();
        }
    }

    /// <summary>
    /// Filters by type before creating the popup: offerwall checks need offerwall enabled and only
    /// run on the first two voyages, the ghost shop check runs until it is marked checked, and the
    /// fisherman check stops once special fishermen are sold out. Other types are not filtered.
    /// </summary>
    public void showMidCheck(jMidCheckManager.MidCheckType type, int param = 0)
    {
        if (type == jMidCheckManager.MidCheckType.MidCheckType_Offerwall)
        {
            if (!BecomeOfferwallAds.isUseOfferwall)
            {
                return;
            }
            else
            {
                // The voyage number is resetCount + 1, so from the third voyage on, the offerwall
                // check is skipped.
                if (MonoSingleton<jUserData>.inst.getResetCount() + 1 > 2)
                {
                    return;
                }
            }
        }
        else if (type == jMidCheckManager.MidCheckType.MidCheckType_Ghostshop)
        {
            if (jMidCheckManager.isChecked_GhostShop())
            {
                return;
            }
        }
        else if (type == jMidCheckManager.MidCheckType.MidCheckType_Fisherman)
        {
            if (MonoSingleton<jUserData>.inst.isSoldOutSpecialFisherman())
            {
                return;
            }
        }

        jMidCheckManager midCheckManager = (jMidCheckManager)FindObjectOfType(typeof(jMidCheckManager));
        if (midCheckManager != null)
        {
            midCheckManager.showMidCheck(type, param);
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_MidCheck");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jMidCheckManager>().showMidCheck(type, param);
        }
    }

    /// <summary>
    /// Opens the purchase popup only when the premium feature flag is on, no event is running, and
    /// special fishermen are not sold out.
    /// </summary>
    public void showPurchasePopup()
    {
        if (!jUserDefine.isUsableSPM)
            return;

        if (jUserDefine.isPlayingEvent)
            return;

        if (MonoSingleton<jUserData>.inst.isSoldOutSpecialFisherman())
            return;

        jPurchasePopupManager purchasePopupManager = (jPurchasePopupManager)FindObjectOfType(typeof(jPurchasePopupManager));
        if (purchasePopupManager != null)
        {
            purchasePopupManager.showPurchasePopup();
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("MainScene/Object_PurchasePopup");
            GameObject o = Instantiate<GameObject>(prefab);
            o.transform.SetParent(transform_EventParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;
            o.GetComponent<jPurchasePopupManager>().showPurchasePopup();
        }
    }
}
