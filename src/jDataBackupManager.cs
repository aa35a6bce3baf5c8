/*
 * Drives a data-backup popup that registers an account, uploads the player's game state, restores
 * it onto this device and logs out. The three panels (register, backup, restore) are switched by a
 * login flag, ID and last-backup time that are persisted through ES2. Every request goes through
 * the BackupVerification coroutine, which posts a WWWForm and passes the unescaped response text
 * to a per-action callback. Each callback parses JSON, treats a "code" of "Y" as success and
 * otherwise shows the server's "desc" text. clickedButton_Backup and restoreCallBack use the same
 * field names in opposite directions, so a field added to one must be added to the other.
 * closeDataBackup clears the inputs and destroys this popup object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class jDataBackupManager : MonoBehaviour
{
	/// <summary>
	/// Receives the response body after Regex.Unescape; each request passes one of the private
	/// callback methods below.
	/// </summary>
	public delegate void BackupCallBack( string packet );
	/// <summary>
	/// These ES2 tags are the keys under which values are stored on the device, so changing a
	/// string would stop already-saved values from being found.
	/// </summary>
	private static string DataBackup_Is_Login = "DataBackup_Is_Login";
	private static string DataBackup_LoginID = "DataBackup_LoginID";
	private static string DataBackup_LoginTime = "DataBackup_LoginTime";

	/// <summary>
	/// BackupVerification posts a form to each endpoint: register and restore send id and pw,
	/// logout sends id, and backup sends id plus the full game state.
	/// </summary>
	public static string ServerURL_RegUser = "http://fisherman.example/becomeFisherman/backup/excuteRegUser.ctv";
	public static string ServerURL_Backup = "http://fisherman.example/becomeFisherman/backup/excuteBackup.ctv";
	public static string ServerURL_Restore = "http://fisherman.example/becomeFisherman/backup/excuteRestore.ctv";
	public static string ServerURL_Logout = "http://fisherman.example/becomeFisherman/backup/excuteLogout.ctv";
	
	/// <summary>
	/// After any method here runs, at most one of these three panels is active.
	/// </summary>
	public GameObject object_Reg;
	public GameObject object_Backup;
	public GameObject object_Restore;

	/// <summary>
	/// Both password fields must be non-empty and equal before clickedButton_Reg sends anything;
	/// only Pw1 is posted.
	/// </summary>
	public UIInput input_Reg_Id;
	public UIInput input_Reg_Pw1;
	public UIInput input_Reg_Pw2;

	/// <summary>
	/// showDataBackup fills these, and backupCallBack updates the time label after a successful
	/// upload.
	/// </summary>
	public UILabel label_Backup_Id;
	public UILabel label_Backup_LastTime;

	/// <summary>
	/// clickedButton_Restore reads these only while logged out.
	/// </summary>
	public UIInput input_Restore_Id;
	public UIInput input_Restore_Pw;

	void Start ()
	{
	}

	/// <summary>
	/// Saves immediately through ES2, so the flag survives this popup being destroyed and the app
	/// restarting.
	/// </summary>
	public void setLoginState( bool isLogIn )
	{
		ES2.Save<bool>( isLogIn, DataBackup_Is_Login );
	}
	/// <summary>
	/// A missing key counts as logged out, so on first launch showDataBackup opens the registration
	/// panel.
	/// </summary>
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
	/// <summary>
	/// Returns empty while logged out even if an ID is still saved; the stored value is read only
	/// when the flag is true.
	/// </summary>
	public string getLoginID()
	{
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

	/// <summary>
	/// Checks only that the key exists, not the login flag; getLoginTime checks both and returns
	/// empty unless both hold.
	/// </summary>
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
	/// <summary>
	/// Deleting the key makes existLoginTime false, so the backup panel then shows the placeholder
	/// instead of an older backup time.
	/// </summary>
	public void removeLoginTime()
	{
		if( ES2.Exists( DataBackup_LoginTime ) )
		{
			ES2.Delete( DataBackup_LoginTime );
		}
	}

	/// <summary>
	/// regUserCallBack also calls this by name through Invoke, so renaming it breaks that delayed
	/// call. When logged out it shows the registration panel; when logged in it shows the backup
	/// panel with the saved ID and last backup time.
	/// </summary>
	public void showDataBackup()
	{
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

			if( existLoginTime() )
			{
				label_Backup_LastTime.text = getLoginTime();
			}
			else
			{
				// Placeholder shown while no backup time has been saved.
				label_Backup_LastTime.text = "없음";
			}
		}
	}

	/// <summary>
	/// Shows only the restore panel; its button does nothing while the login flag is set.
	/// </summary>
	public void showDataRestore()
	{
		object_Reg.SetActive( false );
		object_Backup.SetActive( false );
		object_Restore.SetActive( true );
	}
	
	/// <summary>
	/// logoutCallBack and restoreCallBack also reach this by name through Invoke after one second,
	/// which leaves their success popup visible first. Destroying the object also stops any
	/// coroutine this component still has waiting for a response, so that response's callback never
	/// runs.
	/// </summary>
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

		Destroy( gameObject );
	}

	/// <summary>
	/// Plays the button sound, then tears the popup down through closeDataBackup.
	/// </summary>
	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		closeDataBackup();
	}

	/// <summary>
	/// If any field is empty it returns silently; if the passwords differ it shows a popup and
	/// sends nothing. On success regUserCallBack reads the ID back from input_Reg_Id, so this input
	/// must keep its value until the response arrives.
	/// </summary>
	public void clickedButton_Reg()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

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
		if( input_Reg_Pw1.value != input_Reg_Pw2.value )
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( "비밀번호가 일치하지 않습니다.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
			return;
		}

		WWWForm form = new WWWForm();
		form.AddField( "id", input_Reg_Id.value );
		form.AddField( "pw", input_Reg_Pw1.value );
		StartCoroutine( BackupVerification( ServerURL_RegUser, form, regUserCallBack ) );
	}

	/// <summary>
	/// Only asks for confirmation; logoutPopupCallback sends the request after the user picks an
	/// option in the select-type popup. Does nothing while logged out.
	/// </summary>
	public void clickedButton_Logout()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		if( !getLoginState() )
		{
			return;
		}

		MonoSingleton<jCommonManager>.inst.showSimplePopup
		( 
			"로그아웃 시 일부 데이터가 손실될 수 있습니다.\n기기변경이나 부득이한 앱 삭제 시에만 사용해주세요.",
			0f,
			jSimplePopupManager.PopupType.PopupType_Select,
			logoutPopupCallback,
			string.Empty
		);
	}

	/// <summary>
	/// Ignores its parameter and sends the ID from getLoginID, which is empty if the login flag was
	/// cleared in the meantime.
	/// </summary>
	private void logoutPopupCallback( string param )
	{
		WWWForm form = new WWWForm();
		form.AddField( "id", getLoginID() );
		StartCoroutine( BackupVerification( ServerURL_Logout, form, logoutCallBack ) );
	}

	/// <summary>
	/// Runs only while logged in. It loads the fish, material and special material stores, reads
	/// every value from the game singletons, and posts them as flat fields or JSON maps built by
	/// jsonMap.
	/// </summary>
	public void clickedButton_Backup()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		if( !getLoginState() )
		{
			return;
		}

		// The start screen has not loaded these arrays yet; the main screen saved them on leaving.
		jUserData_Fish.loadFish();
		jUserData_Material.loadMaterial();
		jUserData_SpecialMaterial.loadSpecialMaterial();

		// Every field restoreCallBack reads, under the same names; maps as {"1":"5",...}.
		jUserData user = MonoSingleton<jUserData>.inst;
		// The references are read once here so each lambda below uses the same instances and the
		// same snapshot of coupon, monster and office data.
		jAchievementManager achievement = MonoSingleton<jAchievementManager>.inst;
		List<string> coupons = MonoSingleton<jCouponQuizManager>.inst.getUsedCouponQuiz();
		Dictionary<string, int> monsters = user.getFishBowlMonster();
		// A Dictionary cannot be indexed by position, so its keys are copied into a list; the list
		// supplies map keys at i - 1 and the dictionary lookup supplies the matching values.
		List<string> monsterKeys = new List<string>( monsters.Keys );
		int[] offices = jOfficeManager.getOfficeItemsLevel();

		WWWForm form = new WWWForm();
		form.AddField( "id", getLoginID() );
		form.AddField( "userData_Name", user.getName() );
		// Invariant culture keeps the decimal point as '.', matching float.Parse in
		// restoreCallBack on any device locale; 12.5 is sent as "12.5", never "12,5".
		form.AddField( "userData_Distance", user.getDistance().ToString( System.Globalization.CultureInfo.InvariantCulture ) );
		form.AddField( "userData_DistanceLevel", user.getLevel().ToString() );
		form.AddField( "userData_Level_Fishery", user.getFisheryLevel().ToString() );
		form.AddField( "userData_Level_Fishboat", user.getFishBoatLevel().ToString() );
		// Sends the number of true entries, not a level: owned flags [true, false, true] send "2",
		// and restoreCallBack then calls setSpecialFisherman_New(1) and (2).
		form.AddField( "userData_Level_SpecialFisherman", System.Array.FindAll( user.getSpecialFisherman_All(), owned => owned ).Length.ToString() );
		form.AddField( "userData_Level_Fisherman", user.getFisherManLevel().ToString() );
		form.AddField( "userData_Level_Fishnet", user.getFishNetLevel().ToString() );
		form.AddField( "userData_Level_Bait", user.getBaitLevel().ToString() );
		form.AddField( "userData_Level_Fishbowl", user.getFishBowlLevel().ToString() );
		form.AddField( "userData_Level_Puzzle", user.getPuzzle().ToString() );
		form.AddField( "userData_Gold", user.getGold().ToString() );
		form.AddField( "userData_Jewel", user.getJewel().ToString() );
		form.AddField( "userData_Blackpearl", user.getBlackPearl().ToString() );
		form.AddField( "userData_Lottery", user.getLottery().ToString() );
		form.AddField( "userData_ResetCount", user.getResetCount().ToString() );
		// Keys run from 1 to PetData_Count and are cast to PetType; restoreCallBack casts each key
		// back the same way.
		form.AddField( "userData_Level_Pet", jsonMap( jPetManager.PetData_Count, i => jPetManager.getPetLevel( (jPetManager.PetType)i ) ) );
		form.AddField( "userData_Level_GhostShop", jsonMap( jUserData.GhostShopItem_Index_Max, i => user.getGhostShopItemLevel( i ) ) );
		form.AddField( "userData_Level_GhostShopValue", jsonMap( jUserData.GhostShopItem_Index_Max, i => user.getGhostShopItemValue( i ) ) );
		// Fixed counts here and below (3, 4, 5) set how many keys are sent; restoreCallBack loops
		// over whatever keys arrive, so it needs no matching count.
		form.AddField( "userData_Level_Quest", jsonMap( 3, i => jQuestManager.getRequest( i ) ) );
		form.AddField( "userData_Posion", jsonMap( 4, i => user.getPosionCount( i ) ) );
		form.AddField( "userData_Fish", jsonMap( jUserData.Fish_Index_Max, i => user.getFishCount( i ) ) );
		form.AddField( "userData_Material", jsonMap( jUserData.Material_Index_Max, i => user.getMaterialCount( i ) ) );
		// A bool would concatenate as "True" or "False", so it is sent as 1 or 0; restore acts
		// only on entries equal to 1.
		form.AddField( "userData_Reward_Puzzle", jsonMap( 5, i => user.getPuzzleRewardState( i ) ? 1 : 0 ) );
		// Achievement arrays are zero-based while map keys start at 1, so key "1" carries element
		// 0; restoreCallBack subtracts 1 from the key again.
		form.AddField( "userData_Achievement", jsonMap( achievement.achievementState.Length, i => achievement.achievementState[ i - 1 ] ) );
		form.AddField( "userData_AchievementCount", jsonMap( achievement.achievementCount.Length, i => achievement.achievementCount[ i - 1 ] ) );
		// Monster keys become the map keys, so a key "7" with count 2 becomes "7":"2"; restore
		// skips a key of "0".
		form.AddField( "userData_Seamonster", jsonMap( monsterKeys.Count, i => monsters[ monsterKeys[ i - 1 ] ], i => monsterKeys[ i - 1 ] ) );
		// Keys here are only positions; restore ignores them and collects the values in key order.
		form.AddField( "userData_Reward_Coupon", jsonMap( coupons.Count, i => coupons[ i - 1 ] ) );
		form.AddField( "userData_MastersItem_Level", jsonMap( 3, i => user.getMastersItemLevel( i ) ) );
		form.AddField( "userData_MastersItem_Value", jsonMap( 3, i => user.getMastersItemValue( i ) ) );
		// Purchase flags are sent as 1 or 0, and restore applies only the 1 entries.
		form.AddField( "userData_Captain", jsonMap( 3, i => jPremiumItemManager.isPurchased_Captain( i ) ? 1 : 0 ) );
		form.AddField( "userData_Office", jsonMap( offices.Length, i => offices[ i - 1 ] ) );
		form.AddField( "userData_SpecialMaterial_White", jsonMap( jUserData.SpecialMaterial_Index_Max, i => jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea( i ) ) );
		form.AddField( "userData_SpecialMaterial_Deep", jsonMap( jUserData.SpecialMaterial_Index_Max, i => jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea( i ) ) );
		// Sent as the raw string; restore reads it back through .str.
		form.AddField( "userData_LastTimeEvent", user.getLastTimeEventKey() );
		StartCoroutine( BackupVerification( ServerURL_Backup, form, backupCallBack ) );
	}

	// Writes the values of keys 1 to count (or of the keys given) as a JSON map of strings.
	private static string jsonMap( int count, System.Func<int, object> value, System.Func<int, string> key = null )
	{
		// Builds each pair by string concatenation, so the value's ToString is used. With count 3
		// and value i * 10 the result is {"1":"10","2":"20","3":"30"}; a count of 0 gives "{}".
		List<string> pairs = new List<string>();
		for( int i = 1; i <= count; ++i )
		{
			pairs.Add( "\"" + ( key == null ? i.ToString() : key( i ) ) + "\":\"" + value( i ) + "\"" );
		}
		return "{" + string.Join( ",", pairs.ToArray() ) + "}";
	}

	/// <summary>
	/// Restores only while logged out and only when both fields are non-empty; otherwise it returns
	/// without feedback.
	/// </summary>
	public void clickedButton_Restore()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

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

		WWWForm form = new WWWForm();
		form.AddField( "id", input_Restore_Id.value );
		form.AddField( "pw", input_Restore_Pw.value );
		StartCoroutine( BackupVerification( ServerURL_Restore, form, restoreCallBack ) );
	}

	public IEnumerator BackupVerification( string url, WWWForm form, BackupCallBack callback )
	{
		WWW www = new WWW( url, form );

		yield return www;

		Debug.Log( "www.error : " + www.error );

		if( www.error != null )
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( "인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.", 2f );
			yield break;
		}

		callback( Regex.Unescape( www.text ) );
	}

	/// <summary>
	/// On "Y" it hides all panels, saves the flag and the ID from the register input, and reopens
	/// showDataBackup after 0.4 seconds. With the flag now true, that shows the backup panel.
	/// </summary>
	private void regUserCallBack( string packet )
	{
		Debug.LogError( "regUserCallBack : " + packet );
		JSONObject mr = new JSONObject( packet );
		if( mr == null )
		{
			Debug.LogError( "Failed Result:" + packet );
			return;
		}
		
		// Each callback reads "code" as a string and succeeds only on an exact "Y"; any other
		// value falls through to the server's "desc" message.
		string resultString = mr.GetField( "code" ).str ;
		
		if( resultString.Equals( "Y" ) )
		{
			object_Reg.SetActive( false );
			object_Backup.SetActive( false );
			object_Restore.SetActive( false );
			
			setLoginState( true );
			setLoginID( input_Reg_Id.value );

			Invoke( "showDataBackup", 0.4f );
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField("desc").str , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}
		
	}

	/// <summary>
	/// On "Y" it clears the flag, ID and backup time, then wipes all PlayerPrefs and the ES2 data
	/// under the persistent path. It then resets fish and materials, updates the start screen
	/// button, sets the intro flag, shows a popup, and closes after one second.
	/// </summary>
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
			setLoginState( false );
			setLoginID( string.Empty );

			removeLoginTime();

			PlayerPrefs.DeleteAll();
			ES2.Delete( ES2FilenameData.GetPersistentPath() + "/" );
			
			jUserData_Fish.resetFish();
			jUserData_Material.resetMaterial();

			MonoSingleton<jStartManager>.inst.setButtonLogoutState();
			
			MonoSingleton<jUserData>.inst.setShownIntro( true );

			MonoSingleton<jCommonManager>.inst.showSimplePopup( "로그아웃에 성공하였습니다." , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );

			Invoke( "closeDataBackup", 1f );
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField( "desc" ).str , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}
		
	}

	/// <summary>
	/// The "desc" popup appears for both success and failure; only on "Y" is the server's dataRegDt
	/// saved and shown as the last backup time.
	/// </summary>
	private void backupCallBack( string packet )
	{
		Debug.LogError( "backupCallBack : " + packet );
		JSONObject mr = new JSONObject( packet );
		if( mr == null )
		{
			Debug.LogError( "Failed Result:" + packet );
			return;
		}

		if( mr.GetField( "code" ).str.Equals( "Y" ) )
		{
			setLoginTime( mr.GetField( "data" ).GetField( "dataRegDt" ).str );
			label_Backup_LastTime.text = getLoginTime();
		}
		MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField( "desc" ).str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
	}

	/// <summary>
	/// On "Y" it sets only the login flag; it does not store an ID or backup time.
	/// </summary>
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

	/// <summary>
	/// On "Y" it reads every field and then writes it into the game singletons. The backup time,
	/// login flag and ID are saved first. If any int.Parse or float.Parse throws, the values
	/// already written stay applied, the later ones are skipped, and the popup is not closed.
	/// </summary>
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
			// Holds the fields that clickedButton_Backup posted, plus dataRegDt and userId.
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

			// Map fields stay as JSONObject; their keys and .str values are parsed in the loops
			// below.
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

			setLoginTime( dataRegDt );

			setLoginState( true );
			setLoginID( userId );

			MonoSingleton<jUserData>.inst.setShownTutorial( true );

			MonoSingleton<jUserData>.inst.setName( userData_Name );

			MonoSingleton<jUserData>.inst.setLevel( int.Parse( userData_DistanceLevel ) );
			MonoSingleton<jUserData>.inst.setDistance( float.Parse( userData_Distance, System.Globalization.CultureInfo.InvariantCulture ) );

			MonoSingleton<jUserData>.inst.setFisheryLevel( int.Parse( userData_Level_Fishery ) );
			MonoSingleton<jUserData>.inst.setFishBoatLevel( int.Parse( userData_Level_Fishboat ) );
			// The stored value is a count, so ownership is rebuilt as 1..count: "2" calls
			// setSpecialFisherman_New(1) and then (2).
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
			
			// Gold is parsed as long and the other currencies as int, matching the types their
			// setters take.
			MonoSingleton<jUserData>.inst.setGold( long.Parse( userData_Gold ) );
			MonoSingleton<jUserData>.inst.setJewel( int.Parse( userData_Jewel ) );
			MonoSingleton<jUserData>.inst.setBlackPearl( int.Parse( userData_Blackpearl ) );
			
			MonoSingleton<jUserData>.inst.setLottery( int.Parse( userData_Lottery ) );
			MonoSingleton<jUserData>.inst.setResetCount( int.Parse( userData_ResetCount ) );

			MonoSingleton<jUserData>.inst.setLastTimeEventKey( userData_LastTimeEvent );

			// Each map loop below parses the key as the index or type and the .str value as the
			// number, so a non-numeric key or value throws.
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
				// Each entry passes false to setFishCount, and saveFish runs once after the loop;
				// materials follow the same pattern with saveMaterial.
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
				// Only entries equal to 1 are applied; entries of 0 leave the current reward state
				// unchanged.
				if( STATE_ == 1 )
					MonoSingleton<jUserData>.inst.setPuzzleRewardState( REWARD_ );
			}

			for( int i = 0; i < userData_Achievement.keys.Count; ++i )
			{
				int STATE_ = int.Parse( userData_Achievement.GetField( userData_Achievement.keys[i] ).str );
				int ACH_ = int.Parse( userData_Achievement.keys[i] );
				// Key minus one is the array index, so key "1" writes element 0; a key of 0 or one
				// past the array length throws.
				MonoSingleton<jAchievementManager>.inst.achievementState[ ACH_ - 1] = STATE_ ;
			}

			for( int i = 0; i < achievementCount.keys.Count; ++i )
			{
				int STATE_ = int.Parse( achievementCount.GetField( achievementCount.keys[i] ).str );
				int ACH_ = int.Parse( achievementCount.keys[i] );
				MonoSingleton<jAchievementManager>.inst.achievementCount[ ACH_ - 1] = STATE_ ;
			}

			// Both arrays are persisted only after every entry has been written in memory.
			MonoSingleton<jAchievementManager>.inst.saveAchievementState();
			MonoSingleton<jAchievementManager>.inst.saveAchievementCount();

			// Key "0" is skipped. addFishbowlMonster and setShowFishBowl run once for each
			// remaining monster.
			if( userData_Seamonster.keys.Count > 0 )
			{
				for( int i = 0; i < userData_Seamonster.keys.Count; ++i )
				{
					string MONSTER = userData_Seamonster.keys[i];
					if( MONSTER.Equals( "0" ) )
					{
						continue;
					}

					int COUNT_ = int.Parse( userData_Seamonster.GetField( userData_Seamonster.keys[i] ).str );

					MonoSingleton<jUserData>.inst.addFishbowlMonster( MONSTER, COUNT_ );

					MonoSingleton<jUserData>.inst.setShowFishBowl();
				}
			}

			// The coupon list is built from the values in key order and handed over whole through
			// setUsedCouponQuiz.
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
			
			// Only this map and the three after it are null-checked, so a missing one skips its
			// loop; the earlier maps are used without that check.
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
			
			// Saves once after both white-sea and deep-sea values have been set.
			jUserData_SpecialMaterial.saveSpecialMaterial();
			
			// Updates the start screen for the logged-in state before the popup closes.
			MonoSingleton<jStartManager>.inst.setButtonLoginState();
			

			// Closing is delayed one second so the success popup shown next stays visible first.
			Invoke( "closeDataBackup", 1f );

			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField( "desc" ).str , 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup( mr.GetField( "desc" ).str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty );
		}

	}

}
