/*
 * Runs one shared dialogue panel. The panel holds a speaker name, a line of text, up to three
 * choice buttons, Next, Skip and GhostShop buttons, a main character slot, a side character, a
 * berry input field and win/lose berry panels. The main character slot shows either a prefab
 * loaded from Resources or a monster sprite. Callers call showDialogue first, because it hides
 * every button, and then show the buttons they want. Each show call stores a CALLBACK, which the
 * matching clickedButton_ method runs after a click sound. Spawned prefabs are children of
 * transform_MainCharacter_NPC, and the first child's name decides whether to reuse it or replace
 * it.
 */
using UnityEngine;

public class jDialogueManager : MonoSingleton<jDialogueManager>
{
	//-----------------------------------------------------//
	// Public Variables
	//-----------------------------------------------------//
	public GameObject object_Dialogue;
	public UILabel label_Name, label_Ment;
	public jDialogueButton object_Button1, object_Button2, object_Button3;
	public GameObject object_Button_Next, object_Button_Skip;
	public GameObject object_NameBox;
	public GameObject object_Button_GhostShop, object_GhostShopTable;
	
	public UIInput object_InputBerry;
	
	public GameObject object_WinBerry, object_LoseBerry;
	public UILabel label_WinBerry, label_LoseBerry;
	
	public GameObject object_MainCharacter;
	public Transform transform_MainCharacter_NPC;
	public UISprite sprite_MainCharacter_Monster;
	public GameObject object_SideCharacter;

	//-----------------------------------------------------//
	// Private Variables
	//-----------------------------------------------------//
	private CALLBACK buttonCallBack_1, buttonCallBack_2, buttonCallBack_3, buttonCallBack_Next, buttonCallBack_Skip;
	/// <summary>
	/// These stored callbacks stay set until the matching show method replaces them. Hiding a
	/// button does not clear its callback.
	/// </summary>
	private CALLBACK buttonCallBack_GhostShop;

	//-----------------------------------------------------//
	// Public Functions
	//-----------------------------------------------------//
	public bool isActive
	{
		// This reports only the panel root's own active flag, not whether the panel is visible in
		// the hierarchy.
		get { return object_Dialogue.activeSelf; }
	}
	
	public void showNameBox () {
		object_NameBox.SetActive( true );
	}
	public void hideNameBox () {
		object_NameBox.SetActive( false );
	}
	
	public void showMainCharacter_Fisherman( int index, float offset_x = 0.0f, float offset_y = 0.0f )
	{
		object_MainCharacter.SetActive( true );
		// The character root sits 32 units above its origin plus the given offset. Each
		// showMainCharacter_ variant uses this same base.
		object_MainCharacter.transform.localPosition = new Vector3( offset_x, 32.0f + offset_y, 0 );
		
		bool isSameCharacter = false;
		if( transform_MainCharacter_NPC.childCount > 0 )
		{
			// The clone is renamed to this same string below, so a repeated call with the same
			// index finds it and skips the reload.
			if( transform_MainCharacter_NPC.GetChild(0).name.Equals( "Character_Special_" + index ) )
			{
				isSameCharacter = true;
			}
			else
			{
				foreach( Transform child in transform_MainCharacter_NPC )
				{
					Destroy( child.gameObject );
				}
				// Destroy is deferred to end of frame, so the old children are detached at once,
				// or the next check in this frame would still match them.
				transform_MainCharacter_NPC.DetachChildren();
			}
		}
		
		if( !isSameCharacter )
		{
			GameObject obj_clone = Instantiate( Resources.Load( "DialogueCharacter/Character_Special_" + index, typeof(GameObject) ) ) as GameObject;
			obj_clone.transform.parent = transform_MainCharacter_NPC;
			
			// The two-argument Vector3 sets z to 0, so the z scale is 0 here.
			obj_clone.transform.localScale = new Vector3( 1.5f, 1.5f );
			// Index 5 is placed at y 10 and every other index at y 80, inside the NPC holder.
			if( index == 5 )
			{
				obj_clone.transform.localPosition = new Vector3( 0, 10.0f );
			}
			else
			{
				obj_clone.transform.localPosition = new Vector3( 0, 80.0f );
			}
			// Renaming the clone drops Unity's "(Clone)" suffix, so the name check above matches
			// on the next call.
			obj_clone.name = "Character_Special_" + index;
		}
		
		sprite_MainCharacter_Monster.gameObject.SetActive( false );
	}
	
	public void showMainCharacter_Supporter( string characterName, float offset_x = 0.0f, float offset_y = 0.0f, string animationName = "" )
	{
		object_MainCharacter.SetActive( true );
		object_MainCharacter.transform.localPosition = new Vector3( offset_x, 32.0f + offset_y, 0 );
		
		bool isSameCharacter = false;
		if( transform_MainCharacter_NPC.childCount > 0 )
		{
			if( transform_MainCharacter_NPC.GetChild(0).name.Equals( characterName ) )
			{
				isSameCharacter = true;
			}
			else
			{
				foreach( Transform child in transform_MainCharacter_NPC )
				{
					Destroy( child.gameObject );
				}
				transform_MainCharacter_NPC.DetachChildren();
			}
		}
		
		if( !isSameCharacter )
		{
			GameObject obj_clone = Instantiate( Resources.Load( "DialogueCharacter/" + characterName, typeof(GameObject) ) ) as GameObject;
			obj_clone.transform.parent = transform_MainCharacter_NPC;
			obj_clone.transform.localPosition = Vector3.zero;
			// The new scale comes from the clone's own x scale, read after parenting, divided by
			// 300. For example, 150 gives 0.5 on x and y, and z becomes 0.
			float scaleRate = obj_clone.transform.localScale.x / 300.0f;
			obj_clone.transform.localScale = new Vector3( scaleRate, scaleRate );
			obj_clone.name = characterName;
		}
		
		if( animationName.Length > 0 )
		{
			// The clone was renamed to characterName, so Find locates it whether it was just
			// created or reused. The named clip is then played on its Animation.
			transform_MainCharacter_NPC.Find( characterName ).GetComponent<Animation>().Play( animationName );
		}
		
		sprite_MainCharacter_Monster.gameObject.SetActive( false );
	}
	
	public void showMainCharacter_Monster( string name = "", float offset_x = 0.0f, float offset_y = 0.0f )
	{
		// A monster always replaces any spawned prefab; there is no reuse check here.
		if( transform_MainCharacter_NPC.childCount > 0 )
		{
			foreach( Transform child in transform_MainCharacter_NPC )
			{
				Destroy( child.gameObject );
			}
			transform_MainCharacter_NPC.DetachChildren();
		}
		
		sprite_MainCharacter_Monster.gameObject.SetActive( true );
		sprite_MainCharacter_Monster.spriteName = name;
		// This resizes the sprite to the native size of the newly named sprite.
		sprite_MainCharacter_Monster.MakePixelPerfect();
		
		object_MainCharacter.SetActive( true );
		object_MainCharacter.transform.localPosition = new Vector3( offset_x, 32.0f + offset_y, 0 );
	}
	
	public void showMainCharacter()
	{
		// This resets the text block to its unshifted position. showSideCharacter moves it right.
		label_Ment.transform.parent.localPosition = Vector3.zero;
		object_MainCharacter.SetActive( true );
	}
	public void hideMainCharacter()
	{
		object_MainCharacter.SetActive( false );
	}
	
	public void showSideCharacter()
	{
		// The text block is shifted 132 units right while the side character is shown.
		// hideSideCharacter moves it back to zero.
		label_Ment.transform.parent.localPosition = new Vector3( 132.0f, 0.0f );
		object_SideCharacter.SetActive( true );
	}
	public void hideSideCharacter()
	{
		label_Ment.transform.parent.localPosition = Vector3.zero;
		object_SideCharacter.SetActive( false );
	}
	
	public void showButton1( string buttonTitle, Color buttonColor, CALLBACK buttonCallBack = null, int buttonType = 1, int buttonJewel = 0 )
	{
		buttonCallBack_1 = buttonCallBack;
		object_Button1.gameObject.SetActive( true );
		// Replays the button's default appear animation each time it is shown, even if it is
		// already visible.
		object_Button1.gameObject.GetComponent<Animation>().Play();
		// buttonType picks which visual variant is active, and buttonJewel is written as text to
		// every jewel label.
		object_Button1.setButtonData( buttonType, buttonTitle, buttonJewel );
		object_Button1.setButtonColor( buttonColor );
	}
	public void showButton2( string buttonTitle, Color buttonColor, CALLBACK buttonCallBack = null, int buttonType = 1, int buttonJewel = 0 )
	{
		buttonCallBack_2 = buttonCallBack;
		object_Button2.gameObject.SetActive( true );
		object_Button2.gameObject.GetComponent<Animation>().Play();
		object_Button2.setButtonData( buttonType, buttonTitle, buttonJewel );
		object_Button2.setButtonColor( buttonColor );
	}
	public void showButton3( string buttonTitle, Color buttonColor, CALLBACK buttonCallBack = null, int buttonType = 1, int buttonJewel = 0 )
	{
		buttonCallBack_3 = buttonCallBack;
		object_Button3.gameObject.SetActive( true );
		object_Button3.gameObject.GetComponent<Animation>().Play();
		object_Button3.setButtonData( buttonType, buttonTitle, buttonJewel );
		object_Button3.setButtonColor( buttonColor );
	}
	
	public void showButton_Next( CALLBACK buttonCallBack, float delay = 0.0f )
	{
		buttonCallBack_Next = buttonCallBack;
		// Invoke by name with a delay; the callback is assigned at once, so a click on the Next
		// button before it appears would still use it. hideDialogue cancels a pending one.
		Invoke( "showNextButton", delay );
	}
	
	private void showNextButton()
	{
		object_Button_Next.SetActive( true );
	}
	
	public void showButton_Skip( CALLBACK buttonCallBack )
	{
		buttonCallBack_Skip = buttonCallBack;
		object_Button_Skip.SetActive( true );
	}
	
	public void showButton_GhostShop( CALLBACK buttonCallBack )
	{
		buttonCallBack_GhostShop = buttonCallBack;
		object_Button_GhostShop.SetActive( true );
	}
	
	public void showGhostShopTable()
	{
		object_GhostShopTable.SetActive( true );
	}
	
	public void hideGhostShopTable()
	{
		object_GhostShopTable.SetActive( false );
	}
	
	public void clickedButton_Button1()
	{
		if( buttonCallBack_1 != null )
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			// The CALLBACK parameter is always passed string.Empty from this class. Handlers 1 to
			// 3, Next, Skip and GhostShop follow the same guard, sound, call pattern.
			buttonCallBack_1( string.Empty );
		}
	}
	
	public void clickedButton_Button2()
	{
		if( buttonCallBack_2 != null )
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			buttonCallBack_2( string.Empty );
		}
	}
	
	public void clickedButton_Button3()
	{
		if( buttonCallBack_3 != null )
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			buttonCallBack_3( string.Empty );
		}
	}
	
	public void clickedButton_Next()
	{
		if( buttonCallBack_Next != null )
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			buttonCallBack_Next( string.Empty );
		}
	}
	
	public void clickedButton_Skip()
	{
		if( buttonCallBack_Skip != null )
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			buttonCallBack_Skip( string.Empty );
		}
	}
	
	public void clickedButton_GhostShop()
	{
		if( buttonCallBack_GhostShop != null )
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			buttonCallBack_GhostShop( string.Empty );
		}
	}
	
	public void showDialogue( string name, string ment, bool isUseAnim = true )
	{
		// Every button is hidden and any earlier choices vanish, so buttons must be shown after
		// this call for each new line.
		object_Button1.gameObject.SetActive( false );
		object_Button2.gameObject.SetActive( false );
		object_Button3.gameObject.SetActive( false );
		object_Button_Next.SetActive( false );
		object_Button_Skip.SetActive( false );
		object_Button_GhostShop.SetActive( false );
		
		object_Dialogue.SetActive( true );
		
		// An empty name hides the name label entirely rather than showing a blank one.
		if( name.Length > 0 )
		{
			label_Name.text = name;
			label_Name.gameObject.SetActive( true );
		}
		else
		{
			label_Name.gameObject.SetActive( false );
		}
		// The NGUI colour tags render the line in black and close the colour after it.
		label_Ment.text = "[000000]" + ment + "[-]";
		
		if( isUseAnim )
		{
			// Replaying the text animation gives each line its entrance effect; passing false
			// updates the text without it.
			label_Ment.GetComponent<Animation>().Play();
		}
	}
	
	public void hideDialogue()
	{
		// Spawned characters are destroyed and detached, so the next show call always loads a fresh
		// instance, even within this frame.
		foreach( Transform child in transform_MainCharacter_NPC )
		{
			Destroy( child.gameObject );
		}
		transform_MainCharacter_NPC.DetachChildren();
		// Cancels a delayed showNextButton still pending from showButton_Next, so it cannot pop up
		// after the panel closes.
		CancelInvoke( "showNextButton" );
		
		object_Dialogue.SetActive( false );
		
		object_Button1.gameObject.SetActive( false );
		object_Button2.gameObject.SetActive( false );
		object_Button3.gameObject.SetActive( false );
		
		object_Button_Next.SetActive( false );
		object_Button_Skip.SetActive( false );
		object_Button_GhostShop.SetActive( false );
		
		object_GhostShopTable.SetActive( false );

		// hideSideCharacter also resets the text block position. The input field and the win/lose
		// berry panels are not touched here and have their own hide methods.
		hideMainCharacter();
		hideSideCharacter();
	}
	
	public void inputChanged( UIInput input )
	{
		// Empty input is left as it is. Otherwise commas are stripped, the number is capped at the
		// user's gold, and the value is written back with thousands separators. For example,
		// "12345" with 10000 gold becomes "10,000".
		if( input.value.Length > 0 )
		{
			long value = long.Parse( input.value.Replace( ",", string.Empty ) );
			
			if( value > MonoSingleton<jUserData>.inst.getGold() ) {
				value = MonoSingleton<jUserData>.inst.getGold();
			}
			
			input.value = value.ToString( "N0" );
		}
	}
	
	public void showInputField()
	{
		// The field is cleared before it is shown, so a previous bet never carries over.
		object_InputBerry.value = string.Empty;
		object_InputBerry.gameObject.SetActive( true );
	}
	
	public void hideInputField()
	{
		object_InputBerry.gameObject.SetActive( false );
	}
	
	public long getInputFieldValue()
	{
		// Empty text yields 0. Otherwise the separators added by inputChanged are removed before
		// parsing, so "1,234" returns 1234.
		long value = 0;
		if( object_InputBerry.value.Length > 0 )
		{
			value = long.Parse( object_InputBerry.value.Replace( ",", string.Empty ) );
		}
	
		return value;
	}
	
	public void showWinBerry( long berry )
	{
		label_WinBerry.text = berry.ToString( "N0" );
		
		object_WinBerry.SetActive( true );
	}
	
	public void hideWinBerry()
	{
		object_WinBerry.gameObject.SetActive( false );
	}
	
	public void showLoseBerry()
	{
		// The lost amount is not passed in. It is read from the shared
		// jUserDefine.currentGambleBerry value.
		label_LoseBerry.text = jUserDefine.currentGambleBerry.ToString( "N0" );
		
		object_LoseBerry.SetActive( true );
	}
	
	public void hideLoseBerry()
	{
		object_LoseBerry.SetActive( false );
	}
	
	/// <summary>
	/// The nested delegate type used by every button callback. The string argument is always empty
	/// in this class.
	/// </summary>
	public delegate void CALLBACK( string packet );
}
