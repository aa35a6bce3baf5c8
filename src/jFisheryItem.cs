/*
 * Shows one row of the fishery sale list: a fish, material or special fish with its count and
 * total price. A set method fixes the row's type (1 fish, 2 material, 3 special fish), its
 * background and its sprite. The refresh methods then write count and total, and setMarketPrice
 * applies the market ratio. clickedButton_Sale pays out the shown total and sets the stored count
 * to zero.
 */
using UnityEngine;

public class jFisheryItem : MonoBehaviour 
{
	public int 	fisheryItemType;
	public int 	fisheryItemIndex;
	public int 	fisheryItemCount;
	
	private FisheryItemData	fisheryData;
	
	public UISprite	sprite_bg;
	public UISprite	sprite_item;
	
	public UILabel	label_name;
	public UISprite sprite_price;
	public UILabel	label_price;
	public UILabel	label_unitPrice;
	public UISprite	sprite_upDown;
	public UILabel	label_upDown;

	public GameObject	object_QuestMark;

	/// <summary>
	/// Scales prices of types 1 and 2; it stays 1 until setMarketPrice runs.
	/// </summary>
	private float	marketPriceRatio = 1;
	
	public void setItemData_Fish(FisheryItemData data)
	{
		fisheryData		= data;
		fisheryItemType	= 1;
		fisheryItemIndex	= data.level;
		
		// Indexes above Fish_Index_Max - SpecialFish_Count become type 3: a fixed price, paid in
		// jewels, with no market labels.
		if(fisheryItemIndex > jUserData.Fish_Index_Max - jUserData.SpecialFish_Count)
		{
			fisheryItemType	= 3;
			label_unitPrice.gameObject.SetActive(false);
			sprite_upDown.gameObject.SetActive(false);
			label_upDown.gameObject.SetActive(false);
		}

		// The fish exactly at that limit also hides the market labels but stays type 1, so its
		// total still follows the market ratio.
		if(fisheryItemIndex == jUserData.Fish_Index_Max - jUserData.SpecialFish_Count)
		{
			label_unitPrice.gameObject.SetActive(false);
			sprite_upDown.gameObject.SetActive(false);
			label_upDown.gameObject.SetActive(false);
		}

		setBoxBg();
		
		sprite_item.spriteName	= "fish" + fisheryItemIndex;
	}
	
	public void setItemData_Material(FisheryItemData data)
	{
		fisheryData			= data;
		fisheryItemType		= 2;
		fisheryItemIndex	= data.level;
		
		setBoxBg();
		
		sprite_item.spriteName	= "material" + fisheryItemIndex;
	}

	public void refreshItemData_Fish(int count)
	{
		fisheryItemCount = count;
		
		label_name.text			= "[45360b]" + fisheryData.name + " [ff0000]" + fisheryItemCount.ToString("N0") + "[-]마리[-]";
		long	temp_price;

		// The unit price is cut to a whole number before the count multiplies it: price 15, ratio
		// 1.1 and multiplier 1 give 16.5, which becomes 16, and a count of 3 gives 48.
		if(fisheryItemType == 3)
			temp_price = fisheryItemCount * (long)fisheryData.price;
		else
			temp_price = fisheryItemCount * (long)(fisheryData.price * marketPriceRatio * jUserDefine.ghostShopItemValue_Fishery);

		label_price.text = temp_price.ToString("N0");
	}
	
	public void refreshItemData_Material(int count)
	{
		fisheryItemCount = count;
		
		label_name.text			= "[45360b]" + fisheryData.name + " [ff0000]" + fisheryItemCount.ToString("N0") + "[-]개[-]";
		
		long		temp_price		= fisheryItemCount * (long)(fisheryData.price * marketPriceRatio * jUserDefine.ghostShopItemValue_Fishery);
		label_price.text		= temp_price.ToString("N0");
	}
	
	public void setMarketPrice(float newRatio)
	{
		// newRatio is an offset from the base price: -0.2 gives a ratio of 0.8.
		marketPriceRatio = 1.0f + newRatio;
		
		long	totalPrice;
		int		unitPrice;
		int		updownPrice;

		if(fisheryItemType == 3)
		{
			totalPrice	= fisheryItemCount * (long)fisheryData.price;
			unitPrice	= fisheryData.price;
			updownPrice	= (int)(fisheryData.price * jUserDefine.ghostShopItemValue_Fishery);
		}
		else
		{
			totalPrice	= fisheryItemCount * (long)(fisheryData.price * marketPriceRatio * jUserDefine.ghostShopItemValue_Fishery);
			unitPrice	= (int)(fisheryData.price * marketPriceRatio * jUserDefine.ghostShopItemValue_Fishery);
			// label_upDown gets the price times the shop multiplier, without the market ratio; the
			// sign of newRatio picks the red up or blue down look.
			updownPrice	= (int)(fisheryData.price * jUserDefine.ghostShopItemValue_Fishery);
		}

		if(newRatio >= 0)
		{
			label_unitPrice.text		= "[ff0000]" + unitPrice.ToString("N0") + "[-]";
			label_upDown.text			= updownPrice.ToString("N0");
			sprite_upDown.spriteName	= "p6_price_up";
		}
		else
		{
			label_unitPrice.text		= "[007fff]" + unitPrice.ToString("N0") + "[-]";
			label_upDown.text			= updownPrice.ToString("N0");
			sprite_upDown.spriteName	= "p6_price_down";
		}

		label_price.text 			= totalPrice.ToString("N0");
	}
	
	public void clickedButton_Sale()
	{
		if(MonoSingleton<jTutorialManager>.inst.isTutorial)
			return;

		if(fisheryItemType == 3)
		{
			// The payout is parsed back from label_price, so it is whatever total was last shown;
			// the N0 format and the AllowThousands parse must agree.
			int	totalJewel = int.Parse(label_price.text, System.Globalization.NumberStyles.AllowThousands);
			MonoSingleton<jUserData>.inst.addJewel(totalJewel);
		}
		else
		{
			long	totalGold = long.Parse(label_price.text, System.Globalization.NumberStyles.AllowThousands);
			MonoSingleton<jUserData>.inst.addGold(totalGold);
		}
		
		// Fish and special fish store their count through setFishCount, materials through
		// setMaterialCount, both set to 0.
		if(fisheryItemType == 1 || fisheryItemType == 3)
		{
			label_name.text = "[45360b]" + fisheryData.name + " [ff0000] 0[-]마리[-]";
			MonoSingleton<jUserData>.inst.setFishCount(0, fisheryItemIndex);
		}
		else
		{
			label_name.text = "[45360b]" + fisheryData.name + " [ff0000] 0[-]개[-]";
			MonoSingleton<jUserData>.inst.setMaterialCount(0, fisheryItemIndex);
		}

		label_price.text = "0";

		fisheryItemCount = 0;
	}
	
	public void clickedButton_SaleTenPercent()
	{

	}

	public void setBoxBg()
	{
		// Special fish get their own box; other rows alternate by index parity.
		if(fisheryItemType == 3)
			sprite_bg.spriteName = "p6_list_box4";
		else if(fisheryItemIndex % 2 == 0)
			sprite_bg.spriteName = "p6_list_box2";
		else
			sprite_bg.spriteName = "p6_list_box1";
	}

	public void setSaleMark(int type = 0) // default gold
	{
		if(type == 0)
			sprite_price.spriteName = "image_gold";
		else
			sprite_price.spriteName = "image_jewel";
	}
	
	public void setQuestMark(bool isActive)
	{
		object_QuestMark.SetActive(isActive);
	}

	public bool isQuestItem()
	{
		// No separate flag is kept; quest state is the active state of the mark.
		return object_QuestMark.activeSelf;
	}
}
