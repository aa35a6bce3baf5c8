/*
 * Runs one covered cell of the lottery grid. Clicking it reports a hit or miss to the lottery
 * manager and turns the cover into a hit or last-miss marker. setItem refills it for a new round,
 * and setNoLast demotes the latest miss to a plain miss marker.
 */
using UnityEngine;

public class jLotteryItem : MonoBehaviour {

	/// <summary>
	/// Whether the cell hides the target fish; isLast marks the most recently opened cell until
	/// setNoLast.
	/// </summary>
	public bool 		isItem		= false;
	public bool			isLast		= false;
	public bool			isOpened	= false;

	public UISprite		sprite_Item;

	public int			itemIndex	= 1;
	public Vector2		itemCoordi	= Vector2.zero;

	public int			examIndex   = 1;

	public GameObject	object_ItemCover;

	// Use this for initialization
	void Start () {
		name = "Item_Lottery"+itemIndex.ToString("00");
		// 1-based grid position where x steps up every five cells and y cycles 1 to 5: itemIndex 1
		// gives (1,1), 7 gives (2,2), 25 gives (5,5).
		itemCoordi = new Vector2((itemIndex-1)/5+1, (itemIndex-1)%5+1);
	}

	public void clickedButton_Open() {
		isLast		= true;
		isOpened	= true;

		// Clicks are disabled first, so the same cell cannot be reported twice.
		setClickEnable(false);
		if (isItem) {
			MonoSingleton<jAudioManager>.inst.playSfx("correct");
			// examIndex tells the manager which target fish was found.
			MonoSingleton<jMainManager>.inst.lotteryManager.clickedItem_Success(examIndex);

			sprite_Item.gameObject.SetActive(true);

			object_ItemCover.GetComponent<UISprite>().spriteName = "btn_game_o";
			object_ItemCover.GetComponent<UIButton>().normalSprite = "btn_game_o";
		} else {
			MonoSingleton<jAudioManager>.inst.playSfx("incorrect");
			MonoSingleton<jMainManager>.inst.lotteryManager.clickedItem_Fail();
			
			object_ItemCover.GetComponent<UISprite>().spriteName = "btn_game_last_x";
			object_ItemCover.GetComponent<UIButton>().normalSprite = "btn_game_last_x";
		}
	}

	public void setItem(int index = 0, int exam = 0, bool item = false)
	{
		isItem		= item;
		examIndex	= exam;

		isLast		= false;
		isOpened	= false;

		// An index of 0 keeps the fish sprite from the previous round.
		if (index != 0) {
			sprite_Item.spriteName = "fish"+index;
		}
		sprite_Item.gameObject.SetActive(false);

		setClickEnable(true);

		object_ItemCover.GetComponent<UISprite>().spriteName = "btn_game";
		object_ItemCover.GetComponent<UIButton>().normalSprite = "btn_game";
		object_ItemCover.GetComponent<UISprite>().color = Color.white;
	}


	public void setNoLast() {
		isLast		= false;

		object_ItemCover.GetComponent<UISprite>().color = Color.white;

		// Only opened misses get the plain x; hits keep their o marker and unopened cells keep
		// their cover.
		if (!isItem && isOpened) {
			object_ItemCover.GetComponent<UISprite>().spriteName = "btn_game_x";
			object_ItemCover.GetComponent<UIButton>().normalSprite = "btn_game_x";
		}
	}
	
	public void setClickEnable(bool isEnable) {
		object_ItemCover.GetComponent<BoxCollider2D>().enabled = isEnable;
	}

}
