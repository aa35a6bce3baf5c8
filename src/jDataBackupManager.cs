using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Account save screen. Login flag, ID and last backup time live in Easy Save under the three keys
/// below, and closing the screen destroys its GameObject.
/// </summary>
public class jDataBackupManager : MonoBehaviour
{
	public delegate void BackupCallBack( string packet );
	/// <summary>
	/// Renaming any of these keys orphans values already saved on devices, and the screen then
	/// reads as logged out.
	/// </summary>
	private static string DataBackup_Is_Login = "DataBackup_Is_Login";
	private static string DataBackup_LoginID = "DataBackup_LoginID";
	private static string DataBackup_LoginTime = "DataBackup_LoginTime";
	
	public GameObject object_Reg;
	public GameObject object_Backup;
	public GameObject object_Restore;

	public UIInput input_Reg_Id;
	public UIInput input_Reg_Pw1;
	public UIInput input_Reg_Pw2;

	public UILabel label_Backup_Id;
	public UILabel label_Backup_LastTime;

	public UIInput input_Restore_Id;
	public UIInput input_Restore_Pw;

	void Start ()
	{
	}

	public void setLoginState( bool isLogIn )
	{
		ES2.Save<bool>( isLogIn, DataBackup_Is_Login );
	}
	public bool getLoginState()
	{
		if( ES2.Exists( DataBackup_Is_Login ) )
		{
			return ES2.Load<bool>( DataBackup_Is_Login );
		}
		return false;
	}

	public void setLoginID( string loginID )
	{
		ES2.Save<string>( loginID, DataBackup_LoginID );
	}
	public string getLoginID()
	{
		// Returns empty whenever the login flag is false or missing, even if an ID is still saved.
		if( getLoginState() )
		{
			if( ES2.Exists( DataBackup_LoginID ) )
			{
				return ES2.Load<string>( DataBackup_LoginID );
			}
			else
			{
				return string.Empty;
			}
		}
		else
		{
			return string.Empty;
		}
	}

	public bool existLoginTime()
	{
		if( ES2.Exists( DataBackup_LoginTime ) )
		{
			return true;
		}
		return false;
	}
	public void setLoginTime( string time_ )
	{
		ES2.Save<string>( time_, DataBackup_LoginTime );
	}
	public string getLoginTime()
	{
		// Like getLoginID, this is empty while logged out even if a time is saved.
		if( getLoginState() )
		{
			if( ES2.Exists( DataBackup_LoginTime ) )
			{
				return ES2.Load<string>( DataBackup_LoginTime );
			}
			else
			{
				return string.Empty;
			}
		}
		else
		{
			return string.Empty;
		}
	}
	public void removeLoginTime()
	{
		if( ES2.Exists( DataBackup_LoginTime ) )
		{
			ES2.Delete( DataBackup_LoginTime );
		}
	}

	public void showDataBackup()
	{
		// The restore panel is always hidden here. Login state picks register or backup.
		object_Restore.SetActive( false );

		if( !getLoginState() )
		{
			object_Reg.SetActive( true );
			object_Backup.SetActive( false );
		}
		else
		{
			object_Reg.SetActive( false );
			object_Backup.SetActive( true );

			label_Backup_Id.text = getLoginID();

			// This branch only runs while logged in, so getLoginTime's own login check passes.
			if( existLoginTime() )
			{
				label_Backup_LastTime.text = getLoginTime();
			}
			else
			{
				label_Backup_LastTime.text = "없음";
			}
		}
	}

	public void showDataRestore()
	{
		object_Reg.SetActive( false );
		object_Backup.SetActive( false );
		object_Restore.SetActive( true );
	}
	
	public void closeDataBackup()
	{
		object_Reg.SetActive( false );
		object_Backup.SetActive( false );
		object_Restore.SetActive( false );

		input_Reg_Id.value = string.Empty;
		input_Reg_Pw1.value = string.Empty;
		input_Reg_Pw2.value = string.Empty;

		input_Restore_Id.value = string.Empty;
		input_Restore_Pw.value = string.Empty;

		// Any Invoke still pending on this component does not fire once the object is destroyed.
		Destroy( gameObject );
	}

	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		closeDataBackup();
	}

	public void clickedButton_Reg()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		// Empty fields return silently with no message.
		if( input_Reg_Id.value.Length == 0 )
		{
			return;
		}
		if( input_Reg_Pw1.value.Length == 0 )
		{
			return;
		}
		if( input_Reg_Pw2.value.Length == 0 )
		{
			return;
		}
	}

	public void clickedButton_Logout()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		// Logout is offered only while logged in.
		if( !getLoginState() )
		{
			return;
		}

		// The select popup asks for confirmation, and its answer arrives in logoutPopupCallback.
		MonoSingleton<jCommonManager>.inst.showSimplePopup
		( 
			"로그아웃 시 일부 데이터가 손실될 수 있습니다.\n기기변경이나 부득이한 앱 삭제 시에만 사용해주세요.",
			0f,
			jSimplePopupManager.PopupType.PopupType_Select,
			logoutPopupCallback,
			string.Empty
		);
	}

	private void logoutPopupCallback( string param )
	{
	}

	public void clickedButton_Backup()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		if( !getLoginState() )
		{
			return;
		}
	}

	public void clickedButton_Restore()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		// Restore is refused while logged in, so a restore never lands on an active account.
		if( getLoginState() )
		{
			return;
		}

		if( input_Restore_Id.value.Length == 0 )
		{
			return;
		}
		if( input_Restore_Pw.value.Length == 0 )
		{
			return;
		}
	}

	private void regUserCallBack( string packet )
	{
		Debug.LogError( "regUserCallBack : " + packet );
		JSONObject mr = new JSONObject( packet );
		if( mr == null )
		{
			Debug.LogError( "Failed Result:" + packet );
			return;
		}
		
		string resultString = mr.GetField( "code" ).str ;
		
		// "Y" is success. Any other code shows the server's "desc" text.
		if( resultString.Equals( "Y" ) )
		{
			// All panels are hidden before the state is saved. showDataBackup then reopens the
			// backup panel 0.4 seconds later with the new ID.
			object_Reg.SetActive( false );
			object_Backup.SetActive( false );
			object_Restore.SetActive( false );
			
			setLoginState( true );
			// Reads the ID from the input field, so the field must not be cleared before this
			// reply arrives.
			setLoginID( input_Reg_Id.value );

			Invoke( "showDataBackup", 0.4f );
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField("desc").str , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}
		
	}

	private void logoutCallBack( string packet )
	{
		Debug.LogError( "logoutCallBack : " + packet );
		JSONObject mr = new JSONObject( packet );
		if( mr == null )
		{
			Debug.LogError( "Failed Result:" + packet );
			return;
		}
		
		string resultString = mr.GetField( "code" ).str ;
		
		if( resultString.Equals( "Y" ) )
		{
			// Clears the login flag, ID and time, then wipes all PlayerPrefs and the Easy Save
			// folder under the persistent path.
			setLoginState( false );
			setLoginID( string.Empty );

			removeLoginTime();

			PlayerPrefs.DeleteAll();
			ES2.Delete( ES2FilenameData.GetPersistentPath() + "/" );
			
			// Fish and material data are reset alongside the file wipe.
			jUserData_Fish.resetFish();
			jUserData_Material.resetMaterial();

			MonoSingleton<jStartManager>.inst.setButtonLogoutState();
			
			// Called after the wipe, so anything it writes is not removed by it.
			MonoSingleton<jUserData>.inst.setShownIntro( true );

			MonoSingleton<jCommonManager>.inst.showSimplePopup( "로그아웃에 성공하였습니다." , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );

			// Delayed so the logout popup is seen before the screen is destroyed.
			Invoke( "closeDataBackup", 1f );
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField( "desc" ).str , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}
		
	}

	private void backupCallBack( string packet )
	{
	}

	private void loginCallBack( string packet )
	{ 
		Debug.LogError( "loginCallBack : " + packet );
		JSONObject mr = new JSONObject( packet );
		if( mr == null )
		{
			Debug.LogError( "Failed Result:" + packet );
			return;
		}
		
		string resultString = mr.GetField( "code" ).str ;
		
		if( resultString.Equals( "Y" ) )
		{
			setLoginState( true );
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField( "desc" ).str , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}
	}

	private void restoreCallBack( string packet )
	{
		Debug.LogError( "restoreCallBack : " + packet );
		JSONObject mr = new JSONObject( packet );
		if( mr == null )
		{
			Debug.LogError( "Failed Result:" + packet );
			return;
		}
		
		string resultString = mr.GetField( "code" ).str ;
		
		if( resultString.Equals( "Y" ) )
		{
			// Every field read with .str below must be present, and the numeric ones must parse,
			// or the restore throws part way with some values already written.
			JSONObject dataObject = mr.GetField( "data" );
			
			string dataRegDt = dataObject.GetField( "dataRegDt" ).str;
			string userId = dataObject.GetField( "userId" ).str;
			string userData_Name = dataObject.GetField( "userData_Name" ).str;
			string userData_Distance = dataObject.GetField( "userData_Distance" ).str;
			string userData_DistanceLevel = dataObject.GetField( "userData_DistanceLevel" ).str;
			string userData_Level_Fishery = dataObject.GetField( "userData_Level_Fishery" ).str;
			string userData_Level_Fishboat = dataObject.GetField( "userData_Level_Fishboat" ).str;
			string userData_Level_SpecialFisherman = dataObject.GetField( "userData_Level_SpecialFisherman" ).str;
			string userData_Level_Fisherman = dataObject.GetField( "userData_Level_Fisherman" ).str;
			string userData_Level_Fishnet = dataObject.GetField( "userData_Level_Fishnet" ).str;
			string userData_Level_Bait = dataObject.GetField( "userData_Level_Bait" ).str;
			string userData_Level_Fishbowl = dataObject.GetField( "userData_Level_Fishbowl" ).str;
			string userData_Level_Puzzle = dataObject.GetField( "userData_Level_Puzzle" ).str;
			string userData_Gold = dataObject.GetField( "userData_Gold" ).str;
			string userData_Jewel = dataObject.GetField( "userData_Jewel" ).str;
			string userData_Blackpearl = dataObject.GetField( "userData_Blackpearl" ).str;
			string userData_Lottery = dataObject.GetField( "userData_Lottery" ).str;
			string userData_ResetCount = dataObject.GetField( "userData_ResetCount" ).str;

			JSONObject userData_Level_Pet = dataObject.GetField( "userData_Level_Pet" );
			JSONObject userData_Level_GhostShop = dataObject.GetField( "userData_Level_GhostShop" );
			JSONObject userData_Level_GhostShopValue = dataObject.GetField( "userData_Level_GhostShopValue" );
			JSONObject userData_Level_Quest = dataObject.GetField( "userData_Level_Quest" );
			JSONObject userData_Posion = dataObject.GetField( "userData_Posion" );
			JSONObject userData_Fish = dataObject.GetField( "userData_Fish" );
			JSONObject userData_Material = dataObject.GetField( "userData_Material" );
			JSONObject userData_Reward_Puzzle = dataObject.GetField( "userData_Reward_Puzzle" );
			JSONObject userData_Achievement = dataObject.GetField( "userData_Achievement" );
			JSONObject achievementCount = dataObject.GetField( "userData_AchievementCount" );
			JSONObject userData_Seamonster = dataObject.GetField( "userData_Seamonster" );
			JSONObject userData_Reward_Coupon = dataObject.GetField( "userData_Reward_Coupon" );
			JSONObject userData_MastersItem_Level =  dataObject.GetField( "userData_MastersItem_Level" );
			JSONObject userData_MastersItem_Value =  dataObject.GetField( "userData_MastersItem_Value" );
			JSONObject userData_Captain = dataObject.GetField( "userData_Captain" );
			JSONObject userData_Office = dataObject.GetField( "userData_Office" );
			JSONObject userData_SpecialMaterial_White = dataObject.GetField( "userData_SpecialMaterial_White" );
			JSONObject userData_SpecialMaterial_Deep = dataObject.GetField( "userData_SpecialMaterial_Deep" );
			string userData_LastTimeEvent = dataObject.GetField( "userData_LastTimeEvent" ).str;

			// Stored as the last backup time that showDataBackup displays.
			setLoginTime( dataRegDt );

			setLoginState( true );
			setLoginID( userId );

			// A restored account skips the tutorial.
			MonoSingleton<jUserData>.inst.setShownTutorial( true );

			MonoSingleton<jUserData>.inst.setName( userData_Name );

			MonoSingleton<jUserData>.inst.setLevel( int.Parse( userData_DistanceLevel ) );
			MonoSingleton<jUserData>.inst.setDistance( float.Parse( userData_Distance ) );

			MonoSingleton<jUserData>.inst.setFisheryLevel( int.Parse( userData_Level_Fishery ) );
			MonoSingleton<jUserData>.inst.setFishBoatLevel( int.Parse( userData_Level_Fishboat ) );
			// The server sends a count, not a list. For example, 3 calls setSpecialFisherman_New
			// with 1, 2 and 3.
			int specialFisherman = int.Parse( userData_Level_SpecialFisherman );
			for( int i = 0; i < specialFisherman; ++i )
			{
				MonoSingleton<jUserData>.inst.setSpecialFisherman_New( i + 1 );
			}
			MonoSingleton<jUserData>.inst.setFisherManLevel( int.Parse( userData_Level_Fisherman ) );
			MonoSingleton<jUserData>.inst.setFishNetLevel( int.Parse( userData_Level_Fishnet ) );
			MonoSingleton<jUserData>.inst.setBaitLevel( int.Parse( userData_Level_Bait ) );
			MonoSingleton<jUserData>.inst.setFishBowlLevel( int.Parse( userData_Level_Fishbowl ) );
			MonoSingleton<jUserData>.inst.setPuzzle( int.Parse( userData_Level_Puzzle ) );
			
			// Gold is parsed as long. The other currencies are int.
			MonoSingleton<jUserData>.inst.setGold( long.Parse( userData_Gold ) );
			MonoSingleton<jUserData>.inst.setJewel( int.Parse( userData_Jewel ) );
			MonoSingleton<jUserData>.inst.setBlackPearl( int.Parse( userData_Blackpearl ) );
			
			MonoSingleton<jUserData>.inst.setLottery( int.Parse( userData_Lottery ) );
			MonoSingleton<jUserData>.inst.setResetCount( int.Parse( userData_ResetCount ) );

			MonoSingleton<jUserData>.inst.setLastTimeEventKey( userData_LastTimeEvent );

			// These maps are keyed by an integer id written as a string, with the value also a
			// string. For example, key "2" with value "5" sets pet type 2 to level 5.
			for( int i = 0; i < userData_Level_Pet.keys.Count; ++i )
			{
				int LEVEL_ = int.Parse( userData_Level_Pet.GetField( userData_Level_Pet.keys[i] ).str );
				int TYPE_ = int.Parse( userData_Level_Pet.keys[i] );
				jPetManager.setPetLevel( LEVEL_, (jPetManager.PetType)TYPE_ );
			}

			for( int i = 0; i < userData_Level_GhostShop.keys.Count; ++i )
			{
				int LEVEL_ = int.Parse( userData_Level_GhostShop.GetField( userData_Level_GhostShop.keys[i] ).str );
				int ITEM_ = int.Parse( userData_Level_GhostShop.keys[i] );
				MonoSingleton<jUserData>.inst.setGhostShopItemLevel( LEVEL_, ITEM_ );
			}
			
			for( int i = 0; i < userData_Level_GhostShopValue.keys.Count; ++i )
			{
				int LEVEL_ = int.Parse( userData_Level_GhostShopValue.GetField( userData_Level_GhostShopValue.keys[i] ).str );
				int ITEM_ = int.Parse( userData_Level_GhostShopValue.keys[i] );
				MonoSingleton<jUserData>.inst.setGhostShopItemValue( LEVEL_, ITEM_ );
			}

			for( int i = 0; i < userData_Level_Quest.keys.Count; ++i )
			{
				int LEVEL_ = int.Parse( userData_Level_Quest.GetField( userData_Level_Quest.keys[i] ).str );
				int TYPE_ = int.Parse( userData_Level_Quest.keys[i] );
				jQuestManager.setRequest( TYPE_, LEVEL_ );
			}

			for( int i = 0; i < userData_Posion.keys.Count; ++i )
			{
				int COUNT_ = int.Parse( userData_Posion.GetField( userData_Posion.keys[i] ).str );
				int POS_ = int.Parse( userData_Posion.keys[i] );
				MonoSingleton<jUserData>.inst.setPosion( POS_, COUNT_ );
			}

			for( int i = 0; i < userData_Fish.keys.Count; ++i )
			{
				int COUNT_ = int.Parse( userData_Fish.GetField( userData_Fish.keys[i] ).str );
				int INDEX_ = int.Parse( userData_Fish.keys[i] );
				// Each count passes false, and saveFish runs once after the loop.
				MonoSingleton<jUserData>.inst.setFishCount( COUNT_, INDEX_, false );
			}
			jUserData_Fish.saveFish();

			for( int i = 0; i < userData_Material.keys.Count; ++i )
			{
				int COUNT_ = int.Parse( userData_Material.GetField( userData_Material.keys[i] ).str );
				int INDEX_ = int.Parse( userData_Material.keys[i] );
				MonoSingleton<jUserData>.inst.setMaterialCount( COUNT_, INDEX_, false );
			}
			jUserData_Material.saveMaterial();

			for( int i = 0; i < userData_Reward_Puzzle.keys.Count; ++i )
			{
				int STATE_ = int.Parse( userData_Reward_Puzzle.GetField( userData_Reward_Puzzle.keys[i] ).str );
				int REWARD_ = int.Parse( userData_Reward_Puzzle.keys[i] );
				// Only state 1 marks a reward. Other states leave it as it is.
				if( STATE_ == 1 )
					MonoSingleton<jUserData>.inst.setPuzzleRewardState( REWARD_ );
			}

			for( int i = 0; i < userData_Achievement.keys.Count; ++i )
			{
				int STATE_ = int.Parse( userData_Achievement.GetField( userData_Achievement.keys[i] ).str );
				int ACH_ = int.Parse( userData_Achievement.keys[i] );
				// Achievement keys are 1-based. Key "1" fills slot 0, so keys must stay within the
				// array length.
				MonoSingleton<jAchievementManager>.inst.achievementState[ ACH_ - 1] = STATE_ ;
			}

			for( int i = 0; i < achievementCount.keys.Count; ++i )
			{
				int STATE_ = int.Parse( achievementCount.GetField( achievementCount.keys[i] ).str );
				int ACH_ = int.Parse( achievementCount.keys[i] );
				MonoSingleton<jAchievementManager>.inst.achievementCount[ ACH_ - 1] = STATE_ ;
			}

			MonoSingleton<jAchievementManager>.inst.saveAchievementState();
			MonoSingleton<jAchievementManager>.inst.saveAchievementCount();

			if( userData_Seamonster.keys.Count > 0 )
			{
				for( int i = 0; i < userData_Seamonster.keys.Count; ++i )
				{
					string MONSTER = userData_Seamonster.keys[i];
					// Key "0" is skipped and never added to the fishbowl.
					if( MONSTER.Equals( "0" ) )
					{
						continue;
					}

					int COUNT_ = int.Parse( userData_Seamonster.GetField( userData_Seamonster.keys[i] ).str );

					MonoSingleton<jUserData>.inst.addFishbowlMonster( MONSTER, COUNT_ );

					MonoSingleton<jUserData>.inst.setShowFishBowl();
				}
			}

			// Coupon values are kept in key order, and the keys themselves are dropped.
			List<string> listCoupon = new List<string>();
			for( int i = 0; i < userData_Reward_Coupon.keys.Count; ++i )
			{
				string COUPON_ = userData_Reward_Coupon.GetField( userData_Reward_Coupon.keys[i] ).str;
				listCoupon.Add( COUPON_ );
			}
			MonoSingleton<jCouponQuizManager>.inst.setUsedCouponQuiz( listCoupon );

			for( int i = 0; i < userData_MastersItem_Level.keys.Count; ++i )
			{
				int LEVEL_ = int.Parse( userData_MastersItem_Level.GetField( userData_MastersItem_Level.keys[i] ).str );
				int TYPE_ = int.Parse( userData_MastersItem_Level.keys[i] );
				MonoSingleton<jUserData>.inst.setMastersItemLevel( LEVEL_, TYPE_ );
			}

			for( int i = 0; i < userData_MastersItem_Value.keys.Count; ++i )
			{
				int VALUE_ = int.Parse( userData_MastersItem_Value.GetField( userData_MastersItem_Value.keys[i] ).str );
				int TYPE_ = int.Parse( userData_MastersItem_Value.keys[i] );
				MonoSingleton<jUserData>.inst.setMastersItemValue( VALUE_, TYPE_ );
			}
			
			// Captain, office and both special-material maps may be absent and are skipped when
			// null. The maps above have no such check.
			if( userData_Captain != null )
			{
				for( int i = 0; i < userData_Captain.keys.Count; ++i )
				{
					int STATE_ = int.Parse( userData_Captain.GetField( userData_Captain.keys[i] ).str );
					int CATEGORY_ = int.Parse( userData_Captain.keys[i] );
					
					if( STATE_ == 1 )
						jPremiumItemManager.setPurchase_CaptainPackage( CATEGORY_ );
				}
			}
			
			if( userData_Office != null )
			{
				for( int i = 0; i < userData_Office.keys.Count; ++i )
				{
					int LEVEL_ = int.Parse( userData_Office.GetField( userData_Office.keys[i] ).str );
					int ITEM_ = int.Parse( userData_Office.keys[i] );
					
					jOfficeManager.setOfficeItemLevel( ITEM_, LEVEL_ );
				}
			}
			
			if( userData_SpecialMaterial_White != null )
			{
				for( int i = 0; i < userData_SpecialMaterial_White.keys.Count; ++i )
				{
					int VALUE_ = int.Parse( userData_SpecialMaterial_White.GetField( userData_SpecialMaterial_White.keys[i] ).str );
					int TYPE_ = int.Parse( userData_SpecialMaterial_White.keys[i] );
					
					jUserData_SpecialMaterial.setSpecialMaterial_WhiteSea( TYPE_, VALUE_ );
				}
			}
			
			if( userData_SpecialMaterial_Deep != null )
			{
				for( int i = 0; i < userData_SpecialMaterial_Deep.keys.Count; ++i )
				{
					int VALUE_ = int.Parse( userData_SpecialMaterial_Deep.GetField( userData_SpecialMaterial_Deep.keys[i] ).str );
					int TYPE_ = int.Parse( userData_SpecialMaterial_Deep.keys[i] );
					
					jUserData_SpecialMaterial.setSpecialMaterial_DeepSea( TYPE_, VALUE_ );
				}
			}
			
			// Runs even when both special-material maps were absent.
			jUserData_SpecialMaterial.saveSpecialMaterial();
			
			MonoSingleton<jStartManager>.inst.setButtonLoginState();
			

			// Closes after 1 second while the 2 second result popup is still up.
			Invoke( "closeDataBackup", 1f );

			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField( "desc" ).str , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField( "desc" ).str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}

	}

}
