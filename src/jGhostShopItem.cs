/*
 * Shows one ghost shop item. Start writes its name once, and refreshItemData redraws its level
 * label and sprite from the player's data for the 1-based index.
 */
using UnityEngine;

public class jGhostShopItem : MonoBehaviour
{
	public int index;

	public UILabel label_Name;

	public UILabel label_Level;

	public UISprite sprite_Item;

	public GameObject object_Blind;

	public UILabel label_Blind_Level;

	/// <summary>
	/// Only hides the overlay; nothing here shows it again.
	/// </summary>
	public void hideBlind()
	{
		this.object_Blind.SetActive(false);
	}

	public void refreshItemData()
	{
		int ghostShopItemLevel = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(this.index);
		if (ghostShopItemLevel > 0)
		{
			this.label_Level.gameObject.SetActive(true);
			// The max-level table is 0-based, so item 3 checks entry 2; reaching or passing that
			// level adds MAX.
			if (ghostShopItemLevel >= jUserData.GhostShopItem_Level_Max[this.index - 1])
			{
				this.label_Level.text = "Lv." + ghostShopItemLevel + " MAX";
			}
			else
			{
				this.label_Level.text = "Lv." + ghostShopItemLevel;
			}
		}
		else
		{
			this.label_Level.gameObject.SetActive(false);
		}
		this.sprite_Item.spriteName = "p10_item" + this.index + "_0";
		this.sprite_Item.MakePixelPerfect();
	}

	private void Start()
	{
		this.label_Name.text = MonoSingleton<jUserData>.inst.getGhostShopItemName(this.index);
		this.refreshItemData();
	}
}
