/*
 * Runs the ghost ship shop as a dialogue-driven event. showGhostShop switches the music, marks an
 * event as playing and offers to sell or buy. Selling walks through three dialogue pages, refuses
 * fishing boats below level 8, and otherwise offers black pearls from the sale table, raised by
 * item 13's percent and doubled for a jewel fee; accepting starts resetGame on the main manager.
 * Buying lists the items and opens a detail page for the chosen index, where a purchase spends
 * black pearls (jewels for item 13) to raise the item's level and store the digits of its effect.
 * currentIndex and currentObjects carry the chosen item from the detail page to the purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class jGhostShopManager : MonoBehaviour {
	
	public GameObject object_GhostShop;
	public UILabel label_BlackPearlCount;
	
	public GameObject object_List;
	public jGhostShopItem[] items;
	
	public GameObject object_Detail;
	public UISprite sprite_Item;
	
	public GameObject object_MoneyBox;
	public UISprite sprite_Money;
	
	public UILabel label_Name;
	public UILabel label_Desc1;
	public UILabel label_Desc2;
	public UILabel label_Price;

    public GameObject object_PackageButton;

	private int currentIndex = 0;
	private List<GhostShopItemData> currentObjects = null;
	
	/// <summary>
	/// Each item index has its own table; for example, index 3 reads
	/// GhostShopItemData/GhostShopItemData3.
	/// </summary>
	private List<GhostShopItemData> getGhostShopItemData(int type) {
		List<GhostShopItemData> data = null;
		data = XmlParser.Read<GhostShopItemData>("GhostShopItemData/GhostShopItemData"+type);
		return data;
	}
	
	/// <summary>
	/// Returns the value of the first row whose level matches, or 0 when that level is missing. The
	/// table is read again on every call.
	/// </summary>
	private int getGhostShopSaleValue(int level) {
		List<GhostShopSaleData> data = XmlParser.Read<GhostShopSaleData>("GhostShopItemData/GhostShopSaleData");
		
		foreach(GhostShopSaleData saleData in data) {
			if(saleData.level == level) {
				return saleData.value;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Destroys this shop object, so any callback wired to it must not run after this point.
	/// </summary>
	public void closeGhostShop() {
		object_GhostShop.SetActive(false);
		object_List.SetActive(false);
		object_Detail.SetActive(false);

		jDialogueManager.inst.hideDialogue();
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The object parameter lets this serve as a dialogue button callback; it ends the event and
	/// restores the buttons and main music before closing.
	/// </summary>
	public void hideGhostShop(object obj) {
		jMainManager.inst.showAllButtons();
		jMainManager.inst.eventEnd();
		
		jAudioManager.inst.playBgm("Main");
		
		closeGhostShop();
	}
	
	public void showGhostShop() {
		jAudioManager.inst.playBgm("GhostShop");
		
		jMainManager.inst.eventPlay();
		
		refreshBlackPearlCount();
		jMainManager.inst.hideAllButtons();

        // The package offer shows only to players who have not bought the package.
        if(jPremiumItemManager.isPurchased_GosuPackage()) {
			object_PackageButton.SetActive(false);
		} else {
			object_PackageButton.SetActive(true);
		}

		object_List.SetActive(false);
		object_Detail.SetActive(false);
		
		jDialogueManager.inst.showDialogue(string.Empty, "나는 바다 유령선의 오징어 선장이다.\n신비의 장비를 구하러 왔나?\n아니면 항해중인 어선을 팔러 왔나?", true);
		jDialogueManager.inst.hideNameBox();
		jDialogueManager.inst.showButton1("팔러왔다", Color.green, clickedButton_ForSale);
		jDialogueManager.inst.showButton2("사러왔다", Color.yellow, clickedButton_ForPurchase);
		jDialogueManager.inst.showMainCharacter_Supporter("Character_Captain");
		jDialogueManager.inst.hideSideCharacter();
	}
	
	public void clickedButton_Close() {
		jAudioManager.inst.playButtonSfx();
		
		hideGhostShop(string.Empty);
	}
	
	/// <summary>
	/// Each sale page hides the package button and chains to the next page through showButton_Next.
	/// </summary>
	private void clickedButton_ForSale(object obj) {
        object_PackageButton.SetActive(false);

		jDialogueManager.inst.showDialogue(string.Empty, "어선을 내게 넘기면 대어부, 펫, 흑진주, 보석, 물약 등을 제외한 모든 데이터가 초기화되는 대신\n신비한 힘을 가진 흑진주를 주도록하지..", true);
		jDialogueManager.inst.hideNameBox();
		jDialogueManager.inst.showGhostShopTable();
		jDialogueManager.inst.showButton_Next(clickedButton_ForSale2);
		jDialogueManager.inst.showMainCharacter_Supporter("Character_Captain");
		jDialogueManager.inst.hideSideCharacter();
	}
	
	private void clickedButton_ForSale2(object obj) {
		jDialogueManager.inst.showDialogue(string.Empty, "흑진주를 활용하면 처음 부터 다시 시작하더라도\n어부왕이 될 확률이 더 높아진다고 볼 수 있지..\n" +
							 	"그래도 전설의 어부는 초기화되지 않으니 걱정하지 말라고!", true);
		jDialogueManager.inst.hideNameBox();
		jDialogueManager.inst.showButton_Next(clickedButton_ForSale3);
		jDialogueManager.inst.showMainCharacter_Supporter("Character_Captain");
		jDialogueManager.inst.hideSideCharacter();
	}
	
	private void clickedButton_ForSale3(object obj) {
		// Boats below level 8 get a refusal with only a return button. Level 8 and up get a price
		// from the sale table.
		if(jUserData.inst.getFishBoatLevel() < 8) {
			jDialogueManager.inst.showDialogue(string.Empty, "음.. 그정도 어선은 매입하기 곤란해..\n최소 [ff0000]Lv.8[-]은 되야지.. 좀 더 강해져서 돌아오시게..", true);
			jDialogueManager.inst.showButton2("돌아가기", Color.white, hideGhostShop);
		} else {
			int value = getGhostShopSaleValue(jUserData.inst.getFishBoatLevel());
			
			int itemValue = jUserData.inst.getGhostShopItemValue(13);
			// The bonus percent is applied in float and then truncated. For example, 1000 with
			// bonus 15 gives (int)(1000 * 115 / 100f) = 1150.
			value = (int)(value * (100 + itemValue) / 100f);

            jDialogueManager.inst.showDialogue(string.Empty, "음.. 열심히 낚았나보군..\n이 정도 어선이면.. 흑진주 " + value.ToString("N0") + "개\n 주도록하지 어떤가?", true);
			jDialogueManager.inst.showButton_GhostShop(clickedButton_Sale_Double);
			jDialogueManager.inst.showButton1("판매하기", Color.green, clickedButton_Sale_Success);
			jDialogueManager.inst.showButton2("돌아가기", Color.white, hideGhostShop);
		}
		
		jDialogueManager.inst.hideNameBox();
		jDialogueManager.inst.showMainCharacter_Supporter("Character_Captain");
		jDialogueManager.inst.hideSideCharacter();
	}
	
	/// <summary>
	/// Costs Reset_Double_Jewel jewels and gives twice the offered pearls, so 1150 becomes 2300.
	/// Too few jewels plays the lack sound and nothing changes.
	/// </summary>
	private void clickedButton_Sale_Double(object obj) {
		if(jUserData.inst.getJewel() < jUserData.Reset_Double_Jewel) {
			jAudioManager.inst.playSfx( "lack" );
			return;
		}
		
		jUserData.inst.addJewel(-1 * jUserData.Reset_Double_Jewel);
        BecomeOfferwallAds.Instance.sendRetention("흑진주 두배 환생");

		int value = getGhostShopSaleValue(jUserData.inst.getFishBoatLevel());
		
		int itemValue = jUserData.inst.getGhostShopItemValue(13);
		Debug.Log("흑진주 보상 : " + itemValue + "%증가");
		value = (int)(value * (100 + itemValue) / 100f);
		value *= 2;
		// The coroutine is owned by jMainManager, so it keeps running after this shop object is
		// destroyed just below.
		jMainManager.inst.StartCoroutine("resetGame", value);
		
		closeGhostShop();
	}
	
	/// <summary>
	/// Pays the same amount the offer showed, without doubling.
	/// </summary>
	private void clickedButton_Sale_Success(object obj) {
		int value = getGhostShopSaleValue(jUserData.inst.getFishBoatLevel());
		
		int itemValue = jUserData.inst.getGhostShopItemValue(13);
		Debug.Log("흑진주 보상 : " + itemValue + "%증가");
		value = (int)(value * (100 + itemValue) / 100f);
		
		jMainManager.inst.StartCoroutine("resetGame", value);
		
		closeGhostShop();
	}
	
	private void clickedButton_ForPurchase(object obj) {
		refreshItems();

        object_PackageButton.SetActive(false);

		object_List.SetActive(true);
		object_Detail.SetActive(false);

		jDialogueManager.inst.showDialogue(string.Empty, "아무한테나 물건을 파는 것은 아니야.\n자네라면 왠지 믿음이 가는 군 원하는 물건이 있나?", true);
		jDialogueManager.inst.hideNameBox();
		jDialogueManager.inst.hideMainCharacter();
		jDialogueManager.inst.showSideCharacter();
	}
	
	/// <summary>
	/// The item index comes from the last two characters of the button name; for example, a name
	/// ending in 07 gives 7. Item 13 is priced in jewels and every other item in black pearls.
	/// </summary>
	public void clickedButton_Item(GameObject button) {
		jAudioManager.inst.playButtonSfx();
		
		int index = int.Parse(button.name.Substring(button.name.Length - 2, 2));
		currentIndex = index;
		
		object_List.SetActive(false);
		object_Detail.SetActive(true);
		
		if(currentIndex == 13) {
			sprite_Money.spriteName = "image_jewel";
		} else {
			sprite_Money.spriteName = "image_blackpearl";
		}
		
		sprite_Money.MakePixelPerfect();
		
		refreshDetail();
	}
	
	private void refreshBlackPearlCount() {
		label_BlackPearlCount.text = jUserData.inst.getBlackPearl().ToString("N0");
	}
	
	private void refreshItems() {
		foreach(jGhostShopItem itemShop in items) {
			itemShop.refreshItemData();
		}
	}
	
	/// <summary>
	/// currentObjects holds one row per level, and the row at the owned level describes the next
	/// upgrade. At or above the maximum, the last row is shown and the price box is hidden.
	/// GhostShopItem_Level_Max counts from 0, hence currentIndex - 1.
	/// </summary>
	private void refreshDetail() {
		currentObjects = getGhostShopItemData(currentIndex);
		Debug.Log(currentObjects.Count);
		
		int currentLevel = jUserData.inst.getGhostShopItemLevel(currentIndex);
		
		if(currentLevel >= jUserData.GhostShopItem_Level_Max[currentIndex - 1]) {
			currentLevel = jUserData.GhostShopItem_Level_Max[currentIndex - 1] - 1;
			object_MoneyBox.SetActive(false); 
		} else {
			object_MoneyBox.SetActive(true);
		}
		
		label_Name.text = currentObjects[currentLevel].level + " " + currentObjects[currentLevel].name;
		sprite_Item.spriteName = "p10_item" + currentIndex + "_0"; 
		sprite_Item.MakePixelPerfect();
		
		label_Desc1.text = jUserData.inst.getGhostShopItemName(currentIndex) + "을(를) 다음 단계로 업그레이드 합니다.";
		label_Desc2.text = currentObjects[currentLevel].desc;
		label_Price.text = currentObjects[currentLevel].money.ToString("N0");
		
		jDialogueManager.inst.showDialogue(string.Empty, currentObjects[currentLevel].ment, true);
		jDialogueManager.inst.hideMainCharacter();
		jDialogueManager.inst.showSideCharacter();
	}
	
	/// <summary>
	/// Reads the row at the stored level again, relying on refreshDetail having loaded
	/// currentObjects for currentIndex.
	/// </summary>
	public void clickedButton_Purchase() {
		int currentLevel = jUserData.inst.getGhostShopItemLevel(currentIndex);
		int money = currentObjects[currentLevel].money;
		
		if(currentIndex == 13) {
			if(money > jUserData.inst.getJewel()) {
				jAudioManager.inst.playSfx( "lack" );
				return;
			}
		} else {
			if(money > jUserData.inst.getBlackPearl()) {
				jAudioManager.inst.playSfx( "lack" );
				return;
			}
		}
		
		jAudioManager.inst.playButtonSfx();
		
		// Keeps only the digit characters of the effect text as the stored value; for example,
		// text reading +15% gives 15.
		string str = Regex.Replace(currentObjects[currentLevel].effect, @"\D", string.Empty);
		
		jUserData.inst.setGhostShopItemLevel(currentLevel+1, currentIndex);
		jUserData.inst.setGhostShopItemValue(int.Parse(str), currentIndex);
		Debug.LogError("고스트샵 값 : " + int.Parse(str));
		
		if(currentIndex == 13) {
			jUserData.inst.addJewel(-1 * money);
		} else {
			jUserData.inst.addBlackPearl(-1 * money);
			refreshBlackPearlCount();
		}
		
		// Once the last row's level is bought, the view returns to the list; otherwise the detail
		// page moves to the next level.
		if(currentLevel + 1 == currentObjects.Count) {
			clickedButton_Cancel();
		} else {
			refreshDetail();
		}
		
		// 보물찾기, 재료채집인 경우 즉시 수치반영
		// 고스트샵 보상 3 - 보물찾기
		if(currentIndex == 3) {
			// Item 3 becomes a multiplier: 20 gives (100 + 20) / 100f = 1.2.
			int value = int.Parse(str);
			jUserDefine.ghostShopItemValue_Treasure = (100 + value) / 100f;
		}
		// 고스트샵 보상 5 - 재료채집
		else if(currentIndex == 5) {
			int value = int.Parse(str);
			// Item 5 is scaled by 150: 4 gives 600.
			jUserDefine.ghostShopItemValue_Material = value * 150;
		}
	}
	
	public void clickedButton_Cancel() {
		jAudioManager.inst.playButtonSfx();

		// Goes back to the item list, refreshing every item entry.
		clickedButton_ForPurchase(string.Empty);
	}

    public void clickedButton_Package() {
		// The shop closes fully before the event shop opens with arguments 1 and 4.
		hideGhostShop(string.Empty);
		jCommonManager.inst.showEventShop(1, 4);
	}
}
