/*
 * Runs the sea-lottery popup, which is a 5x5 treasure hunt paid for with lottery tickets, and a
 * shortcut to buy the next special fisherman with jewels. showLottery opens the panel and finds
 * the first fisherman not yet owned. clickedButton_UseLottery spends a ticket, and initLottery
 * hides two straight treasures of 4 and 3 cells in item_Type. Each cell click comes back through
 * clickedItem_Success or clickedItem_Fail into refreshLottery, which decides win or loss. A win
 * leads through clickedButton_Gift, showLotteryResult and clickedButton_Reward, and a loss leads
 * to a retry or giving up. Buying a fisherman ends in a dialogue that steps through
 * Ment_SpecialFisherMan, and giftValue_ is shared by both flows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class jLotteryManager : MonoBehaviour
{
	/// <summary>
	/// Loaded on the first showLottery and indexed by currentFishermanIndex - 1, so entry 0
	/// describes fisherman 1.
	/// </summary>
	private List <SpecialFisherManData> Data_SpecialFisherMan;
	/// <summary>
	/// Dialogue lines for the fisherman being recruited, reloaded for each sequence; index_Ment is
	/// the next line to show and only specialFisherManMent advances it.
	/// </summary>
	private List <SpecialFisherManMent> Ment_SpecialFisherMan;
	private int index_Ment;
   
    /// <summary>
    /// One prefab per fisherman, indexed the same way as Data_SpecialFisherMan.
    /// </summary>
    public GameObject[] prefab_SpecialCharacter;
    public Transform transform_SpecialCharacterParent;
    public GameObject object_Lottery;
    public GameObject object_CloseButton;
    public GameObject object_Lottery_Sub1;
    public UILabel label_LotteryTitle;
    public UILabel label_LotteryCount;
    
    public GameObject object_LotteryPurchaseComingSoon;
    public GameObject object_Desc;
    public UILabel label_Desc;
    public UILabel label_LotteryPurchase;
    public UISprite sprite_LotteryPurchase;
    public UI2DSprite sprite_LotteryPurchaseBg;
    /// <summary>
    /// Backgrounds indexed like the prefabs; entry 0 is also used when every fisherman is already
    /// owned.
    /// </summary>
    public Sprite[] sprite_bg;
    
    public GameObject	object_LotteryPurchase;
    public UILabel label_LotteryPurchaseName;
    public UILabel label_LotteryPurchaseTitle;
    public UILabel label_LotteryPurchaseDesc;
    public UILabel label_LotteryPurchaseJewel;

    public GameObject object_LotteryUse;
    public UILabel label_LotteryUse;
    public GameObject object_Lottery_Sub2;
    public GameObject object_Lottery_Matrix;
    public GameObject object_Lottery_Success;
    public GameObject object_Lottery_Fail;
    public GameObject object_Lottery_Result;
    public UILabel label_Chance;
    public jLotteryExamItem[] examItem_Lottery;
	public jLotteryItem[] item_Lottery;
    public jLotteryGiftButton[] button_Gift;
    public UISprite sprite_Reward;
    public UILabel label_Reward;

    /// <summary>
    /// Board of 25 cells in row-major order (cell = row * 5 + column): 0 is empty, 1 is part of the
    /// first treasure, 2 is part of the second. initLottery indexes it by item_Lottery's positions,
    /// so item_Lottery must not have more than 25 entries.
    /// </summary>
    private int[] item_Type = new int[25];

    /// <summary>
    /// Remaining clicks. initLottery sets it to 12 plus an office-item level, and either retry sets
    /// it to 5.
    /// </summary>
    private int chanceCount = 12;
    /// <summary>
    /// Treasure cells found so far for the first (4-cell) and second (3-cell) treasure;
    /// refreshLottery declares a win when their sum reaches 7.
    /// </summary>
    private int successCount1 = 0;
    private int successCount2 = 0;

    /// <summary>
    /// 1-based number of the first fisherman not yet owned, or 0 when all are owned; every purchase
    /// method reads entry currentFishermanIndex - 1 and so needs it to be at least 1.
    /// </summary>
    private int currentFishermanIndex;
    
    /// <summary>
    /// In the lottery flow these hold the reward chosen by clickedButton_Gift for
    /// clickedButton_Reward to pay; in the recruit flow giftValue_ holds the 1-based fisherman
    /// number instead.
    /// </summary>
    private jLotteryGiftButton.Gift_Type giftType_;
    private int giftValue_;
    
    /// <summary>
    /// True while the main lottery panel is shown.
    /// </summary>
    public bool isActive
    {
        get
        {
            return object_Lottery.activeSelf;
        }
    }

    /// <summary>
    /// Two hint bubbles, the second 4 seconds after the first. showLottery starts this coroutine by
    /// its name as a string, so renaming it means changing that string too.
    /// </summary>
    IEnumerator showLotteryInfo()
    {
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("바다복권은 12번의 기회로 7개의 보물을 찾을 시 성공입니다.\n성공 시 흑진주, 보석, 베리 등 다양한 상품을 받을 수 있습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0);
        yield return new WaitForSeconds(4f);

        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("보물은 가로, 세로 나란한 위치에만 있으니 신중히 찾아보세요!", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0);
    }

    public void showLottery()
    {
        // The shown flag is saved before the coroutine starts, so the hints appear once per save
        // data, not once per opening.
        if (!MonoSingleton<jUserData>.inst.getShownLottery())
        {
            MonoSingleton<jUserData>.inst.setShownLottery(true);
            StartCoroutine("showLotteryInfo");
        }
        
        MonoSingleton<jAudioManager>.inst.playBgm("Lottery");

        MonoSingleton<jMainManager>.inst.eventPlay();

        // Read once and cached for later openings and for the purchase methods.
        if (Data_SpecialFisherMan == null)
        {
            Data_SpecialFisherMan = XmlParser.Read<SpecialFisherManData>("SpecialFisherManData");
        }

        // Resets every sub-panel to the start screen, because the previous session may have ended
        // on the board, the result or the purchase view.
        object_CloseButton.SetActive(true);
        object_Lottery.SetActive(true);
		object_Lottery_Sub1.SetActive(true);
        object_Lottery_Sub2.SetActive(false);
        object_LotteryPurchase.SetActive(false);
        object_LotteryUse.SetActive(true);
        sprite_LotteryPurchase.gameObject.SetActive(true);
        
        // Clears any reward left from an earlier game so clickedButton_Reward cannot pay a stale
        // one.
        giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_None;
        giftValue_ = 0;
        
        // Removes the preview spawned by a previous opening. Destroy takes effect at the end of
        // the frame, so childCount stays fixed during the loop and every child is reached.
        if (transform_SpecialCharacterParent.childCount > 0)
        {
            for (int i = 0; i < transform_SpecialCharacterParent.childCount; i++)
            {
                Destroy(transform_SpecialCharacterParent.GetChild(i).gameObject);
            }
        }

        // Stores the position of the first false ownership flag plus one; for example, flags
        // {true, false, false} give 2. If every flag is true it stays 0.
        int nextCharacter = 0;
		bool[] spFisherManAll = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
        for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
        {
            if (spFisherManAll[i] == false)
            {
                nextCharacter = (i + 1);
               break;
            }
        }
        
        currentFishermanIndex = nextCharacter;

        // With nothing left to buy, the purchase button is greyed and its collider disabled, which
        // keeps the purchase methods from reading entry -1.
        if (currentFishermanIndex == 0)
        {
            sprite_LotteryPurchaseBg.sprite2D = sprite_bg[0];
            label_LotteryPurchase.text = "모두 구매 완료";
            sprite_LotteryPurchase.spriteName = "btn_beige";
            sprite_LotteryPurchase.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            object_LotteryPurchaseComingSoon.SetActive(true);
            object_Desc.SetActive(false);
        }
        else
        {
            sprite_LotteryPurchaseBg.sprite2D = sprite_bg[currentFishermanIndex - 1];
            label_LotteryPurchase.text = Data_SpecialFisherMan[currentFishermanIndex - 1].name + " 바로 구매";
            sprite_LotteryPurchase.spriteName = "btn_blue";
            sprite_LotteryPurchase.gameObject.GetComponent<BoxCollider2D>().enabled = true;
            object_LotteryPurchaseComingSoon.SetActive(false);
            object_Desc.SetActive(true);
            label_Desc.text = Data_SpecialFisherMan[currentFishermanIndex - 1].desc;
            
            // Spawns a preview copy of the fisherman under the parent and strips its jFisherMan
            // component; fisherman 5 sits 32 units lower than the others.
            GameObject specialCharacter = (GameObject)Instantiate(prefab_SpecialCharacter[currentFishermanIndex - 1]);
            specialCharacter.transform.parent = transform_SpecialCharacterParent;
            specialCharacter.transform.localScale = Vector3.one;
            if (currentFishermanIndex == 5)
            {
                specialCharacter.transform.localPosition = new Vector3(0, -32, 0);
            }
            else
            {
                specialCharacter.transform.localPosition = Vector3.zero;
            }
            Destroy(specialCharacter.GetComponent<jFisherMan>());
        }

        label_LotteryCount.text = MonoSingleton<jUserData>.inst.getLottery().ToString();
    }

    /// <summary>
    /// Shared exit for closing, giving up and collecting a reward; it ends the event state begun in
    /// showLottery and restores the main music.
    /// </summary>
    public void closeLottery()
    {
        object_Lottery.SetActive(false);
		object_Lottery_Sub1.SetActive(false);
        object_Lottery_Sub2.SetActive(false);
        MonoSingleton<jMainManager>.inst.eventEnd();

        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        MonoSingleton<jAudioManager>.inst.playBgm("Main");
    }
    
    /// <summary>
    /// Swaps the description and the buy/use buttons for a confirmation panel filled from the
    /// fisherman's data row.
    /// </summary>
    public void clickedButton_PurchaseSpecialCharacter()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        
        object_Desc.SetActive(false);
        sprite_LotteryPurchase.gameObject.SetActive(false);
        object_LotteryUse.SetActive(false);
        
        object_LotteryPurchase.SetActive(true);
        label_LotteryPurchaseName.text = Data_SpecialFisherMan[currentFishermanIndex - 1].name;
        label_LotteryPurchaseTitle.text = Data_SpecialFisherMan[currentFishermanIndex - 1].title;
        label_LotteryPurchaseDesc.text = Data_SpecialFisherMan[currentFishermanIndex - 1].desc;
        label_LotteryPurchaseJewel.text = Data_SpecialFisherMan[currentFishermanIndex - 1].price.ToString();
    }
    
    /// <summary>
    /// The jewel price is checked up front, and too few jewels only plays a sound. Otherwise
    /// nothing is deducted until the player accepts the select popup, which calls
    /// purchaseSpecialCharacter.
    /// </summary>
    public void clickedButton_PurchaseNow()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        int price = Data_SpecialFisherMan[currentFishermanIndex - 1].price;
        
        if (price > MonoSingleton<jUserData>.inst.getJewel())
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }

        MonoSingleton<jCommonManager>.inst.showSimplePopup(jUserData.SpecialFisherMan_Name[currentFishermanIndex - 1] + "를 영입하시겠습니까?",
                                                           2f,
                                                           jSimplePopupManager.PopupType.PopupType_Select,
                                                           purchaseSpecialCharacter);
    }
    
    /// <summary>
    /// Popup callback that deducts the price, reports the fisherman's name to the offerwall
    /// service, hides the lottery and starts the recruit dialogue with the fisherman number passed
    /// as a boxed int.
    /// </summary>
    private void purchaseSpecialCharacter(string param)
    {
        int price = Data_SpecialFisherMan[currentFishermanIndex - 1].price;
        MonoSingleton<jUserData>.inst.addJewel(-1 * price);
        
		BecomeOfferwallAds.Instance.sendRetention(jUserData.SpecialFisherMan_Name[currentFishermanIndex - 1]);
        
        object_Lottery.SetActive(false);
		object_Lottery_Sub1.SetActive(false);
        object_Lottery_Sub2.SetActive(false);
        
        giftValue_ = currentFishermanIndex;
        showSpecialFisherManMent(giftValue_);
    }
    
    /// <summary>
    /// Undoes clickedButton_PurchaseSpecialCharacter and returns to the start screen.
    /// </summary>
    public void clickedButton_PurchaseCancel()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        
        object_Desc.SetActive(true);
        sprite_LotteryPurchase.gameObject.SetActive(true);
        object_LotteryUse.SetActive(true);
        
        object_LotteryPurchase.SetActive(false);
    }

    /// <summary>
    /// With no tickets the click does nothing, not even a sound. Otherwise one ticket is spent
    /// before the board is built.
    /// </summary>
    public void clickedButton_UseLottery()
    {   
        if (MonoSingleton<jUserData>.inst.getLottery() <= 0)
            return;

        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jUserData>.inst.addLottery(-1);

        object_Lottery_Sub1.SetActive(false);
        object_Lottery_Sub2.SetActive(true);
        
        object_Lottery_Matrix.SetActive(true);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(false);

        initLottery();
    }

    public void clickedButton_PurchaseLottery()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        MonoSingleton<jCommonManager>.inst.showEventShop(4, 1);
    }

    /// <summary>
    /// Builds a fresh board. The first treasure gets 4 cells in one row or column, and the second
    /// gets 3 cells in one row or column, giving the 7 cells refreshLottery needs for a win.
    /// </summary>
    public void initLottery()
    {
        chanceCount = 12 + jUserDefine.OfficeItemLevel[2];
        successCount1 = 0;
        successCount2 = 0;
                
        for (int i = 0; i < item_Type.Length; i++)
        {
            item_Type[i] = 0;
        }
        
        label_Chance.text = "남은 기회 : " + chanceCount;

        // A random fish index from 1 to Fish_Index_Max marks the first treasure; item1Line1 (1 to
        // 5) picks its row or column.
        int item1Index = Random.Range(1, (jUserData.Fish_Index_Max + 1));
        int item1Line1 = Random.Range(1, 6);
        examItem_Lottery[0].setExamItem(item1Index);
        // Horizontal case: row item1Line1 - 1 always gets columns 1, 2 and 3, plus column 0 or 4.
        // For example, item1Line1 = 2 fills cells 6, 7 and 8, then 5 or 9.
        if (Random.Range(0, 2) == 0)
        {
            item_Type[(item1Line1 - 1) * 5 + 1] = 1;
            item_Type[(item1Line1 - 1) * 5 + 2] = 1;
            item_Type[(item1Line1 - 1) * 5 + 3] = 1;
            
            if (Random.Range(0, 2) == 0)
            {
                item_Type[(item1Line1 - 1) * 5] = 1;
            }
            else
            {
                item_Type[(item1Line1 - 1) * 5 + 4] = 1;
            }
        }
        else
        {
            // Vertical case: column item1Line1 - 1 gets rows 1 to 3, plus row 0 or 4. For example,
            // item1Line1 = 2 fills cells 6, 11 and 16, then 1 or 21.
            item_Type[5 + (item1Line1 - 1)] = 1;
            item_Type[10 + (item1Line1 - 1)] = 1;
            item_Type[15 + (item1Line1 - 1)] = 1;
            
            if (Random.Range(0, 2) == 0)
            {
                item_Type[0 + (item1Line1 - 1)] = 1;
            }
            else
            {
                item_Type[20 + (item1Line1 - 1)] = 1;
            }
        }
        
        // Rerolled until it differs from item1Index so the two treasures show different fish; this
        // needs Fish_Index_Max to be at least 2 for the loop to end.
        int item2Index = Random.Range(1, (jUserData.Fish_Index_Max + 1));
        while (item1Index == item2Index)
        {
            item2Index = Random.Range(1, (jUserData.Fish_Index_Max + 1));
        }
        examItem_Lottery[1].setExamItem(item2Index);

        // Horizontal second treasure: random3 (1 to 3) is the middle column, so the cells are
        // columns random3 - 1 to random3 + 1 of row random4 - 1. Draws repeat until all three
        // cells are still 0, so it never overlaps the first treasure. For example, random4 = 1 and
        // random3 = 2 try cells 1, 2 and 3.
        if (Random.Range(0, 2) == 0)
        {
            bool random2 = true;
            while (random2)
            {
                int random3 = Random.Range(1, 4);
                int random4 = Random.Range(1, 6);
                if ((item_Type[(random4 - 1) * 5 + random3 - 1] + item_Type[(random4 - 1) * 5 + random3] + item_Type[(random4 - 1) * 5 + random3 + 1]) > 0)
                {
                    random2 = true;
                }
                else
                {
                    random2 = false;
                    item_Type[(random4 - 1) * 5 + random3 - 1] = 2;
                    item_Type[(random4 - 1) * 5 + random3] = 2;
                    item_Type[(random4 - 1) * 5 + random3 + 1] = 2;
                }
            }
        }
        else
        {
            // Vertical second treasure: random3 (1 to 5) is the column and rows random4 - 1 to
            // random4 + 1 are used. For example, random3 = 1 and random4 = 3 try cells 10, 15 and
            // 20, and the same no-overlap retry applies.
            bool random2 = true;
            while (random2)
            {
                int random3 = Random.Range(1, 6);
                int random4 = Random.Range(1, 4);
                if ((item_Type[(random4 - 1) * 5 + random3 - 1] + item_Type[random4 * 5 + random3 - 1] + item_Type[(random4 + 1) * 5 + random3 - 1]) > 0)
                {
                    random2 = true;
                }
                else
                {
                    random2 = false;
                    item_Type[(random4 - 1) * 5 + random3 - 1] = 2;
                    item_Type[random4 * 5 + random3 - 1] = 2;
                    item_Type[(random4 + 1) * 5 + random3 - 1] = 2;
                }
            }
        }
        
        // Pushes the board to the cells. Empty cells get fish 0, treasure 0 and false; treasure
        // cells get their fish index, their treasure number (1 or 2) and true.
        for (int i = 0; i < item_Lottery.Length; i++)
        {
            if (item_Type[i] == 0)
            {
                item_Lottery[i].setItem(0, 0, false);
            }
            else if (item_Type[i] == 1)
            {
                item_Lottery[i].setItem(item1Index, 1, true);
            }
            else
            {
                item_Lottery[i].setItem(item2Index, 2, true);
            }
        }
    }

    /// <summary>
    /// Runs once per cell click, so every hit or miss costs one chance. The win test comes first,
    /// so finding the seventh cell on the last chance still wins. Either ending locks every cell
    /// and shows its panel after an Invoke delay of 1.2 s or 1 s.
    /// </summary>
    private void refreshLottery()
    {
        chanceCount--;
        label_Chance.text = "남은 기회 : " + chanceCount;

        for (int i = 0; i < item_Lottery.Length; i++)
        {
            item_Lottery[i].setNoLast();
        }

        if (successCount1 + successCount2 >= 7)
        {
            for (int i = 0; i < item_Lottery.Length; i++)
            {
                item_Lottery[i].setClickEnable(false);
            }
            Invoke("gameSuccess", 1.2f);
        }
        else if (chanceCount <= 0)
        {
            for (int i = 0; i < item_Lottery.Length; i++)
            {
                item_Lottery[i].setClickEnable(false);
            }
            Invoke("gameFail", 1f);
        }
    }

    /// <summary>
    /// index is the treasure number, 1 or 2, and also selects the example icon whose star drops.
    /// When a treasure's last cell is found (the 4th of treasure 1 or the 3rd of treasure 2), every
    /// cell with that examIndex plays its animation.
    /// </summary>
    public void clickedItem_Success(int index)
    {
        examItem_Lottery[index - 1].minusStar();
        if (index == 1)
        {   
            successCount1++;
            
            if (successCount1 == 4)
            {
                for (int i = 0; i < item_Lottery.Length; i++)
                {
                    if (item_Lottery[i].examIndex == 1)
                    {
                        item_Lottery[i].gameObject.GetComponent<Animation>().Play();
                    }
                }
            }
        }
        else if (index == 2)
        {
            successCount2++;
            
            if (successCount2 == 3)
            {
                for (int i = 0; i < item_Lottery.Length; i++)
                {
                    if (item_Lottery[i].examIndex == 2)
                    {
                        item_Lottery[i].gameObject.GetComponent<Animation>().Play();
                    }
                }
            }

        }
        refreshLottery();
    }

    /// <summary>
    /// Gift buttons are reset for a new pick, and the close button is hidden so the player goes on
    /// through a gift.
    /// </summary>
    private void gameSuccess()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("lottery_success");

        for (int i = 0; i < button_Gift.Length; i++)
        {
            button_Gift[i].resetGift();
        }

        object_Lottery_Matrix.SetActive(false);
        object_Lottery_Success.SetActive(true);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(false);

        object_CloseButton.SetActive(false);
    }

    /// <summary>
    /// The roll from 0 to 999 is matched against cumulative thresholds: 20 rolls (2%) give 2
    /// tickets, 15 each give 3 black pearls or 3 jewels, 5 give 5 jewels, and 13, 14 and 13 give
    /// red, blue and green potions. Of the rest, 100 rolls (10%) give gold at 80 times the highest
    /// fish price and 805 rolls (80.5%) give gold at 50 times. For example, a roll of 60 gives a
    /// red potion.
    /// </summary>
    public void clickedButton_Gift(jLotteryGiftButton button)
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        int random = Random.Range(0, 1000);

        if (random < 20)
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Lottery;
            giftValue_ = 2;
        }
        else if (random < 35)
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_BlackPearl;
            giftValue_ = 3;
        }
        else if (random < 50)
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Jewel;
            giftValue_ = 3;
        }
        else if (random < 55)
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Jewel;
            giftValue_ = 5;
        }
        else if (random < 68)
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Red;
            giftValue_ = 1;
        }
        else if (random < 82)
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Blue;
            giftValue_ = 1;
        }
        else if (random < 95)
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Green;
            giftValue_ = 1;
        }
        else if (random < 195)
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Gold;
            giftValue_ = (int)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * 80;
        }
        else
        {
            giftType_ = jLotteryGiftButton.Gift_Type.Gift_Type_Gold;
			giftValue_ = (int)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * 50;
        }
        
        showLotteryResult();
    }
    
    /// <summary>
    /// Only displays the reward, with thousands separators from "N0"; gold has no counter suffix
    /// and the other types do. Nothing is granted until clickedButton_Reward.
    /// </summary>
    void showLotteryResult()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("eventgold");
        
        object_Lottery_Matrix.SetActive(false);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(true);
        
        switch (giftType_)
        {
            case jLotteryGiftButton.Gift_Type.Gift_Type_Gold:
                sprite_Reward.spriteName = "p21_item_gold1";
                label_Reward.text = giftValue_.ToString("N0");     
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Jewel:
                sprite_Reward.spriteName = "p21_item_jewel1";
                label_Reward.text = giftValue_.ToString("N0") + "개";
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Lottery:
                sprite_Reward.spriteName = "present_lotto";
                label_Reward.text = giftValue_.ToString("N0") + "장";
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_BlackPearl:
                sprite_Reward.spriteName = "present_blackpearl";
                label_Reward.text = giftValue_.ToString("N0") + "개";
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Red:
                sprite_Reward.spriteName = "present_red";
                label_Reward.text = giftValue_.ToString("N0") + "개";
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Blue:
                sprite_Reward.spriteName = "present_blue";
                label_Reward.text = giftValue_.ToString("N0") + "개";
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Green:
                sprite_Reward.spriteName = "present_green";
                label_Reward.text = giftValue_.ToString("N0") + "개";
                break;
        }

        sprite_Reward.MakePixelPerfect();
    }
    
    /// <summary>
    /// Pays the chosen reward and closes the lottery. Potions always add one of type 1, 2 or 3 and
    /// refresh the bag count, while the other types add giftValue_. Gift_Type_None matches no case
    /// and pays nothing.
    /// </summary>
    public void clickedButton_Reward()
    {
        switch (giftType_)
        {
            case jLotteryGiftButton.Gift_Type.Gift_Type_Gold:
                MonoSingleton<jUserData>.inst.addGold(giftValue_);
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Jewel:
                MonoSingleton<jUserData>.inst.addJewel(giftValue_);
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Lottery:
                MonoSingleton<jUserData>.inst.addLottery(giftValue_);
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_BlackPearl:
                MonoSingleton<jUserData>.inst.addBlackPearl(giftValue_);
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Red:
                MonoSingleton<jUserData>.inst.addPosion(1, 1);
                MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Blue:
                MonoSingleton<jUserData>.inst.addPosion(2, 1);
                MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
                break;
            case jLotteryGiftButton.Gift_Type.Gift_Type_Posion_Green:
                MonoSingleton<jUserData>.inst.addPosion(3, 1);
                MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
                break;
        }

        closeLottery();
    }
    
    /// <summary>
    /// Recruit dialogue started from outside the lottery with a 1-based fisherman number; unlike
    /// showSpecialFisherManMent, it does not call setSpecialFisherman_New. The number is appended
    /// to the resource name, so 3 loads SpecialFisherManMent/SpecialFisherManMent3.
    /// </summary>
    public void showSpecialFisherManMent_Event(int index)
    {
        MonoSingleton<jAudioManager>.inst.playBgm("SpecialFisherman");
        
        MonoSingleton<jMainManager>.inst.eventPlay();

        giftValue_ = index;
        
        Ment_SpecialFisherMan = XmlParser.Read<SpecialFisherManMent>("SpecialFisherManMent/SpecialFisherManMent" + giftValue_);
        index_Ment = 0;
        specialFisherManMent(string.Empty);
    }
    
    /// <summary>
    /// obj is a boxed int fisherman number, and null keeps the current giftValue_. The fisherman is
    /// flagged as new before the script loads.
    /// </summary>
    public void showSpecialFisherManMent(object obj)
    {
        MonoSingleton<jAudioManager>.inst.playBgm("SpecialFisherman");
        MonoSingleton<jMainManager>.inst.eventPlay();

        if (obj != null)
        {
            giftValue_ = (int)obj;
        }
        
        MonoSingleton<jUserData>.inst.setSpecialFisherman_New(giftValue_);

        Ment_SpecialFisherMan = XmlParser.Read<SpecialFisherManMent>("SpecialFisherManMent/SpecialFisherManMent" + giftValue_);
        index_Ment = 0;
        specialFisherManMent(string.Empty);
    }

    /// <summary>
    /// Shows one line per call and registers itself as the Next button handler, so each click
    /// advances index_Ment by one. Speaker type 0 shows the captain portrait, and type 1 shows a
    /// fisherman by character_Index. After the last line, a closing message naming the new
    /// companion appears with a confirm button that calls hideSpecialFisherManMent.
    /// </summary>
    void specialFisherManMent(object obj)
    {
        if (Ment_SpecialFisherMan.Count <= index_Ment)
        {
            MonoSingleton<jMainManager>.inst.showShadowBox();

            MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, jUserData.SpecialFisherMan_Name[giftValue_ - 1] + "가 당신의 동료가 되었습니다.", true);
            MonoSingleton<jDialogueManager>.inst.hideNameBox();
            MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, hideSpecialFisherManMent);
            
            return;
        }
        
        MonoSingleton<jMainManager>.inst.showShadowBox();
        
        MonoSingleton<jDialogueManager>.inst.showDialogue(Ment_SpecialFisherMan[index_Ment].name, Ment_SpecialFisherMan[index_Ment].ment, true);
        
        if (Ment_SpecialFisherMan[index_Ment].character_Type == 0)
        {
            MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0, 0, "Character_TalkBasic_Default");
        }
        else if (Ment_SpecialFisherMan[index_Ment].character_Type == 1)
        {
            MonoSingleton<jDialogueManager>.inst.showMainCharacter_Fisherman(Ment_SpecialFisherMan[index_Ment].character_Index, 0, 0);
        }
        
        MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showButton_Next(specialFisherManMent);
        
        index_Ment++;
    }

    /// <summary>
    /// Ends the recruit sequence by closing the dialogue and shadow, refreshing the fishermen on
    /// the main screen, ending the event state and restoring the main music.
    /// </summary>
    void hideSpecialFisherManMent(object obj)
    {
        MonoSingleton<jDialogueManager>.inst.hideDialogue();
        MonoSingleton<jMainManager>.inst.hideShadowBox();
        
        MonoSingleton<jMainManager>.inst.refreshFisherMan();
        MonoSingleton<jMainManager>.inst.eventEnd();
        
        MonoSingleton<jAudioManager>.inst.playBgm("Main");
    }
    
    /// <summary>
    /// A miss only costs a chance.
    /// </summary>
    public void clickedItem_Fail()
    {
        refreshLottery();
    }

    private void gameFail()
    {
        MonoSingleton<jAudioManager>.inst.playSfx("lottery_fail");

        object_Lottery_Matrix.SetActive(false);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(true);
        object_Lottery_Result.SetActive(false);
    }

    /// <summary>
    /// Subscribes before showing the ad; the handler unsubscribes itself, so one finished ad
    /// resumes the game once.
    /// </summary>
    public void clickedButton_TryAgain_Ad()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        BecomeVideoAds.BecomeVideoAdsFinished += becomeVideoAdsFinished;
        BecomeVideoAds.Instance.showUnityAd();
    }

    /// <summary>
    /// Resumes rather than restarts: chanceCount becomes 5, found-treasure counts are kept, and
    /// only unopened cells become clickable again.
    /// </summary>
    void becomeVideoAdsFinished()
    {       
        BecomeVideoAds.BecomeVideoAdsFinished -= becomeVideoAdsFinished;
        
        chanceCount = 5;

        label_Chance.text = "남은 기회 : " + chanceCount;

        object_Lottery_Matrix.SetActive(true);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(false);

        for (int i = 0; i < item_Lottery.Length; i++)
        {
            item_Lottery[i].setNoLast();
            if (item_Lottery[i].isOpened == false)
            {
                item_Lottery[i].setClickEnable(true);
            }
        }
    }

    /// <summary>
    /// The same resume, paid with one jewel and reported to the offerwall service before the
    /// deduction.
    /// </summary>
    public void clickedButton_TryAgain_Jewel()
    {
        if (MonoSingleton<jUserData>.inst.getJewel() < 1)
        {
            MonoSingleton<jAudioManager>.inst.playSfx("lack");
            return;
        }

        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        
		BecomeOfferwallAds.Instance.sendRetention("복권뽑기 재시도");
        MonoSingleton<jUserData>.inst.addJewel(-1);

        chanceCount = 5;

        label_Chance.text = "남은 기회 : " + chanceCount;

        object_Lottery_Matrix.SetActive(true);
        object_Lottery_Success.SetActive(false);
        object_Lottery_Fail.SetActive(false);
        object_Lottery_Result.SetActive(false);

        for (int i = 0; i < item_Lottery.Length; i++)
        {
            item_Lottery[i].setNoLast();
            if (item_Lottery[i].isOpened == false)
            {
                item_Lottery[i].setClickEnable(true);
            }
        }
    }

    /// <summary>
    /// Leaves the failed game without a reward.
    /// </summary>
    public void clickedButton_GiveUp()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        closeLottery();
    }
}
