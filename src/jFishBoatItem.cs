using UnityEngine;

/// <summary>
/// One row of the boat list. jFishBoatManager binds itemUpgradeData (the boat's upgrade row) once,
/// then sets the row's state from the boat level and the boat in use.
/// </summary>
public class jFishBoatItem : MonoBehaviour
{
	public enum ITEM_STATE
	{
		ITEM_STATE_DEFAULT = 0,			// locked: an earlier boat is not built yet
		ITEM_STATE_PURCHASEWATING,		// the next boat to build
		ITEM_STATE_PURCHASED,			// owned, not in use
		ITEM_STATE_USE,					// owned and in use
	}

	public UpgradeData			itemUpgradeData;
	public int					boatId;

	public UISprite				sprite_bg;
	public UISprite				sprite_Boat;
	public UILabel				label_Name;
	public UILabel				label_Desc;
	public UILabel				label_Speed;

	public GameObject			object_Blind;						// cover of a locked row
	public GameObject			object_Button;						// build or use button
	public UILabel				label_Button;

	public GameObject			object_Manufacture;					// build panel: gold and material, or jewels
	public UILabel				label_Gold;
	public UILabel				label_Jewel;
	public UISprite				sprite_Material;
	public UILabel				label_Material;

	/// <summary>
	/// Gold and material for the build after the ghost shop discounts, worked out by
	/// showManufacture so the build takes exactly what the panel shows.
	/// </summary>
	public long					requireGold;
	public int					requireMaterial;

	/// <summary>
	/// The button is named after the boat id as two digits, e.g. "Button_FishBoat03", which is how
	/// jFishBoatManager.clikcedButton_Manufacture knows the row.
	/// </summary>
	public void initItemData(int boatId)
	{
		this.boatId = boatId;
		object_Button.name = "Button_FishBoat" + boatId.ToString("00");

		if(boatId % 2 == 0)
			sprite_bg.spriteName = "bg_gray";
		else
			sprite_bg.spriteName = "box_inner_darkgray";

		sprite_Boat.spriteName = "fishboat" + boatId;
		label_Name.text = "Lv." + boatId + " " + itemUpgradeData.name;
		label_Desc.text = itemUpgradeData.desc;
		label_Speed.text = itemUpgradeData.boatSpeed.ToString("N0") + "km";
	}

	public void setItemState(ITEM_STATE state)
	{
		object_Manufacture.SetActive(false);
		object_Blind.SetActive(state == ITEM_STATE.ITEM_STATE_DEFAULT);
		object_Button.SetActive(state != ITEM_STATE.ITEM_STATE_DEFAULT);

		// The boat in use keeps its button, which does nothing when tapped.
		if(state == ITEM_STATE.ITEM_STATE_PURCHASEWATING)
			label_Button.text = "제작";
		else if(state == ITEM_STATE.ITEM_STATE_PURCHASED)
			label_Button.text = "사용";
		else if(state == ITEM_STATE.ITEM_STATE_USE)
			label_Button.text = "사용중";
		else
			label_Button.text = string.Empty;
	}

	/// <summary>
	/// Opens the build panel. Gold is cut by ghost shop item 10 and truncated, material by item 11
	/// and rounded, as on the other upgrade screens.
	/// </summary>
	public void showManufacture()
	{
		requireGold = (long)(itemUpgradeData.requireGold * (100 - MonoSingleton<jUserData>.inst.getGhostShopItemValue(10)) / 100f);
		requireMaterial = (int)Mathf.Round(itemUpgradeData.materialCount * (100 - MonoSingleton<jUserData>.inst.getGhostShopItemValue(11)) / 100f);
		int material = MonoSingleton<jUserData>.inst.getMaterialCount(itemUpgradeData.materialIndex);

		label_Gold.text = requireGold.ToString("N0");
		label_Jewel.text = itemUpgradeData.reuireJewel.ToString("N0");
		sprite_Material.spriteName = "material" + itemUpgradeData.materialIndex;
		// Owned count is capped at the requirement, so "n/n" means enough.
		label_Material.text = Mathf.Min(requireMaterial, material) + "/" + requireMaterial;

		object_Manufacture.SetActive(true);
	}
}
