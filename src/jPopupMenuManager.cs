/*
 * Drives one popup frame that hosts five panels: map, fishery, boat, fishing and material
 * transformer. Each show method sets the title, shows or hides the distance label, and activates
 * the frame, its backgrounds and one panel, then has that panel's manager fill it. Most refresh
 * methods do nothing while their panel is hidden. Closing hides the frame and all five panels.
 */
using UnityEngine;

public class jPopupMenuManager : MonoBehaviour {
	public GameObject object_PopupMenu;
	public UILabel label_Title;
	public UILabel label_Distance;
	
	public GameObject object_NormalBg;
	public GameObject object_NormalBgBorder;
	public GameObject object_Map;
	public jFishMapManager fishMapManager;
	
	public GameObject object_Fishery;
	public jFisheryManager fisheryManager;
	
	public GameObject object_FishBoat;
	public jFishBoatManager fishBoatManager;
	
	public GameObject object_Fishing;
	public jFishingManager fishingManager;

	public GameObject object_MatTransformer;
	public jMatTransformerManager transformerManager;
	
	/// <summary>
	/// During the tutorial only steps 8 and 13 may close the popup, and closing clears that step;
	/// at any other step the tap is ignored.
	/// </summary>
	public void clickedButton_ClosePopupMenu() {
		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			if (MonoSingleton<jTutorialManager>.inst.stepIndex == 8) {
				MonoSingleton<jTutorialManager>.inst.step8_clear();
			} else if (MonoSingleton<jTutorialManager>.inst.stepIndex == 13) {
				MonoSingleton<jTutorialManager>.inst.step13_clear();
			} else {
				return;
			}
		}

		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		// The backgrounds stay active here; every show method turns them on again.
		object_PopupMenu.SetActive(false);
		
		object_Map.SetActive(false);
		object_Fishery.SetActive(false);
		object_FishBoat.SetActive(false);
		object_Fishing.SetActive(false);
		object_MatTransformer.SetActive(false);
	}
	
	/// <summary>
	/// position_x shifts the title sideways and the y offset is reset to 0; the fishery uses -252.
	/// </summary>
	public void setTitle(string title, float position_x = 0) {
		label_Title.text = title;
		label_Title.transform.localPosition = new Vector3(position_x, 0);
	}
	
	public void showMap() {
		setTitle("항해 지도");
		label_Distance.gameObject.SetActive(true);
		
		object_PopupMenu.SetActive(true);
		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);
		object_Map.SetActive(true);
		
		refreshMap();
	}
	public void refreshMap() {
		if (object_Map.activeSelf) {
			fishMapManager.refreshMap();
			
			float curDistance = MonoSingleton<jUserData>.inst.getDistance();
			// One decimal with group separators, so 1234.56 shows as 1,234.6km.
			label_Distance.text = curDistance.ToString("N1") + "km";
		}
	}
	
	public void showFishery() {
		setTitle("어장 관리", -252);
		label_Distance.gameObject.SetActive(false);
		
		object_PopupMenu.SetActive(true);
		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);
		object_Fishery.SetActive(true);
		
		fisheryManager.showFishery();
	}
	public void refreshFisheryData() {
		if (!object_Fishery.activeSelf) {
			return;
		}
		
		fisheryManager.refreshFisheryData();
	}
	
	public void refreshFisheryTable(int index = 0) {
		if (!object_Fishery.activeSelf) {
			return;
		}		
		
		fisheryManager.refreshFisheryTable(index);
	}
	
	public void showFishBoat() {
		setTitle("어선 관리");
		label_Distance.gameObject.SetActive(false);
		
		object_PopupMenu.SetActive(true);
		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);
		object_FishBoat.SetActive(true);
		
		fishBoatManager.showFishBoat();
	}
	/// <summary>
	/// Unlike the other refresh methods, this one runs even while the boat panel is hidden.
	/// </summary>
	public void refreshFishBoat() {
		fishBoatManager.refreshFishBoatData();
	}
	
	public void showFishing() {
		setTitle("어업 관리");
		label_Distance.gameObject.SetActive(false);
		
		object_PopupMenu.SetActive(true);
		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);
		object_Fishing.SetActive(true);
		
		fishingManager.showFishing();
	}
	

	public void showMatTransformer() {
		setTitle("재료 변환기");
		label_Distance.gameObject.SetActive(false);
		
		object_PopupMenu.SetActive(true);
		object_NormalBg.SetActive(true);
		object_NormalBgBorder.SetActive(true);
		object_MatTransformer.SetActive(true);
		transformerManager.refreshTransformer();
		transformerManager.refreshTransformCost();
	}
	/// <summary>
	/// An index of 0 only refreshes; any other value also plays the add animation for that index.
	/// </summary>
	public void refreshTransformer(int index = 0) {
		if (object_MatTransformer.activeSelf) {
			transformerManager.refreshTransformer();
			if (index != 0) {
			    transformerManager.showAddAnimation(index);
			}
		}
	}
}
