/*
 * Runs the timed reward of one pet, chosen by petIndex. Start loads the pet's level and per-level
 * data, picks the reward interval, and asks the server for its time; checkCallBack compares that
 * time with the claim time saved for this pet and schedules showRewardButton. The bubble is
 * claimed by clickedButton_Pet, from a tap or by Invoke six seconds later; saveCallBack then
 * grants the reward, saves the server time as the new claim time and schedules the next bubble.
 * Every failed request ends in showErrorMessage, which zeroes the timers of all pets through
 * jPetManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// One row of per-level pet data read from XML; this file reads only effect, as a reward amount for
/// pets 1 and 3 and as minutes between rewards for pets 2 and 4.
/// </summary>
public class PetData {
	public int level = 0;
	public int requestJewel = 0;
	public int requestBlackPearl = 0;
	public int effect = 0;
	public string desc = string.Empty;
}

public class jPet : MonoBehaviour {
	/// <summary>
	/// Prefix of the ES2 key that holds this pet's last claim time as a binary DateTime; petIndex
	/// is appended.
	/// </summary>
	private static string PetData_Time = "PetData_Time";
	
	/// <summary>
	/// Local clock time when the next bubble is due; refreshTimer counts down to it.
	/// </summary>
	private DateTime endTime;
	private bool isActiveReward = false;
	
	public int petIndex = 0;
	public int currentPetLevel = 0;
	
	public UISprite sprite_PetImage;
	public GameObject object_Etc;
	
	public ParticleSystem upgradePart;
	
	public ParticleSystem rewardPart;
	public GameObject object_Reward;
	public UILabel label_Reward;
	
	private List<PetData> Data_Pet;
	
	public GameObject object_Info;
	public UILabel label_Info_Title;
	public UILabel label_Info_Desc1;
	public UILabel label_Info_Desc2;
	
	/// <summary>
	/// Count of self-scheduled refreshTimer calls left; each call that finds it positive schedules
	/// one more and decrements it.
	/// </summary>
	private int fakeCount = 3;
	/// <summary>
	/// Seconds between rewards; Start replaces this default for pets 1 and 3, and for the others
	/// once they are owned.
	/// </summary>
	public int rewardTime = 1800;

	void Start () {
		Debug.LogError("Start");
		currentPetLevel = jPetManager.getPetLevel((jPetManager.PetType)petIndex);
		
		if (Data_Pet == null) {
			Data_Pet = XmlParser.Read<PetData>("PetData" + petIndex);
		}
		// Pets 1 and 3 wait a fixed 1200 seconds. Any other index uses effect minutes, so effect
		// 15 gives 900 seconds, and an unowned pet keeps the earlier value.
		if(petIndex == 1)
		{
			rewardTime = 1200;
		}
		else if(petIndex == 2)
		{
			if (currentPetLevel > 0) {
			    rewardTime = Data_Pet[currentPetLevel-1].effect*60;
		    }
		}else if(petIndex == 3)
		{
			rewardTime = 1200;
		}
		else{
			if (currentPetLevel > 0) {
			    rewardTime = Data_Pet[currentPetLevel-1].effect*60;
		    }
		}
		
		if (currentPetLevel > 0) {
			sprite_PetImage.gameObject.SetActive(true);
			if (object_Etc != null) {
				object_Etc.SetActive(true);
			}
			
			startTimer();
		} else {
			sprite_PetImage.gameObject.SetActive(false);
			if (object_Etc != null) {
				object_Etc.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// While disconnected, a tap reports the error and restarts every pet's timer. While a bubble
	/// is up, the tap claims it instead.
	/// </summary>
	public void clickedButton_Info() {
		
		if (jUserDefine.isNetworkDisconnected) {
			showErrorMessage();
			MonoSingleton<jMainManager>.inst.petManager.restartTimer();
			return;
		}
		
		if (isActiveReward) {
			clickedButton_Pet();
			return;
		}
		// The tap is ignored while the reward object is visible or the info animation is still
		// playing.
		if (object_Reward.activeSelf) {
			return;
		}
		if (gameObject.GetComponent<Animation>().IsPlaying("ShowRadarInfo")) {
			return;
		}

		checkServerConnection();
		
		setInfoData();
		gameObject.GetComponent<Animation>().PlayQueued("ShowRadarInfo");
		if (IsInvoking("refreshTimer")) {
			CancelInvoke("refreshTimer");
		}
		// Set before the first refresh, so a tap yields one immediate update plus three more at
		// one-second steps.
		fakeCount = 3;
		refreshTimer();
	}

	/// <summary>
	/// Uses the Minutes and Seconds parts, not totals, so hours are dropped: 1 h 5 min 3 s shows
	/// (05:03). A passed endTime gives negative parts, which are clamped to (00:00).
	/// </summary>
	void refreshTimer() {
		TimeSpan timer = endTime - DateTime.Now;
		double timemm = timer.Minutes;
		double timess = (endTime - DateTime.Now).Seconds;

		if (timemm < 0) {
			timemm = 0;
		}
		if (timess < 0) {
			timess = 0;
		}
		
		String timeInfo = "("+timemm.ToString("00")+":"+timess.ToString("00")+")";
		if(petIndex == 1)
		{
			label_Info_Title.text = "Lv."+currentPetLevel+" 돌핑 "+timeInfo;
		}else if(petIndex == 2)
		{
			label_Info_Title.text = "Lv."+currentPetLevel+" 후르티 "+timeInfo;
		}else if(petIndex == 3)
		{
			label_Info_Title.text = "Lv."+currentPetLevel+" 러버덕 "+timeInfo;
		}else if(petIndex == 4)
		{
			label_Info_Title.text = "Lv."+currentPetLevel+" 인어공주 "+timeInfo;
		}
		
		if (fakeCount > 0) {
			Invoke("refreshTimer", 1f);
			fakeCount--;
		}
	}

	/// <summary>
	/// Reads Data_Pet at level minus one, so it needs a level of at least 1.
	/// </summary>
	void setInfoData() {
		if (petIndex == 1) {
			label_Info_Desc1.text = "20분에 조개 껍대기 "+Data_Pet[currentPetLevel-1].effect+"개";
			label_Info_Desc2.text = string.Empty;
			
		} else if (petIndex == 2) {
			label_Info_Desc1.text = Data_Pet[currentPetLevel-1].effect+"분에 다금바리 1마리";
			label_Info_Desc2.text = string.Empty;
			
		} else if (petIndex == 3) {
			label_Info_Desc1.text = "20분에 흑진주 "+Data_Pet[currentPetLevel-1].effect+"개";
			label_Info_Desc2.text = string.Empty;
			
		} else if (petIndex == 4) {
			// Price of the fish at index min(bait level + 3, Fish_Index_Max) - 1, times 300 times
			// the boat level. Bait level 2 reads entry 4, and with price 100 and boat level 3 this
			// gives 90,000.
			long fishPrice = MonoSingleton<jFishAndMaterialData>.inst.getFishData()[Mathf.Min(MonoSingleton<jUserData>.inst.getBaitLevel()+3, jUserData.Fish_Index_Max) - 1].price;
			long sellPrice = fishPrice*(300*MonoSingleton<jUserData>.inst.getFishBoatLevel());
			label_Info_Desc1.text = Data_Pet[currentPetLevel-1].effect+"분에 한번 "+sellPrice.ToString("N0")+"베리";
			label_Info_Desc2.text = string.Empty;
		}
	}

	/// <summary>
	/// Acts only when the stored level has risen above the shown one. It shows the pet, plays the
	/// upgrade effect, updates the interval for pets 2 and 4, and raises a bubble at once in place
	/// of any pending one.
	/// </summary>
	public void refreshPet() {
		
		int curPetLv = jPetManager.getPetLevel((jPetManager.PetType)petIndex);
		if (curPetLv > currentPetLevel) {
			currentPetLevel = curPetLv;
			sprite_PetImage.gameObject.SetActive(true);
			if (object_Etc != null) {
				object_Etc.SetActive(true);
			}
			
			upgradePart.Play();
			
			if(petIndex == 2 || petIndex == 4)
			{
				if (currentPetLevel > 0) {
				    rewardTime = Data_Pet[currentPetLevel-1].effect*60;
				}
			}
			
			if (IsInvoking("showRewardButton")) {
				CancelInvoke("showRewardButton");
			}
			showRewardButton();			
		} 
	}

	public void clickedButton_Pet() {
		// Only a shown bubble is claimed. Clearing the flag first stops a second tap, or a tap on
		// the info button, from claiming again while the save request is pending.
		if (!isActiveReward) {
			return;
		}
		isActiveReward = false;
		if (IsInvoking("clickedButton_Pet")) {
			CancelInvoke("clickedButton_Pet");
		}

		MonoSingleton<jAudioManager>.inst.playSfx("bubble");
		
		gameObject.GetComponent<Animation>().Play("PetReward");
		if (rewardPart != null) {
			rewardPart.Play();
		}
		
		saveServerTime();
	}
	
	/// <summary>
	/// The label shows the reward for pets 1, 3 and 4; pet 2 leaves it unchanged.
	/// </summary>
	public void showRewardButton() {
		isActiveReward = true;
		MonoSingleton<jAudioManager>.inst.playSfx("catch");
		gameObject.GetComponent<Animation>().Play("PetBubble");
		
		if (petIndex == 1) {
			
			label_Reward.text = "+"+Data_Pet[currentPetLevel-1].effect;
			
		} else if (petIndex == 3) {
			label_Reward.text = "+"+Data_Pet[currentPetLevel-1].effect;
			
		} else if (petIndex == 4) {
			
			long fishPrice = MonoSingleton<jFishAndMaterialData>.inst.getFishData()[Mathf.Min(MonoSingleton<jUserData>.inst.getBaitLevel()+3, jUserData.Fish_Index_Max) - 1].price;
			long sellPrice = fishPrice*(300*MonoSingleton<jUserData>.inst.getFishBoatLevel());
			label_Reward.text = "+"+sellPrice.ToString("N0");
		}
		
		
		// Claims the bubble by itself if no tap comes within six seconds.
		Invoke("clickedButton_Pet", 6f);
	}

	public void startTimer() {
		Debug.LogError("startTimer");
		if (IsInvoking("showRewardButton")) {
			CancelInvoke("showRewardButton");
		}
		
		if (currentPetLevel > 0) {
			checkServerTime();
		}
	}
	
	public delegate void CallBack (string packet);
	
	/// <summary>
	/// Pausing cancels the pending bubble. Resuming re-reads the level and recomputes the schedule
	/// from the server clock and the saved claim time.
	/// </summary>
	void OnApplicationPause(bool pause) {     
        if(!pause) {        
			int curPetLv = jPetManager.getPetLevel((jPetManager.PetType)petIndex);
			if (curPetLv > 0) {
				sprite_PetImage.gameObject.SetActive(true);
			} else {
				sprite_PetImage.gameObject.SetActive(false);
			}
			
			if (IsInvoking("showRewardButton")) {
				CancelInvoke("showRewardButton");
			}
			if (curPetLv > 0) {
			    checkServerTime();
			}
        } else if (IsInvoking("showRewardButton")) {
			CancelInvoke("showRewardButton");
		}
    }
	
	
	private void checkServerConnection() {
		StartCoroutine(PurchaseVerification(connectionCallBack));
	}

	private void connectionCallBack(string packet) {
		JSONObject json = new JSONObject(packet);
		if (json == null) {
			showErrorMessage();
			return;
		}
		
		string code = json.GetField("code").str;

		if (code.Equals("Y")) {
			string desc = json.GetField("desc").str;
			if (desc == null) {
				showErrorMessage();
				return;
			}
		} else {
			showErrorMessage();
		}
	}
	
	
	private void saveServerTime() {
		StartCoroutine(PurchaseVerification(saveCallBack));
	}

	/// <summary>
	/// Pet 1 adds effect materials of type 1, pet 2 adds one fish at index Fish_Index_Max - 2, pet
	/// 3 adds effect black pearls, and pet 4 adds the computed gold.
	/// </summary>
	private void saveCallBack(string packet) {
		JSONObject json = new JSONObject(packet);
		if (json == null) {
			showErrorMessage();
			return;
		}
		
		string code = json.GetField("code").str;

		if (code.Equals("Y")) {
			string desc = json.GetField("desc").str;
			if (desc == null) {
				showErrorMessage();
				return;
			}
			
			if (petIndex == 1) {
			    MonoSingleton<jUserData>.inst.addMaterialCount(1, Data_Pet[currentPetLevel-1].effect, true);
			} else if (petIndex == 2) {
				MonoSingleton<jUserData>.inst.addFishCount(jUserData.Fish_Index_Max-2, 1);
			} else if (petIndex == 3) {
				MonoSingleton<jUserData>.inst.addBlackPearl(Data_Pet[currentPetLevel-1].effect);
			} else if (petIndex == 4) {
				long fishPrice = MonoSingleton<jFishAndMaterialData>.inst.getFishData()[Mathf.Min(MonoSingleton<jUserData>.inst.getBaitLevel()+3, jUserData.Fish_Index_Max) - 1].price;
				long sellPrice = fishPrice*(300*MonoSingleton<jUserData>.inst.getFishBoatLevel());
				MonoSingleton<jUserData>.inst.addGold(sellPrice, true);
			}
			
			// desc must match yyyy-MM-dd HH:mm:ss, or ParseExact throws.
			DateTime currentTime = DateTime.ParseExact(desc, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			Debug.Log("현재시간 저장 : "+currentTime.ToString());
			ES2.Save<long>(currentTime.ToBinary(),PetData_Time+petIndex);
			
			// The next bubble comes five seconds short of a full interval, so 1200 gives 1195
			// seconds.
			Invoke("showRewardButton", rewardTime-5);
			endTime = DateTime.Now.AddSeconds(rewardTime-5);
		} else {
			showErrorMessage();
		}
	}
	
	
	private void checkServerTime() {
		StartCoroutine(PurchaseVerification(checkCallBack));
	}

	private void checkCallBack(string packet) {
		JSONObject json = new JSONObject(packet);
		if (json == null) {
			showErrorMessage();
			return;
		}
		
		string code = json.GetField("code").str;

		if (code.Equals("Y")) {
			string desc = json.GetField("desc").str;
			if (desc == null) {
				showErrorMessage();
				return;
			}
			
			// A good reply clears the disconnected flag.
			if (jUserDefine.isNetworkDisconnected) {
				jUserDefine.isNetworkDisconnected = false;
			}
			
			DateTime checkTime = DateTime.ParseExact(desc, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			Debug.Log("체크 서버 시간 : "+checkTime.ToString());
			
			if (ES2.Exists(PetData_Time+petIndex)) {
				DateTime saveTime = DateTime.FromBinary(ES2.Load<long>(PetData_Time+petIndex));
				
				// Elapsed time is taken between two server times: saved 10:00:00 and now 10:15:00
				// give 900 seconds, so with rewardTime 1200 the bubble comes in 300 seconds. At
				// 1200 or more it shows at once.
				int pastSecond = (int)(checkTime - saveTime).TotalSeconds;
				if (pastSecond >= rewardTime) {
					showRewardButton();
					endTime = DateTime.Now;
				} else {
					Invoke("showRewardButton", (rewardTime-pastSecond));
					endTime = DateTime.Now.AddSeconds(rewardTime-pastSecond);
				}
			} else {
				// With no saved claim time, the current server time becomes the start and a full
				// interval is awaited.
				ES2.Save<long>(checkTime.ToBinary(),PetData_Time+petIndex);
				
				Invoke("showRewardButton", rewardTime);
				endTime = DateTime.Now.AddSeconds(rewardTime);
			}
		} else {
			showErrorMessage();
		}
	}
	
	public IEnumerator PurchaseVerification(CallBack callback) {
		string url = "http://fisherman.example/becomeFisherman/init/getCurrentTime.ctv";
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("www.error : "+www.error);

		if (www.error != null) {
			showErrorMessage();
			yield break;
		}

		string result = Regex.Unescape(www.text);
		callback(result);
		
	}
	
	/// <summary>
	/// Zeroes every pet's timer, so one pet's failed request stops all pending bubbles until the
	/// timers restart.
	/// </summary>
	private void showErrorMessage() {	
		jUserDefine.isNetworkDisconnected = true;
		
		MonoSingleton<jMainManager>.inst.petManager.setPetTimeZero();
		MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("인터넷에 연결할 수 없습니다.\n펫 보상이 정상적으로 동작하지 않을 수 있습니다..", jDripPopupManager.FaceType.FaceType_Angry, jDripPopupManager.DurationType.DurationType_Short, 0);
	}
	
	/// <summary>
	/// Sets endTime to now, so the info countdown reads (00:00); the bubble returns only after
	/// startTimer runs again.
	/// </summary>
	public void setTimeZero() {
		
		if (IsInvoking("showRewardButton")) {
			CancelInvoke("showRewardButton");
		}
		endTime = DateTime.Now;
	}
}
