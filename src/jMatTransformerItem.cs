/*
 * Shows one material conversion row: transformCost units of material itemIndex plus transformGold
 * gold buy one unit of material itemIndex + 1. refreshTransformCost reads the table row through
 * jMainManager and applies the discounts. The transform buttons spend from jUserData, then ask the
 * main manager and the popup menu to refresh. Start sets the background and sprite, which also
 * computes the costs.
 */
using UnityEngine;

public class jMatTransformerItem : MonoBehaviour {
	public int itemIndex = 0;
	
	public UISprite sprite_bg;
	public UISprite sprite_item;
	public UILabel label_name;
	public UILabel label_count;
	public UILabel label_desc;
	public UILabel label_minus;
	
	public GameObject object_AllButton;
	
	/// <summary>
	/// Until refreshTransformCost runs, these maximum values make the gold check fail.
	/// </summary>
	private int transformGold = int.MaxValue;
	private int transformCost = int.MaxValue;
	
	void Start () {
		setBoxBg();
	}

	public void refreshTransformCost() {
		FisheryItemData data = jMainManager.inst.getMaterialData_Unit(itemIndex);

		label_name.text = data.name;
		transformGold = data.transformGold;
		transformCost = data.transformCost;

        int itemValue = jUserData.inst.getGhostShopItemValue(12);
        Debug.Log("재료변환 : " + itemValue + "%감소");
		// Ghost shop item 12 is a percent discount on gold. For example, 2000 gold with 15 gives
		// (int)(2000 * 85 / 100f) = 1700.
		transformGold = (int)(transformGold*(100 - itemValue) / 100f);
		
		label_minus.text = "-" + transformGold.ToString("N0");
		
		// Materials 11 to 13 need one fewer unit once masters item 2's value reaches the item
		// index. Material 11 drops one more when office item 10 has a level. For example, 5 needed
		// for material 11 with both becomes 3.
		if(itemIndex == 11) {
			if(jUserData.inst.getMastersItemValue(2) >= itemIndex) {
				transformCost -= 1;
			}
			
			if(jUserDefine.OfficeItemLevel[10] > 0) {
				transformCost -= 1;
			}
		} else if(itemIndex == 12) {
			if(jUserData.inst.getMastersItemValue(2) >= itemIndex) {
				transformCost -= 1;
			}
		} else if(itemIndex == 13) {
			if(jUserData.inst.getMastersItemValue(2) >= itemIndex) {
				transformCost -= 1;
			}
		}
		// The last material has nothing to convert into, so its description is left empty.
		if(itemIndex < jUserData.Material_Index_Max) {
			FisheryItemData data2 = jMainManager.inst.getMaterialData_Unit(itemIndex + 1);	
			
			label_desc.text = data.name + " " + transformCost + "개와 " + transformGold.ToString("N0") + "베리를 사용해서\n" + data2.name + " 1개를 얻을 수 있습니다.";
		} else {
			label_desc.text = string.Empty;
		}
	}
	
	public void setBoxBg() {
		// Even and odd indexes alternate the row background.
		if(itemIndex % 2 == 0) {
			sprite_bg.spriteName = "bg_gray";
		} else {
			sprite_bg.spriteName = "box_inner_darkgray";
		}
		
		sprite_item.spriteName = "material" + itemIndex;
		
		refreshTransformCost();
	}
	
	/// <summary>
	/// Transform-all is hidden whenever the row is enabled, and shown only after a single transform
	/// leaves enough material for another.
	/// </summary>
	void OnEnable() {
		object_AllButton.SetActive(false);
	}

	public void clickedButton_Transform() {
		// During the tutorial, only material 1 at step 12 converts; that tap clears the step and
		// then runs the normal checks.
		if(jTutorialManager.inst.isTutorial) {
			if( itemIndex == 1 ) {	// 뿔소라 -> 뿔고둥
				if( jTutorialManager.inst.stepIndex == 12 ) {
					jTutorialManager.inst.step12_clear();
				} else {
					return;
				}
			} else {
				return;
			}
		}
		
		if(transformGold > jUserData.inst.getGold()) {
			jAudioManager.inst.playSfx( "lack" );
			return;
		}
		
		// Too little material returns silently, while too little gold plays the lack sound.
		if(jUserData.inst.getMaterialCount(itemIndex) < transformCost) {
			return;
		}
		
		jUserData.inst.addMaterialCount(itemIndex, -1 * transformCost);
		jUserData.inst.addMaterialCount(itemIndex + 1, 1);
		jUserData.inst.addGold(-1 * transformGold);
		jMainManager.inst.refreshFisheryPercent();

        jMainManager.inst.upgradeBadgeManager.refreshUpgradeReq();

		jMainManager.inst.popupMenuManager.refreshTransformer(itemIndex);
		
		if(jUserData.inst.getMaterialCount(itemIndex) < transformCost) {
			object_AllButton.SetActive(false);
		} else {
			object_AllButton.SetActive(true);
		}
	}
	
	public void clickedButton_TransformAll() {
		// Converts as many as the material allows; for example, 23 units at 5 each gives 4
		// conversions and leaves 3. Gold is checked for the whole batch, so nothing converts if it
		// cannot cover all of them.
		int transformCount = jUserData.inst.getMaterialCount(itemIndex) / transformCost;
		
		if(transformGold * transformCount > jUserData.inst.getGold()) {
			jAudioManager.inst.playSfx( "lack") ;
			return;	
		}
		
		jUserData.inst.addGold(-1 * transformGold * transformCount);
		jUserData.inst.addMaterialCount(itemIndex, -1 * transformCount * transformCost);
		jUserData.inst.addMaterialCount(itemIndex + 1, transformCount);
		jMainManager.inst.refreshFisheryPercent();

        jMainManager.inst.upgradeBadgeManager.refreshUpgradeReq();

		object_AllButton.SetActive(false);

		jMainManager.inst.popupMenuManager.refreshTransformer(itemIndex);
	}
	
	public void refreshMaterialCount() {
		int materialCount = jUserData.inst.getMaterialCount(itemIndex);
		label_count.text = materialCount + "개";
	}
}
