using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class jStartManager : MonoSingleton<jStartManager> {

	public GameObject object_Bg;

	public GameObject object_DelPopup;

	public GameObject object_TouchToStart;

	public GameObject object_Loading;

	public GameObject object_Title;

	public GameObject object_Buttons;

	public GameObject object_Fish;
	
	public UIInput Input_Name;
	
	public GameObject object_StartButton;

	public GameObject object_IAPRestoreButton;

	public GameObject object_CouponButton;

	public GameObject object_RestoreButton;

	public GameObject object_BackupButton;
	
	public Transform transform_Parent;
	
	public UIButton[] button_OnOff;
	
	// Use this for initialization
	IEnumerator Start () {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		bool isExistName = MonoSingleton<jUserData>.inst.isExistName();

		ES2GlobalSettings.defaultSaveLocation = ES2Settings.SaveLocation.PlayerPrefs;

		if(!isExistName)
		{
			isExistName = MonoSingleton<jUserData>.inst.isExistName();
		}

		Debug.LogError("User Name : " + MonoSingleton<jUserData>.inst.getName());
		
		jUserDefine.backgroundIndex = UnityEngine.Random.Range(1, 3);
		setBackground();
		
		MonoSingleton<jAudioManager>.inst.playBgm("Start");
	
		object_Loading.SetActive(false);
		
		yield return new WaitForEndOfFrame();

		if (BecomeOfferwallAds.isUseOfferwall)
						object_CouponButton.SetActive (true);
				else
						object_CouponButton.SetActive (false);
		
		if(!jUserDefine.isShowLoading)
		{
			object_TouchToStart.SetActive(true);
			object_Buttons.SetActive(false);
		}
		else
		{
			object_TouchToStart.SetActive(false);
			object_Buttons.SetActive(true);
			object_Fish.GetComponent<Animation>().enabled = true;
			object_Fish.GetComponent<Animation>().Play();
		}
		
		if(isExistName)
		{
			Input_Name.gameObject.SetActive(false);
			object_RestoreButton.SetActive(false);
			object_StartButton.transform.localPosition = new Vector3(0, -110);
			object_StartButton.GetComponent<UIButton>().enabled = true;
			object_StartButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		}
		else
		{
			Input_Name.gameObject.SetActive(true);
			object_BackupButton.SetActive(false);
			object_IAPRestoreButton.SetActive(false);
			object_StartButton.transform.localPosition = new Vector3(0, -144);
			object_StartButton.GetComponent<UIButton>().enabled = false;
			object_StartButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		}
		
		MonoSingleton<jAchievementManager>.inst.loadAchievementCount();
		MonoSingleton<jAchievementManager>.inst.loadAchievementState();
		
		yield return new WaitForSeconds(0.1f);
		
		refreshButtonOnOff();
	}
	
	void showPremiumPopup()
	{
		List<int> showList = new List<int>();
		
		if(!MonoSingleton<jUserData>.inst.isSoldOutSpecialFisherman())
		{
			showList.Add(1);
		}
		
		int level_Dolphin = jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
		int level_Parrot = jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
		int level_RubberDuck = jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
		int level_Mermaid = jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);
		if(level_Dolphin * level_Parrot * level_RubberDuck * level_Mermaid == 0)
		{
			showList.Add(2);
		}
		
		bool bPet_6 = jPremiumItemManager.isPurchased_Captain(1);
		bool bPet_7 = jPremiumItemManager.isPurchased_Captain(2);
		bool bPet_8 = jPremiumItemManager.isPurchased_Captain(3);
		if(!bPet_6 && !bPet_7 && !bPet_8)
		{
			showList.Add(3);
		}
		
		if(!jPremiumItemManager.isPurchased_GosuPackage())
		{
			showList.Add(4);
		}
		
		if(showList.Count > 0)
		{
			int randomIndex = UnityEngine.Random.Range(0, showList.Count);
			MonoSingleton<jCommonManager>.inst.showPremiumShop(showList[randomIndex]);
			jUserDefine.isIAPRestore = false;
		}
	}
	
	IEnumerator playAnimation_Start()
	{
		object_Title.SetActive(false);
		object_Loading.SetActive(false);
		yield return new WaitForSeconds(0.5f);

		object_Title.SetActive(true);
		
		object_Title.GetComponent<Animation>().Play();
		
		Invoke("playPadak", 2.8f);
		
		yield return new WaitForSeconds(0.7f);
		
		MonoSingleton<jAudioManager>.inst.playSfx("title");

		yield return new WaitForSeconds(0.8f);

		object_Buttons.SetActive(true);

		if(MonoSingleton<jUserData>.inst.isExistName())
		{			
			yield return new WaitForSeconds(0.32f);
			showPremiumPopup();
		}

		if(PlayerPrefs.GetInt("DeletePop", 0) == 0)
		{
			object_DelPopup.SetActive(true);
		}
	}
	
	public void endLoadingAnimation() {

		if(!MonoSingleton<jUserData>.inst.getShownIntro()) {
			MonoSingleton<jUserData>.inst.setShownIntro(true);
			jUIManager.gotoScene(jUIManager.SCENELIST.scIntro);
		} else {
			StartCoroutine("playAnimation_Start");
		}
	}
	
	public void clickedButton_Encyclopedia()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		MonoSingleton<jCommonManager>.inst.showEncyclopedia();
	}
	
	public void clickedButton_Coupon()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		if(MonoSingleton<jUserData>.inst.getName().Length < 1)
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup("닉네임을 먼저 등록해주세요.",2f);
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showCouponQuiz ();
		} 
	}
	
	public void clickedButton_Letter()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		GameObject letterObject = Instantiate(Resources.Load("StartScene/Object_Letter", typeof(GameObject))) as GameObject;
		letterObject.transform.parent = transform_Parent;
		letterObject.transform.localScale = Vector3.one;
		letterObject.transform.localPosition = Vector3.zero;
		letterObject.GetComponent<jLetterManager>().showLetterBox();
	}
	
	public void clickedButton_DataBackup()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		GameObject letterObject = Instantiate(Resources.Load("StartScene/Object_DataBackup", typeof(GameObject))) as GameObject;
		letterObject.transform.parent = transform_Parent;
		letterObject.transform.localScale = Vector3.one;
		letterObject.transform.localPosition = Vector3.zero;
		letterObject.GetComponent<jDataBackupManager>().showDataBackup();
	}
	
	public void clickedButton_DataRestore()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		GameObject letterObject = Instantiate(Resources.Load("StartScene/Object_DataBackup", typeof(GameObject))) as GameObject;
		letterObject.transform.parent = transform_Parent;
		letterObject.transform.localScale = Vector3.one;
		letterObject.transform.localPosition = Vector3.zero;
		letterObject.GetComponent<jDataBackupManager>().showDataRestore();
	}
	
	//IOS 구매정보 복원
	public void clickedButton_IAPRestore()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		IOSInAppPurchaseManager.Instance.RestorePurchases();
		jUserDefine.isIAPRestore = true;
	}
	
	
	
	public delegate void NameCallBack(string packet);
	
	private void nameCallBack(string packet) {
		
		JSONObject subject = new JSONObject(packet);
		
		if(subject == null || subject.GetField("code") == null) {
			Debug.LogError("Failed Result:" + packet);
			object_StartButton.GetComponent<BoxCollider2D>().enabled = true;
			return;
		} else {
			string code = subject.GetField("code").str;
			if(code.Equals("Y")) {
				MonoSingleton<jUserData>.inst.setName(Input_Name.value);
				MonoSingleton<jFadeIOManager>.inst.showFadeInOutWithScene(jUIManager.SCENELIST.scMain);
			} else {
				object_StartButton.GetComponent<BoxCollider2D>().enabled = true;
				MonoSingleton<jCommonManager>.inst.showSimplePopup(subject.GetField("desc").str,2f);
			}
		}
	}
	
	public IEnumerator NickNameVerification(NameCallBack callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", Input_Name.value);
		form.AddField("packageNm", jUserData.PACKAGE_NAME); //PackageName

		string url = "http://coupon.example/coupon/init/excuteRegUser.ctv";
        WWW www = new WWW(url, form);

        yield return www;
		
		Debug.Log("www.error : " + www.error);
		
		if(www.error != null)
		{
			object_StartButton.GetComponent<BoxCollider2D>().enabled = true;
			
			MonoSingleton<jCommonManager>.inst.showSimplePopup("인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.",2f);
			yield break;	
		}
		
		string encoding = System.Text.RegularExpressions.Regex.Unescape(www.text);
		callback(encoding);

	}
	
	public void clickedButton_Start()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		if(!MonoSingleton<jUserData>.inst.isExistName())
		{
			if(Input_Name.value.Length <= 0)
			{
				return;
			}
			
			object_StartButton.GetComponent<BoxCollider2D>().enabled = false;
			StartCoroutine(NickNameVerification(nameCallBack));
			
		}
		else
		{
			MonoSingleton<jFadeIOManager>.inst.showFadeInOutWithScene(jUIManager.SCENELIST.scMain);
		}
	}
	
	private void refreshButtonOnOff()
	{
		if(jUserDefine.isUsableSound_Bgm)
			button_OnOff[0].normalSprite = "btn_main_sound_on";
		else
			button_OnOff[0].normalSprite = "btn_main_sound_off";
		
		if(jUserDefine.isUsableSound_Sfx)
			button_OnOff[1].normalSprite = "btn_main_sound_on";
		else
			button_OnOff[1].normalSprite = "btn_main_sound_off";
		
		if(jUserDefine.isUsableEvent)
			button_OnOff[2].normalSprite = "btn_main_event_on";
		else
			button_OnOff[2].normalSprite = "btn_main_event_off";
		
		if(jUserDefine.isUsableGuide)
			button_OnOff[3].normalSprite = "btn_main_event_on";
		else
			button_OnOff[3].normalSprite = "btn_main_event_off";
	}
	
	public void clickedButton_Bgm(UIButton button)
	{
		if(jUserDefine.isUsableSound_Bgm)
		{
			jUserDefine.isUsableSound_Bgm = false;
			button.normalSprite = "btn_main_sound_off";
			MonoSingleton<jAudioManager>.inst.stopBgm();
		}
		else
		{
			jUserDefine.isUsableSound_Bgm = true;
			button.normalSprite = "btn_main_sound_on";
			MonoSingleton<jAudioManager>.inst.playBgm("Start");
		}
	}
	
	public void clickedButton_Sfx(UIButton button)
	{
		if(jUserDefine.isUsableSound_Sfx)
		{
			jUserDefine.isUsableSound_Sfx = false;
			button.normalSprite = "btn_main_sound_off";
		}
		else
		{
			jUserDefine.isUsableSound_Sfx = true;
			button.normalSprite = "btn_main_sound_on";
		}
	}
	
	public void clickedButton_Event(UIButton button)
	{
		if(jUserDefine.isUsableEvent)
		{
			jUserDefine.isUsableEvent = false;
			button.normalSprite = "btn_main_event_off";
		}
		else
		{
			jUserDefine.isUsableEvent = true;
			button.normalSprite = "btn_main_event_on";
		}
	}
	
	public void clickedButton_Guide(UIButton button)
	{
		if(jUserDefine.isUsableGuide)
		{
			jUserDefine.isUsableGuide = false;
			button.normalSprite = "btn_main_event_off";
		}
		else
		{
			jUserDefine.isUsableGuide = true;
			button.normalSprite = "btn_main_event_on";
		}
	}
	
	public void clickedButton_TouchToStart()
	{
		if(jUserDefine.isShowLoading)
		{
			return;
		}
		
		object_TouchToStart.SetActive(false);
		
		object_Title.SetActive(true);
		object_Loading.SetActive(true);
		object_Buttons.SetActive(false);
		
		jUserDefine.isShowLoading = true;
	}
	
	public void nameFieldChanged()
	{
		if(Input_Name.value.Length > 0)
		{
			object_StartButton.GetComponent<UIButton>().enabled = true;
			object_StartButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		}
		else
		{
			object_StartButton.GetComponent<UIButton>().enabled = false;
			object_StartButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		}
	}
	
	private void setBackground() {
		if(object_Bg.transform.childCount > 0) {
			foreach(Transform child in object_Bg.transform) {
				Destroy(child.gameObject);
			}
		}
		
		if(jUserDefine.backgroundIndex == 1) {
			GameObject bg1 = Instantiate(Resources.Load("BG/BG_Day", typeof(GameObject))) as GameObject;
			bg1.transform.parent = object_Bg.transform;
			bg1.transform.localScale = Vector3.one;
			bg1.transform.localPosition = Vector3.zero;
		}
		else
		{
			GameObject bg2 = Instantiate(Resources.Load("BG/BG_Night", typeof(GameObject))) as GameObject;
			bg2.transform.parent = object_Bg.transform;
			bg2.transform.localScale = Vector3.one;
			bg2.transform.localPosition = Vector3.zero;
		}
	}
	
	private void playPadak()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("padak");
		
		Invoke("playPadak", 2.5f);
	}
	
	public void setButtonLoginState()
	{
		Input_Name.gameObject.SetActive(false);
		object_RestoreButton.SetActive(false);
		object_IAPRestoreButton.SetActive(true);
		object_BackupButton.SetActive(true);
		object_StartButton.transform.localPosition = new Vector3(0, -110);
		object_StartButton.GetComponent<UIButton>().enabled = true;
		object_StartButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
	}
	
	public void setButtonLogoutState()
	{
		Input_Name.gameObject.SetActive(true);
		object_RestoreButton.SetActive(true);
		object_IAPRestoreButton.SetActive(false);
		object_BackupButton.SetActive(false);
		object_StartButton.transform.localPosition = new Vector3(0, -144);
		object_StartButton.GetComponent<UIButton>().enabled = false;
		object_StartButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
	}

    public void OnUserMenualBtn()
    {
        Application.OpenURL("http://admin.example/provision/provision.php?lang=ko");
    }
}
