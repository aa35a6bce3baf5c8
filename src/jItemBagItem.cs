/*
 * Shows one potion row in the item bag: the held count plus either a use or a purchase button. A
 * use click goes to the bag manager, which later spends the potion and announces its effect here
 * through usedItem.
 */
using UnityEngine;

public class jItemBagItem : MonoBehaviour {

	/// <summary>
	/// 1-based potion number, 1 to 4, used for counts and for the message in usedItem.
	/// </summary>
	public int			itemIndex;

	public UILabel		label_Count;
	public UILabel		label_Name;
	public UILabel		label_Desc;

	public GameObject	object_UseButton;
	public GameObject	object_PurchaseButton;



	public void refreshItem() {
		int itemCount = MonoSingleton<jUserData>.inst.getPosionCount(itemIndex);
		label_Count.text= itemCount.ToString();

		// Exactly one of the two buttons is visible; at zero the purchase button replaces use.
		if(itemCount>0){
			object_UseButton.SetActive(true);
			object_PurchaseButton.SetActive(false);
		}else{
			object_UseButton.SetActive(false);
			object_PurchaseButton.SetActive(true);
		}
	}


	public void clickedButton_UseItem() {
		int itemCount = MonoSingleton<jUserData>.inst.getPosionCount(itemIndex);
		if (itemCount <= 0) {
			return;
		}
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		// The count is not spent here; the manager only starts or extends the timer, and the
		// potion itself is spent in usedItem, reached through posionItemUsed.
		MonoSingleton<jMainManager>.inst.itemBagManager.usedItem(itemIndex);

		object_UseButton.SetActive(false);



	}

	public void usedItem() {
		MonoSingleton<jUserData>.inst.usePosion(itemIndex);
		refreshItem();

		// Indexed by itemIndex - 1, so 1 is red, 2 blue, 3 green and 4 infinite.
		string[] message_ = new string[]{
			"빨간 물약을 복용했습니다.\n어류 획득량 2배 증가!",
			"파란 물약을 복용했습니다.\n바다재료 획득량 2배 증가!",

			"초록 물약을 복용했습니다.\n낚시 속도 2배 증가!",
			"무한의 물약을 복용했습니다.\n어장 적재량 3배 증가!"
		};

		//물약을 복용하였습니다.
		MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup(message_[itemIndex-1],jDripPopupManager.FaceType.FaceType_Pleasure,jDripPopupManager.DurationType.DurationType_Short,0f);


	}


	public void clickedButton_PurchaseItem() {
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		MonoSingleton<jMainManager>.inst.itemBagManager.closeItemBag();
		
		MonoSingleton<jCommonManager>.inst.showEventShop(5,1);

	}


}
