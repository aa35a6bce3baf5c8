/*
 * Runs a tabbed shop popup. showEventShop turns on one tab panel, swaps the tab button sprites and
 * refreshes that tab's contents. For the fisherman, pet and captain tabs, the refresh hides items
 * that are bought or maxed, waits until the end of the frame, then shows either a sold-out marker
 * or a repositioned grid. Purchases take two steps. A click handler checks the balance, remembers
 * the pressed item in currentItem or currentPetItem and opens a confirmation popup. The popup's
 * _OK callback then deducts currency, grants the reward and sends a retention event. The free
 * potion tab works differently: it subscribes to the video-ad finished event and starts a cooldown
 * when the ad completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Row type for the SpecialFisherManData table read by XmlParser.Read; jEventSpecialItem looks up
/// price by list position, so row i must belong to fisherman i+1.
/// </summary>
public class SpecialFisherManData{

	public int price;
	public int index = 1;
	public string name = string.Empty;
	public string title = string.Empty;
	public string desc = string.Empty;
	
}

public class jEventManager : MonoBehaviour {
	
	/// <summary>
	/// Item whose confirmation popup is open: set by a click handler and read by its _OK callback,
	/// so a second click before confirming replaces it.
	/// </summary>
	private jEventPremiumItem currentItem;
	/// <summary>
	/// Pet counterpart of currentItem; purchasePet and purchasePet_OK both read its itemIndex and
	/// prices.
	/// </summary>
	private jEventPetItem currentPetItem;
	
	/// <summary>
	/// Parallel to object_Button: entry i is tab number i+1, and object_Button needs at least as
	/// many entries as this array.
	/// </summary>
	public GameObject[] object_Tab;
	public UIButton[] object_Button;
	
	public GameObject object_OfferwallButtons;

	public jPremiumItemManager premiumItemManager;

	
	public GameObject object_Fisherman_Item;
	public GameObject object_Fisherman_MasterItem;
	public UIGrid grid_Fisherman;
	public GameObject object_Fisherman_SoldOut;
	/// <summary>
	/// One-based: stores itemIndex from the pressed jEventSpecialItem and is used as
	/// SpecialFisherMan_Name[index-1].
	/// </summary>
	private int currentSpecialFishermanIndex = 0;
	
	public GameObject[] object_Captain_Items;
	public UIGrid grid_Captain;
	public GameObject object_Captain_SoldOut;
	
	
	public GameObject[] object_Pet_Items;
	public UIGrid grid_Pet;
	public GameObject object_Pet_SoldOut;
	
	
	/// <summary>
	/// Shown or hidden together with the offerwall buttons in showEventShop.
	/// </summary>
	public GameObject object_FreeChargeBox_6, object_FreeChargeBox_7;
	
	public GameObject object_VideoBlind;
	
	public jVideoAdTimer videoAdTimer;
	
	
	public UIGrid grid_Berry;
	
	public UIGrid grid_Jewel;
	
		
	/// <summary>
	/// index is the one-based tab number. Example index 3: i=2 gets its panel turned on and sprite
	/// "btn_p21_tap3_sel", every other tab gets "_off", then refreshPet runs. An index outside 1..7
	/// turns every panel off and refreshes nothing.
	/// </summary>
	public void showEventShop(int index = 1)
	{
		MonoSingleton<jMainManager>.inst.showMoneyButton();

		
		if( BecomeOfferwallAds.isUseOfferwall == true ){
			object_OfferwallButtons.SetActive(true);
			
			object_FreeChargeBox_6.SetActive(true);
			object_FreeChargeBox_7.SetActive(true);
		}
		else{
			object_OfferwallButtons.SetActive(false);
			
			object_FreeChargeBox_6.SetActive(false);
			object_FreeChargeBox_7.SetActive(false);
		}
		
		for(int i = 0; i < object_Tab.Length; i++ )
		{
			if( i + 1 == index ){
				object_Tab[i].SetActive(true);
				// Both normalSprite and the UISprite's spriteName are set so the button shows the
				// new state at once, not only after its next hover or press.
				object_Button[i].normalSprite = "btn_p21_tap" + (i+1) + "_sel";
				object_Button[i].gameObject.GetComponent<UISprite>().spriteName = "btn_p21_tap" + (i+1) + "_sel";
			}
			else{
				object_Tab[i].SetActive(false);
				object_Button[i].normalSprite = "btn_p21_tap" + (i+1) + "_off";
				object_Button[i].gameObject.GetComponent<UISprite>().spriteName = "btn_p21_tap" + (i+1) + "_off";
			}
		}
		
		if( index == 1 ){
			// The usable premium tab is only reselected while premiumTabIndex is 0; any other
			// sub-tab stays as it was.
			if( premiumItemManager.premiumTabIndex == 0 ){
				showPremiumTab();
			}
		}
		else if( index == 2 ){
			StartCoroutine(refreshSpecialFisherman());
		}
		else if( index == 3 ){
			StartCoroutine(refreshPet());
		}
		else if( index == 4 ){
			StartCoroutine(refreshCaptain());
		}
		else if( index == 5 ){
			refreshVideoAd();
		}
		else if( index == 6 ){
			grid_Berry.repositionNow = true;
		}
		else if( index == 7 ){
			grid_Jewel.repositionNow = true;
		}			
		

	}
	
	
	
	/// <summary>
	/// Destroying the GameObject closes the whole shop and stops any refresh coroutine this
	/// component is still running; every purchase callback that calls this ends the shop session.
	/// </summary>
	public void hideEventShop()
	{
		MonoSingleton<jMainManager>.inst.hideMoneyButton();
		
		Destroy(gameObject);
	}
	
	
	
	
	
	
	public void clickedButton_Hide()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		hideEventShop();
	}
	
	
	
	public void clickedButton_Tab(GameObject button)
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		// The tab number is the last character of the button's name, e.g. "Tab3" gives 3. A name
		// not ending in a digit makes int.Parse throw, and only tabs 0 to 9 can be addressed this
		// way.
		int index = int.Parse(button.name.Substring(button.name.Length-1, 1));
		showEventShop(index);
	}
	
	
	public void showPremiumTab(int index = 0)
	{
		if( index == 0 ){
			premiumItemManager.showUsableTab();
		}
		else{
			premiumItemManager.showTab(index);
		}
	}
		
	
	#region Button
	#region SpecialFisher
	/// <summary>
	/// Called from jEventMasterItem.OnEnable once its level passes the end of its table; the
	/// fisherman tab is then checked again for sold-out.
	/// </summary>
	public void removeMastersItem()
	{
		object_Fisherman_MasterItem.SetActive(false);	
		StartCoroutine(refreshSpecialFisherman());
	}
	
	/// <summary>
	/// This method only hides items and never re-enables them. Because showEventShop destroys
	/// nothing, anything hidden stays hidden until the shop object is rebuilt.
	/// </summary>
	private IEnumerator refreshSpecialFisherman()
	{
		if( MonoSingleton<jUserData>.inst.isSoldOutSpecialFisherman() == true ){
			// With the single fisherman item gone, the grid is shifted so the remaining master
			// item sits where the pair used to be.
			grid_Fisherman.gameObject.transform.localPosition = new Vector3(-203f, 0f);
			object_Fisherman_Item.SetActive(false);
		}
		
		List<GhostShopItemData> Data_Master = XmlParser.Read<GhostShopItemData>("MastersItemData3", false, false);
		
		int level_ = MonoSingleton<jUserData>.inst.getMastersItemLevel(3);
		
		// Level counts purchased rows, so a level equal to the row count means every master level
		// has been bought.
		if( level_ >= Data_Master.Count ){
			object_Fisherman_MasterItem.SetActive(false);
		}		

		
		// Sold-out and reposition are decided only after the end of the frame, once the hiding
		// above has been applied.
		yield return new WaitForEndOfFrame();
		
		if( object_Fisherman_MasterItem.activeSelf == false && object_Fisherman_Item.activeSelf == false ){
			object_Fisherman_SoldOut.SetActive(true);
		}
		else{
			object_Fisherman_SoldOut.SetActive(false);
			grid_Fisherman.repositionNow = true;
		}
	}
	
	
	/// <summary>
	/// The index is stored before the balance check, so even a rejected click overwrites
	/// currentSpecialFishermanIndex.
	/// </summary>
	public void clickedButton_PurchaseSpecialFisherman(jEventSpecialItem button)
	{
		currentSpecialFishermanIndex = button.itemIndex;
		
		int currentValue_Jewel = MonoSingleton<jUserData>.inst.getJewel();
		if( currentValue_Jewel < button.itemPrice ){
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		// The price travels as the popup's string parameter and comes back as
		// purchaseSpecialFisherman_OK's param.
		MonoSingleton<jCommonManager>.inst.showSimplePopup(jUserData.SpecialFisherMan_Name[currentSpecialFishermanIndex-1] + "를 영입하시겠습니까?", 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseSpecialFisherman_OK, button.itemPrice.ToString());		
	}
	
	private void purchaseSpecialFisherman_OK(string param)
	{
		// Example: a button price of 300 is passed as "300", parsed back to 300, and
		// addJewel(-300) is called.
		MonoSingleton<jUserData>.inst.addJewel( -1 * int.Parse(param) );
		MonoSingleton<jMainManager>.inst.lotteryManager.showSpecialFisherManMent(currentSpecialFishermanIndex);
		
		BecomeOfferwallAds.Instance.sendRetention(jUserData.SpecialFisherMan_Name[currentSpecialFishermanIndex-1]);
		
		hideEventShop();
	}
	
	public void clickedButton_PurchaseSpecialFishermanMaster(jEventPremiumItem button)
	{
		int currentValue_Jewel = MonoSingleton<jUserData>.inst.getJewel();
		if( currentValue_Jewel < button.itemPrice ){
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		// Stored only after the balance check passes, unlike the special fisherman handler.
		currentItem = button;
		
		MonoSingleton<jCommonManager>.inst.showSimplePopup("대어부 마스터를 구매하시겠습니까?", 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseSpecialFishermanMasterItem_OK);		
	}	
	
	private void purchaseSpecialFishermanMasterItem_OK(string param)
	{
		MonoSingleton<jUserData>.inst.addJewel( -1 * currentItem.itemPrice );
		
		// purchaseCurrentLevel advances the stored level and re-runs the item's OnEnable, which
		// shows the next row or hides the item; the shop stays open.
		currentItem.gameObject.GetComponent<jEventMasterItem>().purchaseCurrentLevel();
	}	
	
	#endregion
	#region Pet
	private IEnumerator refreshPet()
	{
		// object_Pet_Items must hold four entries in the order Dolphin, Parrot, RubberDuck,
		// Mermaid.
		int petLevel_Dolphin = jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
		int petLevel_Parrot = jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
		int petLevel_RubberDuck = jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
		int petLevel_Mermaid = jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);
		
		if( petLevel_Dolphin >= jPetManager.PetData_MaxLevel ){
			object_Pet_Items[0].SetActive(false);
		}
		
		if( petLevel_Parrot >= jPetManager.PetData_MaxLevel ){
			object_Pet_Items[1].SetActive(false);
		}
		
		if( petLevel_RubberDuck >= jPetManager.PetData_MaxLevel ){
			object_Pet_Items[2].SetActive(false);
		}
		
		if( petLevel_Mermaid >= jPetManager.PetData_MaxLevel ){
			object_Pet_Items[3].SetActive(false);
		}
		
		yield return new WaitForEndOfFrame();

		if( object_Pet_Items[0].activeSelf == false && object_Pet_Items[1].activeSelf == false && object_Pet_Items[2].activeSelf == false && object_Pet_Items[3].activeSelf == false ){
			object_Pet_SoldOut.SetActive(true);
		}
		else{
			object_Pet_SoldOut.SetActive(false);
			grid_Pet.repositionNow = true;		
		}		
	}
	
	public void clickedButton_PurchasePet_Jewel(jEventPetItem button)
	{
		int currentValue_Jewel = MonoSingleton<jUserData>.inst.getJewel();
		if( currentValue_Jewel < button.itemPrice ){
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		currentPetItem = button;
		
		// "1" marks a jewel payment; the string passes through purchasePet and the popup to
		// purchasePet_OK.
		purchasePet("1");
	}
	
	public void clickedButton_PurchasePet_BlackPearl(jEventPetItem button)
	{
		int currentValue_BlackPearl = MonoSingleton<jUserData>.inst.getBlackPearl();
		if( currentValue_BlackPearl < button.itemPrice2 ){
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		currentPetItem = button;
		
		// "2" marks a black pearl payment, priced from itemPrice2 instead of itemPrice.
		purchasePet("2");
	}
	
	private void purchasePet(string param)
	{
		// Indexed by itemIndex-1, so pet items must use indices 1 to 4.
		string[] petName = new string[4]{ "돌핑을 ", "후르티를 ","러버덕을 ","인어공주를 "};		
		
		MonoSingleton<jCommonManager>.inst.showSimplePopup(petName[currentPetItem.itemIndex-1] + "구매하시겠습니까?", 2f, jSimplePopupManager.PopupType.PopupType_Select, purchasePet_OK, param);
	}
	
	private void purchasePet_OK(string param)
	{
		// Any parameter other than 1 is treated as a black pearl payment.
		if( int.Parse(param) == 1 ){
			MonoSingleton<jUserData>.inst.addJewel( -1 * currentPetItem.itemPrice );
		}
		else{
			MonoSingleton<jUserData>.inst.addBlackPearl( -1 * currentPetItem.itemPrice2 );
		}
		
		// itemIndex is cast straight to PetType, so item indices must equal the PetType values.
		// The level is raised before the retention string reads it, so the event reports the new
		// level.
		jPetManager.addPetLevel((jPetManager.PetType)currentPetItem.itemIndex);
		MonoSingleton<jMainManager>.inst.petManager.refeshPet();
		
		BecomeOfferwallAds.Instance.sendRetention("펫구매_" + currentPetItem.itemIndex + "_" + jPetManager.getPetLevel( (jPetManager.PetType) (currentPetItem.itemIndex) ));
		
		hideEventShop();
    }
	#endregion
	#region Captain
	public void clickedButton_PurchaseCaptain(jEventPremiumItem button)
	{
		int currentValue_Jewel = MonoSingleton<jUserData>.inst.getJewel();
		if( currentValue_Jewel < button.itemPrice ){
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		currentItem = button;
		
		// Captain names are indexed by itemIndex-1, so captain items use indices 1 to 3.
		MonoSingleton<jCommonManager>.inst.showSimplePopup(jUserData.Captain_Name[button.itemIndex-1] + "를 영입하시겠습니까?", 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseCaptain_OK);		
	}
	
	private void purchaseCaptain_OK(string param)
	{
		MonoSingleton<jUserData>.inst.addJewel( -1 * currentItem.itemPrice );
		
		// Records the purchase that refreshCaptain checks through isPurchased_Captain the next
		// time the tab opens.
		jPremiumItemManager.setPurchase_CaptainPackage(currentItem.itemIndex);
		
		MonoSingleton<jMainManager>.inst.refreshCaptain();
		
		BecomeOfferwallAds.Instance.sendRetention("선장구매_" + jUserData.Captain_Name[currentItem.itemIndex-1]);

		
		hideEventShop();
    }
    
    private IEnumerator refreshCaptain()
	{
        // Captains 1 to 3 map to object_Captain_Items[0] to [2].
        bool captain1 = jPremiumItemManager.isPurchased_Captain(1);
        bool captain2 = jPremiumItemManager.isPurchased_Captain(2);
        bool captain3 = jPremiumItemManager.isPurchased_Captain(3);

        if (captain1)
        {
            object_Captain_Items[0].SetActive(false);
        }
        
        if (captain2)
        {
            object_Captain_Items[1].SetActive(false);
        }
        
        if (captain3)
        {
            object_Captain_Items[2].SetActive(false);
        }
		
		yield return new WaitForEndOfFrame();
		
		if( object_Captain_Items[0].activeSelf == false && object_Captain_Items[1].activeSelf == false && object_Captain_Items[2].activeSelf == false ){
			object_Captain_SoldOut.SetActive(true);
		}
		else{
			object_Captain_SoldOut.SetActive(false);
			grid_Captain.repositionNow = true;		
		}
	}	
	#endregion
	#region VideoAD
	/// <summary>
	/// The stored video-ad time is the moment the next ad is allowed. If it lies in the future, the
	/// blind covers the button and the timer counts the gap. Example: stored 10:00:30, now 10:00:00
	/// gives 30 seconds. If no time is stored, the button is open.
	/// </summary>
	public void refreshVideoAd()
	{
		if( jTimeData.isExistVideoAdTime() == false ){
			object_VideoBlind.SetActive(false);
		}
		else{
			System.DateTime lastTime_VideoAd = jTimeData.getVideoAdTime();
			System.DateTime currentTime = System.DateTime.Now;
			
			Debug.Log(lastTime_VideoAd.ToString());
			
			// CompareTo is greater than zero when the stored time is later than now, meaning the
			// cooldown is still running.
			if( lastTime_VideoAd.CompareTo(currentTime) > 0 ){
				object_VideoBlind.SetActive(true);
				
				videoAdTimer.startTimer( (lastTime_VideoAd-currentTime).TotalSeconds );
			}
			else{
				object_VideoBlind.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Unsubscribe first, so one ad grants only one reward.
	/// </summary>
	private void videoAdFinished()
	{
		BecomeVideoAds.BecomeVideoAdsFinished -= videoAdFinished;

		// The cooldown is written before refreshVideoAd runs, so the refresh sees a future time
		// and turns the blind on.
		jTimeData.setVideoAdTime(30);
		
		// One unit of potion type 3 per finished ad.
		MonoSingleton<jUserData>.inst.addPosion(3, 1);
		MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
		
		refreshVideoAd();
	}
	
	public void clickedButton_FreePosion()
	{
		// Subscribed once however often the button is tapped before the ad ends.
		BecomeVideoAds.BecomeVideoAdsFinished -= videoAdFinished;
		BecomeVideoAds.BecomeVideoAdsFinished += videoAdFinished;
		BecomeVideoAds.Instance.showUnityAd();
	}
	#endregion
	#region Posion
	public void clickedButton_PurchasePosion(jEventPremiumItem button)
	{
		int currentValue_Jewel = MonoSingleton<jUserData>.inst.getJewel();
		if( currentValue_Jewel < button.itemPrice ){
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		// Eight labels for itemIndex 1 to 8: the first four are single potions, the last four are
		// bundles of the same four types.
		string[] customText =	{"빨간 물약 1개",
								 "파란 물약 1개",
								 "초록 물약 1개",
								 "무한의 물약 1개",
								 "빨간 물약 11개",
								 "파란 물약 11개",
								 "초록 물약 11개",
								 "무한의 물약 11개"};
		
		
		currentItem = button;
		
		MonoSingleton<jCommonManager>.inst.showSimplePopup(customText[button.itemIndex-1] + "를 구매하시겠습니까?", 2f, jSimplePopupManager.PopupType.PopupType_Select, purchasePosion_OK);
	}
	
	private void purchasePosion_OK(string param)
	{
		MonoSingleton<jUserData>.inst.addJewel( -1 * currentItem.itemPrice );
		
		// (itemIndex-1)%4+1 folds indices 1..8 onto potion types 1..4. For example, itemIndex 6
		// gives 5%4+1 = 2, the same type as index 2. The amount comes from itemReward. Unlike the
		// other callbacks, this one leaves the shop open.
		MonoSingleton<jUserData>.inst.addPosion( (currentItem.itemIndex-1)%4+1, currentItem.itemReward );
		
		// The item bag counter is refreshed only in the main scene, where itemBagManager is in
		// use.
		if( MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain ){
			MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
		}
		
		BecomeOfferwallAds.Instance.sendRetention("Posion" + currentItem.itemIndex);
    }
	#endregion
	#region Berry
	public void clickedButton_PurchaseBerry(jEventPremiumItem button)
	{
		int currentValue_Jewel = MonoSingleton<jUserData>.inst.getJewel();
		if( currentValue_Jewel < button.itemPrice ){
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		currentItem = button;
		
		// itemReward_Gold is computed by jEventGoldItem.OnEnable; "N0" adds thousands separators,
		// e.g. 1234567 becomes 1,234,567.
		MonoSingleton<jCommonManager>.inst.showSimplePopup(button.itemReward_Gold.ToString("N0") + "베리를 구매하시겠습니까?", 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseBerry_OK);		
	}
	
	private void purchaseBerry_OK(string param)
	{
		MonoSingleton<jUserData>.inst.addJewel( -1 * currentItem.itemPrice );
		
		// The gold granted is whatever the label showed, since both come from the same
		// itemReward_Gold value.
		MonoSingleton<jUserData>.inst.addGold(currentItem.itemReward_Gold);
		
		BecomeOfferwallAds.Instance.sendRetention("골드구입" + currentItem.itemIndex);
    }

	#endregion
	#region Jewel
	/// <summary>
	/// Jewels are bought with real money through the in-app purchase manager, so there is no
	/// balance check or confirmation popup here. The product key is IAP_KEY_JEWEL[itemIndex-1].
	/// </summary>
	public void clickedButton_PurchaseJewel(jEventPremiumItem button)
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		SA_Singleton<BecomeInappManager>.Instance.InappPurchase(jUserData.IAP_KEY_JEWEL[button.itemIndex-1]);
	}
	#endregion
	#region FreeCharge
	public void clickedButton_FreeCharge(GameObject button)
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		// Same last-character parsing as clickedButton_Tab. Only digits 0 to 4 trigger an action;
		// other digits do nothing.
		int index = int.Parse(button.name.Substring(button.name.Length-1, 1));
		
		switch( index )
		{
			case 0:
				// Case 0 reads and zeroes the gem balance under the File location, shows
				// the amount, then switches back to PlayerPrefs and adds it there. The order matters:
				// setJewel(0) has to run before the location changes back.
				ES2GlobalSettings.defaultSaveLocation = ES2Settings.SaveLocation.File;
            
		        int currentValue_Jewel = MonoSingleton<jUserData>.inst.getJewel();
		        MonoSingleton<jUserData>.inst.setJewel(0);
            
                MonoSingleton<jCommonManager>.inst.showSimplePopup("못받은 보석 : " + currentValue_Jewel, 2f);
            
				ES2GlobalSettings.defaultSaveLocation = ES2Settings.SaveLocation.PlayerPrefs;
				
				MonoSingleton<jUserData>.inst.addJewel(currentValue_Jewel);
				
				// After the gems are moved, any pending offerwall rewards are queried.
				BecomeOfferwallAds.Instance.queryAllOfferwall();
				break;
				
			case 1:
				BecomeOfferwallAds.Instance.showOfferwall_FreeCharge1();
				break;
				
			case 2:
				BecomeOfferwallAds.Instance.showOfferwall_FreeCharge2();
				break;
				
			case 3:
				BecomeOfferwallAds.Instance.showOfferwall_FreeCharge3();
				break;
				
			case 4:
				BecomeOfferwallAds.Instance.showOfferwall_FreeCharge4();
				break;
		}
    }
	#endregion
	#endregion

}
