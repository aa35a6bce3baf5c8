/*
 * Backs the quit-confirm popup: O saves fish, material and achievement data, hides the event shop
 * and fades to the start scene, while X just destroys the popup.
 */
using UnityEngine;

public class jBackButtonPopupManager : MonoBehaviour {
	public void ClickedButton_O () {

		jUserData_Fish.saveFish();
		jUserData_Material.saveMaterial();

		jAchievementManager.inst.saveAchievementCount();
		
		jCommonManager.inst.hideEventShop();
		
		jFadeIOManager.inst.showFadeInOutWithScene(jUIManager.SCENELIST.scStart);
	}
	
	public void ClickedButton_X () {
		Destroy(gameObject);
	}
}
