/*
 * Shows the premium purchase popup with only the first item visible, clearing
 * jUserDefine.isUsableSPM and hiding the event shop; closing destroys the popup's object.
 */
using UnityEngine;

public class jPurchasePopupManager : MonoBehaviour {
	public GameObject object_PremiumPopup;
	public GameObject object_PremiumItem1;
	public GameObject object_PremiumItem2;
	
	public void showPurchasePopup() {
		jUserDefine.isUsableSPM = false;
		MonoSingleton<jCommonManager>.inst.hideEventShop();
		
		object_PremiumPopup.SetActive(true);
		object_PremiumItem1.SetActive(true);
		object_PremiumItem2.SetActive(false);
	}
	
	public void closePurchasePopup() {
		Destroy(gameObject);
	}
	
	public void clickedButton_Close() {
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		closePurchasePopup();
	}
	
	public void clickedButton_PurchaseItem1() {
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		SA_Singleton<BecomeInappManager>.Instance.InappPurchase(jUserData.IAP_KEY_SUPER);
		
		// Purchase buttons close the popup one second later.
		Invoke("closePurchasePopup", 1f);
	}
	
	public void clickedButton_PurchaseItem2(GameObject button) {
		// Reads the last character of the button's name as a digit; any other character makes
		// int.Parse throw.
		int measure = int.Parse(button.name.Substring(button.name.Length-1,1));
		
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		Invoke("closePurchasePopup", 1f);
	}
}
