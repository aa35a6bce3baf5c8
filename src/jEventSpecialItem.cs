/*
 * Item components that fill in their own index, price and labels from saved progress and data
 * tables each time they are enabled. The special fisherman item offers the first one not owned.
 * The master item caches one level table, shows the row for the current level, and on purchase
 * stores the next level and that row's digits before refreshing itself. The pet item shows the
 * next level's row with both a jewel and a black pearl price.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// The special fisherman on sale is the first one not yet owned, at its SpecialFisherManData
/// price, as in the lottery's purchase.
/// </summary>
public class jEventSpecialItem : jEventPremiumItem
{
	void OnEnable()
	{
		// Example: owned = {true, false, …} gives itemIndex 2 with the price from row 1. If every
		// fisherman is owned, the loop ends without changes and the previous index and price
		// remain.
		bool[] owned = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for( int i = 0; i < jUserData.SpecialFisherMan_Count; i++ )
		{
			if( owned[i] == false ){
				itemIndex = i + 1;
				itemPrice = XmlParser.Read<SpecialFisherManData>("SpecialFisherManData")[i].price;
				return;
			}
		}
	}
}

public class jEventMasterItem : jEventPremiumItem
{
	/// <summary>
	/// Loaded on first enable and kept afterwards. itemIndex 3 to 5 selects MastersItemData1 to 3
	/// and 6 selects GhostShopItemData13; any other index leaves it null.
	/// </summary>
	private List<GhostShopItemData> Data_Master;
	
	public UILabel label_Name;
	public UILabel label_Desc;
	public UILabel label_Price;
	public UISprite sprite_Item;
	
	
	/// <summary>
	/// Reads the current level, keeps only the digits of that row's effect text (e.g. "+15%"
	/// becomes "15", stored as 15), saves level+1 with that value, then re-runs OnEnable. The
	/// effect text must contain a digit, because int.Parse of an empty string throws.
	/// </summary>
	public void purchaseCurrentLevel()
	{
		int level = 0;
		string value = "0";
		
		switch( itemIndex )
		{
			case 3:
				// itemIndex-2 maps items 3, 4 and 5 onto masters slots 1, 2 and 3.
				level = MonoSingleton<jUserData>.inst.getMastersItemLevel(itemIndex - 2);

				value = Regex.Replace(Data_Master[level].effect, @"\D", string.Empty);
				
				MonoSingleton<jUserData>.inst.setMastersItemLevel(level+1, itemIndex - 2);
				MonoSingleton<jUserData>.inst.setMastersItemValue(int.Parse(value), itemIndex - 2);
				break;
				
			case 4:
				level = MonoSingleton<jUserData>.inst.getMastersItemLevel(itemIndex - 2);
				
				value = Regex.Replace(Data_Master[level].effect, @"\D", string.Empty);
				
				MonoSingleton<jUserData>.inst.setMastersItemLevel(level+1, itemIndex - 2);
				MonoSingleton<jUserData>.inst.setMastersItemValue(int.Parse(value), itemIndex - 2);
				break;
				
			case 5:
				level = MonoSingleton<jUserData>.inst.getMastersItemLevel(itemIndex - 2);
				
				value = Regex.Replace(Data_Master[level].effect, @"\D", string.Empty);
				
				MonoSingleton<jUserData>.inst.setMastersItemLevel(level+1, itemIndex - 2);
				MonoSingleton<jUserData>.inst.setMastersItemValue(int.Parse(value), itemIndex - 2);
				break;
				
			case 6:
				// Item 6 stores its progress in ghost shop slot 13 instead of a masters slot.
				level = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(13);

				value = Regex.Replace(Data_Master[level].effect, @"\D", string.Empty);
				
				MonoSingleton<jUserData>.inst.setGhostShopItemLevel(level+1, 13);
				MonoSingleton<jUserData>.inst.setGhostShopItemValue(int.Parse(value), 13);
				break;
		}
		
		OnEnable();
	}
	
	
	void OnEnable()
	{
		if( Data_Master == null )
		{
			switch( itemIndex )
			{
				case 3:
					Data_Master = XmlParser.Read<GhostShopItemData>("MastersItemData" + (itemIndex - 2).ToString(), false, false);
					break;
					
				case 4:
					Data_Master = XmlParser.Read<GhostShopItemData>("MastersItemData" + (itemIndex - 2).ToString(), false, false);
					break;
					
				case 5:
					Data_Master = XmlParser.Read<GhostShopItemData>("MastersItemData" + (itemIndex - 2).ToString(), false, false);
					break;
					
				case 6:
					Data_Master = XmlParser.Read<GhostShopItemData>("GhostShopItemData/GhostShopItemData13", false, false);
					break;
			}
		}		
		
		int level = 0;
		
		switch( itemIndex )
		{
			case 3:	
				level = MonoSingleton<jUserData>.inst.getMastersItemLevel(itemIndex - 2);
				break;
				
			case 4:
				level = MonoSingleton<jUserData>.inst.getMastersItemLevel(itemIndex - 2);
				break;
				
			case 5:
				level = MonoSingleton<jUserData>.inst.getMastersItemLevel(itemIndex - 2);
				break;
				
			case 6:
				level = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(13);
				break;
		}
		
		// Once the level has used up every row, the item asks an open jEventManager to hide it. If
		// no manager is found, the item just stops with its labels unchanged.
		if( level >= Data_Master.Count ){
			jEventManager manager = FindObjectOfType(typeof(jEventManager)) as jEventManager;
			if( manager != null ){
				manager.removeMastersItem();
			}
			return;
		}
		
		GhostShopItemData data = Data_Master[level];
		
		if( itemIndex == 4 ){
			// Only item 4 changes its sprite per level: level 0 shows "p21_master_2_lv1".
			sprite_Item.spriteName = "p21_master_2_lv" + (level+1);
		}
		
		label_Name.text = data.level + " " + data.name;
		
		switch( itemIndex )
		{
			case 3:
				label_Desc.text = Data_Master[level].desc;
				break;
				
			case 4:
				label_Desc.text = Data_Master[level].desc;
				break;
				
			case 5:
				label_Desc.text = Data_Master[level].desc;
				break;
				
			case 6:
				// Item 6 builds its description from the effect text instead of the row's desc.
				label_Desc.text = "어선 판매 시\n흑진주 획득량 " + Data_Master[level].effect + " 증가";
				break;
		}
		
        label_Price.text = data.money.ToString();
		// The price is refreshed here, so jEventManager's balance check uses the price of the
		// level now on display.
		itemPrice = data.money;
        
        Debug.Log("on enable : BlackPearl ITem");
	}
}

public class jEventPetItem : jEventPremiumItem
{
	private List<PetData> Data_Pet;
	
	public UILabel label_PetName;
	public string petName;
	
	public UISprite sprite_PetImage;
	
	public UILabel label_PetDesc;
	
	public UILabel label_PetPrice1;
	public UILabel label_PetPrice2;
	public int itemPrice2;
	
	void OnEnable()
	{
		// At max level the method returns before touching labels or prices;
		// jEventManager.refreshPet hides such items.
		int level = jPetManager.getPetLevel((jPetManager.PetType)(itemIndex));
		if( level >= jPetManager.PetData_MaxLevel ){
			return;
		}
		
		if( Data_Pet == null ){
			// The table name is "PetData" followed by itemIndex, e.g. PetData2, loaded once per
			// component.
			Data_Pet = XmlParser.Read<PetData>("PetData" + itemIndex, false, false);
		}
		
		// The row index is the current level, and the label shows level+1: level 0 shows row 0 as
		// "Lv.1".
		PetData data = Data_Pet[level];
		
		label_PetName.text = "Lv." + (level+1) + " " + petName;
		
		label_PetDesc.text = data.desc;
			
		itemPrice = data.requestJewel;
		label_PetPrice1.text = itemPrice.ToString("N0");
		
		// Kept separately from itemPrice so the jewel and black pearl buttons can each check their
		// own currency.
		itemPrice2 = data.requestBlackPearl;
		label_PetPrice2.text = itemPrice2.ToString("N0");
		
		Debug.Log("on enable : Pet ITem");
	}
}
