using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the boat list. Slot i stands for boat id i+1, and boat level counts how many boats are
/// owned.
/// </summary>
public class jFishBoatManager : MonoBehaviour 
{
	public jFishBoatItem[]		boatItems;

	private List<UpgradeData>	upgradeData_FishBoat;
	private UpgradeData			currentData;

	public void showFishBoat()
	{
		if(upgradeData_FishBoat == null)
			upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();

		for(int i=0; i<boatItems.Length; i++)
		{
			// Data is bound only once per slot, so calling this again only refreshes states. Needs
			// at least as many upgrade rows as slots.
			if(boatItems[i].itemUpgradeData == null)
			{
				boatItems[i].itemUpgradeData = upgradeData_FishBoat[i];
				boatItems[i].initItemData(i+1);
			}
		}

		refreshFishBoatData();
	}

	public void refreshFishBoatData()
	{
		int	useId	= MonoSingleton<jUserData>.inst.getUsedFishBoat();
		int	level	= MonoSingleton<jUserData>.inst.getFishBoatLevel();

		for(int i=0; i<boatItems.Length; i++)
		{
			// Slots below level are owned; the slot at level is the next one to buy; later slots
			// stay locked.
			if(i < level)
			{
				if(useId == (i+1))
					boatItems[i].setItemState(jFishBoatItem.ITEM_STATE.ITEM_STATE_USE);
				else
					boatItems[i].setItemState(jFishBoatItem.ITEM_STATE.ITEM_STATE_PURCHASED);
			}
			else if(i == level)
				boatItems[i].setItemState(jFishBoatItem.ITEM_STATE.ITEM_STATE_PURCHASEWATING);
			else
				boatItems[i].setItemState(jFishBoatItem.ITEM_STATE.ITEM_STATE_DEFAULT);
		}
	}

	/// <summary>
	/// The row's button, named by jFishBoatItem.initItemData with the boat id as its last two
	/// digits. An owned boat is put to use; the next boat opens its build panel.
	/// </summary>
	public void clikcedButton_Manufacture(GameObject button)
	{
		int	boatId	= int.Parse(button.name.Substring(button.name.Length - 2, 2));
		int	level	= MonoSingleton<jUserData>.inst.getFishBoatLevel();

		if(boatId <= level)
		{
			if(boatId == MonoSingleton<jUserData>.inst.getUsedFishBoat())
				return;

			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			MonoSingleton<jUserData>.inst.setUsedFishBoat(boatId);
			refreshFishBoat();
		}
		else if(boatId == level + 1)
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			currentData = boatItems[level].itemUpgradeData;
			boatItems[level].showManufacture();
		}
	}

	public void clikcedButton_ManufactureCancel(GameObject button)
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		// setItemState closes the build panel of every row.
		refreshFishBoatData();
	}

	/// <summary>
	/// Builds with jewels. Only the balance is checked here; the jewels are taken in
	/// purchaseFishBoat once the player confirms the popup.
	/// </summary>
	public void clikcedButton_ManufactureOk()
	{
		if(currentData.reuireJewel > MonoSingleton<jUserData>.inst.getJewel())
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}

		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		MonoSingleton<jCommonManager>.inst.showSimplePopup(currentData.name + "을(를) 제작하시겠습니까?", 2f, jSimplePopupManager.PopupType.PopupType_Select, purchaseFishBoat, string.Empty);
	}

	private void purchaseFishBoat(string param)
	{
		MonoSingleton<jUserData>.inst.addJewel(-1 * currentData.reuireJewel, true);
		manufactureFishBoat();
	}

	/// <summary>
	/// Builds with gold and material, checked in that order against what the build panel shows.
	/// </summary>
	public void clikcedButton_ManufactureWithMaterial()
	{
		jFishBoatItem	item	= boatItems[MonoSingleton<jUserData>.inst.getFishBoatLevel()];

		if(item.requireGold > MonoSingleton<jUserData>.inst.getGold()
			|| item.requireMaterial > MonoSingleton<jUserData>.inst.getMaterialCount(currentData.materialIndex))
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}

		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		MonoSingleton<jUserData>.inst.addGold(-1 * item.requireGold, true);
		MonoSingleton<jUserData>.inst.addMaterialCount(currentData.materialIndex, -1 * item.requireMaterial, false);
		MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
		manufactureFishBoat();
	}

	/// <summary>
	/// The new boat is put to use at once, so the boat's look and speed follow the new level.
	/// </summary>
	private void manufactureFishBoat()
	{
		MonoSingleton<jUserData>.inst.addFishBoatLevel();
		MonoSingleton<jUserData>.inst.setUsedFishBoat(MonoSingleton<jUserData>.inst.getFishBoatLevel());
		refreshFishBoat();

		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어선을 제작 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();
	}

	/// <summary>
	/// jMainManager.refreshFishBoat swaps the boat's look and sets the speed before
	/// refreshManagementData shows level and speed; the popup menu then redraws the boat list.
	/// </summary>
	private void refreshFishBoat()
	{
		MonoSingleton<jMainManager>.inst.refreshFishBoat();
		MonoSingleton<jMainManager>.inst.refreshManagementData();
		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFishBoat();
	}
}
