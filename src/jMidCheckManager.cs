/*
 * Shows one mid-game popup in three variants: free charge, ghost shop and fisherman. showMidCheck
 * first hides the drip popup and the side buttons and calls eventPlay, then turns on the child
 * object that matches the variant. For the fisherman variant it first runs a dialogue chain picked
 * by param; each step registers the next step as its button callback, and the last step shows the
 * popup. Each click handler ends in hideMidCheck, which restores the side buttons and destroys
 * this GameObject. The ghost shop variant also saves a key that isChecked_GhostShop reads later.
 */
using UnityEngine;

public class jMidCheckManager : MonoBehaviour {

	public GameObject object_MidCheck;
	public GameObject object_FreeCharge;
	public GameObject object_GhostShop;
	public GameObject object_Fisherman;

	public enum MidCheckType
	{
		MidCheckType_FreeCharge = 0,
		MidCheckType_Ghostshop,
		MidCheckType_Fisherman,
		/// <summary>
		/// Offerwall has the same value, 0, as FreeCharge, so a switch on Offerwall runs the
		/// FreeCharge case.
		/// </summary>
		MidCheckType_Offerwall = MidCheckType_FreeCharge,	// the free-charge popup opens an offerwall
	}

	/// <summary>
	/// This is the ES2 key. isChecked_GhostShop only tests whether the key exists and never reads
	/// the saved value.
	/// </summary>
	private static string MidCheck_GhostShop = "MidCheck_GhostShop";

	public static bool isChecked_GhostShop()
	{
		// This becomes true once showMidCheck has run the Ghostshop branch at least once.
		return ES2.Exists( MidCheck_GhostShop );
	}

	/// <summary>
	/// param is read only in the Fisherman case. A value of 6 or 8 picks those chains, and any
	/// other value, including the default 0, picks the 10 chain. For example, param 8 runs
	/// showDialogue1_8, then 2_8, then 3_8, and then showMidcheckFisherman.
	/// </summary>
	public void showMidCheck( MidCheckType type, int param = 0 )
	{
		MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
		MonoSingleton<jMainManager>.inst.eventPlay();
		MonoSingleton<jMainManager>.inst.hideSideButtons();

		switch( type )
		{
		case MidCheckType.MidCheckType_FreeCharge:
			object_FreeCharge.SetActive( true );
			object_GhostShop.SetActive( false );
			object_Fisherman.SetActive( false );

			object_MidCheck.SetActive( true );
			break;

		case MidCheckType.MidCheckType_Ghostshop:
			object_FreeCharge.SetActive( false );
			object_GhostShop.SetActive( true );
			object_Fisherman.SetActive( false );

			// This stores the string "Checked" under the ghost shop key before the popup is shown.
			ES2.Save<string>( "Checked", MidCheck_GhostShop );
			object_MidCheck.SetActive( true );
			break;

		case MidCheckType.MidCheckType_Fisherman:
			object_FreeCharge.SetActive( false );
			object_GhostShop.SetActive( false );
			object_Fisherman.SetActive( true );

			// The popup stays hidden while the dialogue plays. showMidcheckFisherman turns it on
			// at the end, with the fisherman child already active.
			object_MidCheck.SetActive( false );
		
			if( param == 6 ) 
			{
				showDialogue1_6( string.Empty );
			}
			else if( param == 8 )
			{
				showDialogue1_8( string.Empty );
			}
			else
			{
				showDialogue1_10( string.Empty );
			}
			break;
		}
	}

	/// <summary>
	/// The obj argument is unused. It is there so the method matches the jDialogueManager.CALLBACK
	/// signature, and the direct calls pass string.Empty.
	/// </summary>
	private void showDialogue1_6( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "항해사", "선장님! 저 사람의 낚시 실력 보셨습니까?\n엄청난 실력자인 거 같습니다.\n우리 배에 태우면 어떨까요?", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		// The Next button's callback moves the chain on to step 2 of the 6 chain.
		MonoSingleton<jDialogueManager>.inst.showButton_Next( new jDialogueManager.CALLBACK( showDialogue2_6 ) );
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic" );
	}

	private void showDialogue2_6( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "선장", "대.. 대단하군..\n저런 낚시 실력은 여지것 본적이 없어..\n저 자를 우리배에 꼭 태워야해!!", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
        // This final step shows a yellow button instead of Next. Clicking it ends the chain in
        // showMidcheckFisherman.
        MonoSingleton<jDialogueManager>.inst.showButton2("태운다", Color.yellow, new jDialogueManager.CALLBACK(showMidcheckFisherman));
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic_Captain", 0.0f, 0.0f, "Character_TalkBasic_Default" );
	}

	private void showDialogue1_8( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "선장", "아니 저것이 사람의 솜씨인가?", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next( new jDialogueManager.CALLBACK( showDialogue2_8 ) );
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic_Captain", 0.0f, 0.0f, "Character_TalkBasic_Default" );
	}

	private void showDialogue2_8( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "항해사", "아무리봐도 사람으로 보이진 않습니다.", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showButton_Next(new jDialogueManager.CALLBACK(showDialogue3_8));
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic" );
	}

	private void showDialogue3_8( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "선장", "서설마.. 저 사람이 바로 대어부??", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showButton2("태운다", Color.yellow, new jDialogueManager.CALLBACK(showMidcheckFisherman));
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic_Captain", 0.0f, 0.0f, "Character_TalkBasic_Default" );
	}

	private void showDialogue1_10( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "항해사", "나..나..나... 나타났습니다.", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next( new jDialogueManager.CALLBACK( showDialogue2_10 ) );
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic" );
	}

	private void showDialogue2_10( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "선장", "뭐?? 뭐가?? 설마 바다괴물인가??", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next( new jDialogueManager.CALLBACK( showDialogue3_10 ) );
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic_Captain", 0.0f, 0.0f, "Character_TalkBasic_Default" );
	}

	private void showDialogue3_10( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "항해사", "아닙니다.. 전설로 전해져 내려오는 그 사람.. 대어부가 나타났습니다!", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next( new jDialogueManager.CALLBACK( showDialogue4_10 ) );
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic" );
	}

	private void showDialogue4_10( object obj )
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue( "선장", "뭐야!! 뭐하고 있나? 빨리 대어부를 우리 배에 태워라!!", true );
		MonoSingleton<jDialogueManager>.inst.showNameBox();
        // This is the last step of the 10 chain, and it ends the same way as the 6 and 8 chains.
        MonoSingleton<jDialogueManager>.inst.showButton2("태운다", Color.yellow, new jDialogueManager.CALLBACK(showMidcheckFisherman));
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter( "Character_Basic_Captain", 0.0f, 0.0f, "Character_TalkBasic_Default" );
	}


	/// <summary>
	/// This closes the dialogue layer before the popup appears, so the shadow box and the dialogue
	/// are not left over it.
	/// </summary>
	private void showMidcheckFisherman( object obj )
	{
		MonoSingleton<jMainManager>.inst.hideShadowBox();
        MonoSingleton<jDialogueManager>.inst.hideDialogue();

		object_MidCheck.SetActive( true );
	}

	public void hideMidCheck()
	{
		MonoSingleton<jMainManager>.inst.showSideButtons();

		// This destroys the whole GameObject, so after this call the manager and its child popup
		// objects no longer exist.
		Destroy( gameObject );
	}

	public void clickedButton_Close()
	{
		// This balances the eventPlay call from showMidCheck before the popup is torn down.
		MonoSingleton<jMainManager>.inst.eventEnd();
		hideMidCheck();
	}

	public void clickedButton_FreeCharge()
	{
        // The offerwall opens first, and then the event ends and this popup is destroyed.
        BecomeOfferwallAds.Instance.showOfferwall_FreeCharge1();

        MonoSingleton<jMainManager>.inst.eventEnd();
		hideMidCheck();
	}

	public void clickedButton_GhostShop()
	{
		// Unlike the close, free charge and fisherman handlers, this path does not call eventEnd
		// before hideMidCheck.
		MonoSingleton<jMainManager>.inst.showGhostShop();

		hideMidCheck();
	}

	public void clickedButton_Fisherman()
	{
		MonoSingleton<jCommonManager>.inst.showEventShop( 2, 1 );

		MonoSingleton<jMainManager>.inst.eventEnd();
		hideMidCheck(); 
	}
}
