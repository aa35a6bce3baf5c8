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

	public void clikcedButton_Manufacture(GameObject button)
	{
	}

	public void clikcedButton_ManufactureCancel(GameObject button)
	{
	}

	public void clikcedButton_ManufactureOk()
	{
	}

	public void clikcedButton_ManufactureWithMaterial()
	{
	}
}
