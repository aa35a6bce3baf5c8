/*
 * Runs the potion bag: it totals held potions, refreshes each potion row and the rare-material
 * counts, and tracks each potion's running time. A potion's end time is saved with ES2 under
 * Posion_Item_Time plus the potion number as a DateTime binary. getUsingItem, getRemainTime and
 * getEndTime all read that key, while starting or extending a potion goes through the potion
 * icons. posionVerification fetches the current time from a server and either hands the text to a
 * callback or switches potion and pet timers off through showErrorMessage.
 */
using UnityEngine;
using System.Collections;

public class jItemBagManager : MonoBehaviour {

	public GameObject	object_ItemBag;

	public UILabel		label_ItemTotalCount;

	public UIGrid		grid_Icons;


	public jPosion[]	potions_Icon;

	public jItemBagItem[]		itemBagItems;
	public jSpecialMaterialItem[] itemSpecialMaterial;

	/// <summary>
	/// Key prefix; the potion number is appended, e.g. "Posion_Item_Time_3" for the green potion.
	/// </summary>
	public static string Posion_Item_Time = "Posion_Item_Time_";


	// Use this for initialization
	void Start () {
		refreshTotalCount();
	}


	public void refreshTotalCount() {

		int totalCount = 0;

		for (int i = 0; i < itemBagItems.Length; i++) {
			// Potion numbers are 1-based, so row i reads count i+1.
			int itemCount = MonoSingleton<jUserData>.inst.getPosionCount(i+1);
			totalCount = totalCount + itemCount;
		}
		label_ItemTotalCount.text= totalCount.ToString();
	}



	public void showItemBag() {
		object_ItemBag.SetActive(true);
		for (int i = 0;i<itemBagItems.Length;i++) {
			itemBagItems[i].refreshItem();
		}

		// (보물 M2) 희귀재료 보유 정보 표시
		refreshSpecialMaterialCount();
	}


	public void clickedButton_CloseItemBag() {
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		closeItemBag();
	}

	public void closeItemBag() {
		object_ItemBag.SetActive(false);
	}


	public void usedItem(int index) {
		refreshTotalCount();

		// Both branches do the same: an active potion is extended, and an expired or never-used
		// one is started fresh.
		if (index == 4) {
			if (getUsingItem(index)) {
				addUsingItem(index);
			} else {
				setUsingItem(index);
			}


		} else {		//포션

			if (getUsingItem(index)) {
				addUsingItem(index);
			} else {
				setUsingItem(index);
			}
		}


	}


	public void refreshItem() {
		refreshItemIcon();
	}

	public void refreshItemIcon() {
		grid_Icons.repositionNow = true;
		grid_Icons.Reposition();
	}

	public double getRemainTime(int index) {
		System.DateTime usedTime = System.DateTime.FromBinary(ES2.Load<long>(Posion_Item_Time + index));
		System.DateTime currentTime = System.DateTime.Now;

		Debug.Log("남은 시간 : "+(usedTime - currentTime).TotalSeconds);

		// Negative once the end time has passed.
		return (usedTime - currentTime).TotalSeconds;
	}

	public bool isUsingItem(int index) {
		
		// Reads the icon's flag, not the saved end time that getUsingItem checks.
		return potions_Icon[index-1].isUse;
	}

	public bool getUsingItem(int index) {
		//사용중일 경우에는 추가
		if(!ES2.Exists(Posion_Item_Time+index))
			return false;
		
		System.DateTime usedTime = System.DateTime.FromBinary(ES2.Load<long>(Posion_Item_Time + index));
		
		// A current time equal to the end time still counts as running.
		if (System.DateTime.Now.CompareTo(usedTime) <= 0) {
			//아직 사용시간이 남은 경우임
		} else {
			//아이템이 사용시간이 종료된 경우
			return false;
		}
		
		return true;
	}

	public void posionItemUsed(int index) {

		itemBagItems[index-1].usedItem();
		refreshTotalCount();

		// Only green and infinite potions need a follow-up here: green changes the fishing
		// interval, and infinite makes the main manager refresh its fishery percent.
		if (index == 3) {
			MonoSingleton<jMainManager>.inst.fisherManManager.setGreenPosionEffect(true);
		} else if (index == 4) {
			MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
		}

		
	}

	public void addUsingItem(int index) {

		potions_Icon[index-1].addPosionTime();

	}

	/// <summary>
	/// Receives the unescaped server response text.
	/// </summary>
	public delegate void posionTimeCallBack(string packet);

	public void setUsingItem(int index) {
		potions_Icon[index-1].setPosionTime();
	}

	public System.DateTime getEndTime(int index) {
		System.DateTime usedTime = System.DateTime.FromBinary(ES2.Load<long>(Posion_Item_Time + index));

		Debug.Log("남은 시간 : "+usedTime.ToLongDateString());

		return usedTime;
	}

	public IEnumerator posionVerification(posionTimeCallBack callback) {
		string url = "http://time-server.example/becomeFisherman/init/getCurrentTime.veltelor";
				
		WWW www = new WWW(url);
		yield return www;

		Debug.Log("www.error : "+www.error);
		
		// On a network error the callback is never called; showErrorMessage runs instead.
		if (www.error != null) {
			showErrorMessage();
			yield break;
		}
		
		// Regex.Unescape turns escape sequences such as \n back into characters before the text is
		// handed on.
		string xml = System.Text.RegularExpressions.Regex.Unescape(www.text);
		
		callback(xml);
	}


	public void showErrorMessage() {
		
		// Besides the shared disconnected flag, pet time is zeroed and every potion icon is
		// hidden.
		jUserDefine.isNetworkDisconnected = true;
		MonoSingleton<jMainManager>.inst.petManager.setPetTimeZero();

		for (int i = 0; i < potions_Icon.Length; i++) {
			potions_Icon[i].hidePosionImage();
		}
		
		MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("인터넷에 연결할 수 없습니다.\n포션 기능을 정상적으로 적용할 수 없습니다.",jDripPopupManager.FaceType.FaceType_Angry,jDripPopupManager.DurationType.DurationType_Short,0f);
	}

	// ( 보물 M2) 획득한 아이템 카운팅
	public void refreshSpecialMaterialCount()
	{
		for (int i = 0; i < itemSpecialMaterial.Length; i++) {
			// The first six slots show white-sea materials 1 to 6; from slot 6 on, deep-sea
			// numbering restarts at 1 (slot 6 gives 1, slot 7 gives 2).
			if(i < 6)
			{
				itemSpecialMaterial[i].setItemCount(jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea(i+1));
			}else {
				itemSpecialMaterial[i].setItemCount(jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea(i-5));
			}
		}
	}
}
