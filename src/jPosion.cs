/*
 * Tracks one timed potion by posionIndex, whose end time is kept in ES2 under
 * jItemBagManager.Posion_Item_Time plus the index. Each action first gets the server time through
 * the item bag manager's posionVerification coroutine, started on that manager. setTimeCallBack
 * starts a fresh duration from the server time, addTimeCallBack extends the stored end time, and
 * checkCallBack restores the state on start and resume. hidePosionImage, scheduled with Invoke for
 * the remaining seconds, turns the potion off, and setPosionState switches the image, isUse and
 * the object name, then refreshes the item icons.
 */
using UnityEngine;
using System;
using System.Globalization;

public class jPosion : MonoBehaviour {
	public int posionIndex = 0;
	public GameObject object_PosionImage;
	public GameObject object_PosionInfo;
	
	public bool isUse = false;
	
	/// <summary>
	/// Minutes that one use grants before the office bonus.
	/// </summary>
	public int addTime;
	
	void Start() {
		checkPosion();
	}
	
	public void addPosionTime() {
		MonoSingleton<jMainManager>.inst.itemBagManager.StartCoroutine(MonoSingleton<jMainManager>.inst.itemBagManager.posionVerification(addTimeCallBack));
	}
	public void setPosionTime() {
		MonoSingleton<jMainManager>.inst.itemBagManager.StartCoroutine(MonoSingleton<jMainManager>.inst.itemBagManager.posionVerification(setTimeCallBack));
	}
	
	private void addTimeCallBack(string packet) {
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
			
			int localTime = addTime;
			// Office item 5 at levels 1 to 3 scales the minutes by 1.3, 1.6 or 2, truncated, so 25
			// at level 1 gives 32.
			if (jUserDefine.OfficeItemLevel[5] > 0) {
				float[] addTimeArray = new float[] {1.3f, 1.6f, 2};
				localTime = (int)(addTime*addTimeArray[jUserDefine.OfficeItemLevel[5]-1]);
			}
			
			DateTime currentTime = DateTime.ParseExact(desc, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			DateTime beforeDate = MonoSingleton<jMainManager>.inst.itemBagManager.getEndTime(posionIndex);
			// Adding extends the stored end, not the server time: end 10:30, server 10:10 and 48
			// minutes give 11:18, hidden in 68 minutes.
			DateTime endDate = beforeDate.AddMinutes(localTime);
			ES2.Save<long>(endDate.ToBinary(), jItemBagManager.Posion_Item_Time+posionIndex);
			setPosionState(true);
			
			if (IsInvoking("hidePosionImage")) {
				CancelInvoke("hidePosionImage");
			}
			int overTime = (int)(endDate - currentTime).TotalSeconds;
			Invoke("hidePosionImage", overTime);
			
			MonoSingleton<jMainManager>.inst.itemBagManager.posionItemUsed(posionIndex);
		} else {
			showErrorMessage();
		}
	}
	
	private void setTimeCallBack(string packet) {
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
			
			Debug.Log("addTime : "+addTime);
			int localTime = addTime;
			if (jUserDefine.OfficeItemLevel[5] > 0) {
				float[] addTimeArray = new float[] {1.3f, 1.6f, 2};
				localTime = (int)(addTime*addTimeArray[jUserDefine.OfficeItemLevel[5]-1]);
			}
			
			Debug.Log("OfficeItemLevel : " + jUserDefine.OfficeItemLevel[5]);
			
			
			DateTime currentTime = DateTime.ParseExact(desc, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			// A fresh use counts from the server time, and the hide is scheduled after the full
			// localTime, in seconds.
			DateTime endDate = currentTime.AddMinutes(localTime);
			Debug.Log("serverTime : "+currentTime.ToLongTimeString());
			Debug.Log("endDate_ : "+endDate.ToLongTimeString());
			
			ES2.Save<long>(endDate.ToBinary(), jItemBagManager.Posion_Item_Time+posionIndex);
			setPosionState(true);
			
			if (IsInvoking("hidePosionImage")) {
				CancelInvoke("hidePosionImage");
			}
			Invoke("hidePosionImage", localTime*60);
			
			MonoSingleton<jMainManager>.inst.itemBagManager.posionItemUsed(posionIndex);
		} else {
			showErrorMessage();
		}
	}

	/// <summary>
	/// Potion 3 also drops the green effect, and potion 4 refreshes the fishery percentage.
	/// </summary>
	public void hidePosionImage() {
		setPosionState(false);
		
		if (posionIndex == 3) {
			MonoSingleton<jMainManager>.inst.fisherManManager.setGreenPosionEffect(false);
		} else if (posionIndex == 4) {
			MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
		}
	}
	
	public void checkPosion() {
		// An unused potion is hidden at once, without a server request.
		if (!MonoSingleton<jMainManager>.inst.itemBagManager.getUsingItem(posionIndex)) {
			hidePosionImage();
			return;
		}
		
		MonoSingleton<jMainManager>.inst.itemBagManager.StartCoroutine(MonoSingleton<jMainManager>.inst.itemBagManager.posionVerification(checkCallBack));
	}
	
	private void checkCallBack(string packet) {
		// Cancelled first so a resume does not leave two hides pending. A failed reply then leaves
		// the image as it is.
		if (IsInvoking("hidePosionImage")) {
			CancelInvoke("hidePosionImage");
		}
		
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
			
			DateTime currentTime = DateTime.ParseExact(desc, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			
			DateTime endDate = MonoSingleton<jMainManager>.inst.itemBagManager.getEndTime(posionIndex);
			Debug.Log("포션 : "+posionIndex+", 불러온 시간 : "+currentTime.ToString());
			
			// Seconds left against the server time: end 10:30:00 and server 10:29:30 give 30. A
			// negative value means expired, and only setPosionState runs, leaving the potion 3 and
			// 4 effects untouched.
			int overTime = (int)(endDate - currentTime).TotalSeconds;
			if (overTime >= 0) {
				Debug.Log("남은 시간 : "+overTime);
			    Invoke("hidePosionImage", overTime);
				setPosionState(true);
				if (posionIndex == 3) {
					MonoSingleton<jMainManager>.inst.fisherManManager.setGreenPosionEffect(true);
				} else if (posionIndex == 4) {
					MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
				}
			} else {
				setPosionState(false);
			}
		} else {
			showErrorMessage();
		}
	}
	
	public void setPosionState(bool usable) {
		if (usable) {
			object_PosionImage.SetActive(true);
			isUse = true;
			// In use, the name carries the index, as Object_Posion_03; unused, it carries the
			// index plus 10, as Object_Posion_13.
			gameObject.name = "Object_Posion_"+posionIndex.ToString("00");
			
		} else {
			object_PosionImage.SetActive(false);
			object_PosionInfo.SetActive(false);
			isUse = false;
			gameObject.name = "Object_Posion_"+(posionIndex+10).ToString("00");
		}
		
		MonoSingleton<jMainManager>.inst.itemBagManager.refreshItemIcon();
	}
	
	private void showErrorMessage() {
		MonoSingleton<jMainManager>.inst.itemBagManager.showErrorMessage();
	}
	
	void OnApplicationPause(bool pause) {
		// Pausing drops the pending hide; resuming rechecks the end time against the server.
		if (!pause) {
			checkPosion();
		} else {
			if (IsInvoking("hidePosionImage")) {
				CancelInvoke("hidePosionImage");
			}
		}
	}
}
