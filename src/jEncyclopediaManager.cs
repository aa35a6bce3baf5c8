/*
 * Builds and drives an encyclopedia list. initEncyclopedia reads the entries from XML and creates
 * one button per entry, named with a two-digit 1-based index. It wires each button's click back to
 * clickedButton_Item. showItemDetail highlights the chosen row, swaps the picture, shows the
 * description and records currentIndex. The Up and Down buttons step currentIndex by one, find the
 * neighbour by its name and scroll the list so the row stays in view. Closing destroys the whole
 * object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EncyclopediaData
{
	public int index;
	public string title = string.Empty;
	public string desc = string.Empty;
}

public class jEncyclopediaManager : MonoBehaviour 
{
	private List<EncyclopediaData> epData;
	
	public UISprite sprite_ItemImage;
	public UILabel label_Desc;
	public UIPanel panel_ScrollView;
	public UIScrollView scrollview_Items;
	public UIGrid grid_Items;
	
	/// <summary>
	/// This holds the 1-based index of the selected row, kept in step with the item names.
	/// </summary>
	private int currentIndex;
	
	private List<EncyclopediaData> getEncyclopediaData() {
		List<EncyclopediaData> values = XmlParser.Read<EncyclopediaData>( "EncyclopediaData", false, false );
		return values;
	}
	
	private void showItemDetail( int index, string desc )
	{
		currentIndex = index;
		
		for( int i = 0; i < grid_Items.transform.childCount; i++ )
		{
			// Rows are compared by child order, so the index 1 row is the first grid child. Only
			// the selected row also gets its current spriteName set. Other rows only get their
			// normal sprite changed back to the off state.
			if( i + 1 == index )
			{
				grid_Items.transform.GetChild(i).GetComponent<UIButton>().normalSprite = "btn_p20_list_sel";
				grid_Items.transform.GetChild(i).GetComponent<UISprite>().spriteName = "btn_p20_list_sel";
			}
			else
			{
				grid_Items.transform.GetChild(i).GetComponent<UIButton>().normalSprite = "btn_p20_list_off";
			}
		}
		
		// The picture sprite name is "dictionary" followed by the unpadded index, for example
		// dictionary7.
		sprite_ItemImage.spriteName = "dictionary" + index;
		sprite_ItemImage.MakePixelPerfect();
		
		label_Desc.text = desc;
	}
	
	public void clickedButton_Item( jEncyclopediaItem button )
	{
		// The last two characters of the name are the "00"-formatted index given in
		// initEncyclopedia. For example, "item_Encyclopedia_07" gives 7.
		int index = int.Parse ( button.name.Substring ( button.name.Length - 2, 2 ) );
		
		showItemDetail( index, button.desc );
	}
	
	public void clickedButton_Up()
	{
		if( currentIndex > 1 )
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			
			jEncyclopediaItem itemData = grid_Items.transform.Find( "item_Encyclopedia_" + (currentIndex-1).ToString("00") ).GetComponent<jEncyclopediaItem>();
			showItemDetail( (currentIndex-1), itemData.desc );
			
			//Scroll맞추기
			if( currentIndex < 14 )
			{
				float offset = 462 - 38 * (13-currentIndex);

				if( offset < panel_ScrollView.transform.localPosition.y )
				{
					scrollview_Items.MoveRelative( new Vector3( 0, offset - panel_ScrollView.transform.localPosition.y, 0 ) );
				}
			}
		}
	}
	public void clickedButton_Down()
	{
		if( currentIndex < grid_Items.transform.childCount )
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			
			jEncyclopediaItem itemData = grid_Items.transform.Find( "item_Encyclopedia_" + (currentIndex+1).ToString("00") ).GetComponent<jEncyclopediaItem>();
			showItemDetail( (currentIndex+1), itemData.desc );
		
			if( currentIndex > 7 )
			{
				// currentIndex is already the new, higher index. For 9, offset is 38 * 1 + 32 =
				// 70, and the list moves up only when the panel y is below 70.
				float offset = 38*(currentIndex-8) + 32;
				
				Vector3 panelPosition = panel_ScrollView.transform.localPosition;
				
				if( panelPosition.y < offset )
				{
					scrollview_Items.MoveRelative( new Vector3( 0, offset - panel_ScrollView.transform.localPosition.y, 0 ) );
				}
			}
		}
	}
	
	public void initEncyclopedia()
	{
		// At least one entry is expected, because epData[0] is read unconditionally at the end.
		epData = getEncyclopediaData();
		
		UnityEngine.Object obj = Resources.Load( "CommonScene/Item_Encyclopedia", typeof(GameObject) );

		for( int i = 0; i < epData.Count; i++ )
		{
			GameObject item_Instance = Instantiate( obj ) as GameObject;
			item_Instance.transform.parent = grid_Items.transform;
			item_Instance.transform.localScale = Vector3.one;
			// The two-digit name is what clickedButton_Item parses and what the Up and Down
			// buttons look up with Find.
			item_Instance.name = "item_Encyclopedia_" + (i+1).ToString("00");
			
			item_Instance.GetComponent<jEncyclopediaItem>().setTitle( epData[i].title );
			
			item_Instance.GetComponent<jEncyclopediaItem>().desc = epData[i].desc;
			
			EventDelegate.Parameter parameter = new EventDelegate.Parameter ();
			parameter.obj = item_Instance.GetComponent<jEncyclopediaItem>();

			// Parameter 0 of the click handler is bound to this item's jEncyclopediaItem, so
			// clickedButton_Item receives the button that was clicked.
			EventDelegate eventDelegate = new EventDelegate ( base.gameObject.GetComponent<jEncyclopediaManager>(), "clickedButton_Item" );
			eventDelegate.parameters [0] = parameter;
			
			EventDelegate.Add ( item_Instance.GetComponent<UIButton>().onClick, eventDelegate );
		}
	
		// Asks the grid to lay out the new children on its next update.
		grid_Items.repositionNow = true;
		
		showItemDetail( 1, epData[0].desc );
	}
		
	public void showEncyclopedia () {
		initEncyclopedia();
	}
	
	public void hideEncyclopedia () {
		Destroy( this.gameObject );
	}
	
	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		hideEncyclopedia();
	}
}
