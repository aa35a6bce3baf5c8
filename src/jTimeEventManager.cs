using UnityEngine;
using System;
using System.Collections;

public class jTimeEventManager : MonoSingleton<jTimeEventManager> 
{
	public static string ServerURL_TimeEvent = "http://coupon.example/coupon/event/excuteChkEvent.ctv";
	
	public delegate void EventCallBack(string packet);

	public void checkTimeEvent()
	{
		StartCoroutine(TimeEventVerification(ServerURL_TimeEvent, TimeEventCallback));
	}
	
	public IEnumerator TimeEventVerification(string url, EventCallBack callback)
	{
		WWW www = new WWW(url);
		yield return www;

		Debug.Log("www.error : " + www.error);
		
		if(www.error != null)
		{			
			yield break;
		}
			
		string encoding = System.Text.RegularExpressions.Regex.Unescape(www.text);
		callback(encoding);
	}
	
	private void TimeEventCallback(string packet)
	{
		JSONObject subject = new JSONObject(packet);
		
		if(subject == null) {
			Debug.LogError("Failed Result:" + packet);
			return;
		} else {
			string code = subject.GetField("code").str;
			if(code == null)
				return;
			
			if(code.Equals("Y")) {
				JSONObject data = subject.GetField("data");
				if(data == null)
					return;
				
				string eventKey = data.GetField("eventKey").str;
				if(eventKey == null)
					return;
				
				Debug.LogError("TimeEvent Key : " + eventKey);
				
				string lastTimeEventKey = MonoSingleton<jUserData>.inst.getLastTimeEventKey();
				if(lastTimeEventKey.Equals(eventKey))
				{
					//처리했던 이벤트 키
					return;
				}
				MonoSingleton<jUserData>.inst.setLastTimeEventKey(eventKey);
				
				JSONObject jsonCompensation = data.GetField("compensation");
				
				System.Collections.Generic.List<string> keys = jsonCompensation.keys;
		
				if(keys.Count > 0) {
					string compensText = "접속 이벤트 보상";
					for(int i=0; i<keys.Count; i++) {
						Debug.LogError(keys[i]);
						
						string value = jsonCompensation.GetField(keys[i]).str;
						int count = int.Parse(value);
						if(count > 0) {
							compensText += "\n" + rewardTimeEvent(int.Parse(keys[i]), count);
						}
					}
					
					MonoSingleton<jCommonManager>.inst.showSimplePopup(compensText, 4f);
					if(MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
					{
						MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
					}
				}
				
			}
		}
			
		Debug.LogError(subject.GetField("desc").str);
	}

	private string rewardTimeEvent(int index, int count)
	{
		//item_GoldUp, item_JewelUp, item_BPJewelUp, item_LottoUp, item_RedPotionUp, item_BluePotionUp, item_GreenPotionUp, item_EndlessPotionUp
		
		string itemName = string.Empty;
		switch(index)
		{
		case 1://item_GoldUp
			MonoSingleton<jUserData>.inst.addGold(count);		
			itemName = (count).ToString("N0") + "베리";			
			break;
		case 2://item_JewelUp
			MonoSingleton<jUserData>.inst.addJewel(count);	
			itemName = "보석 " + count + "개";
			break;
		case 3://item_BPJewelUp
			MonoSingleton<jUserData>.inst.addBlackPearl(count);
			itemName = "흑진주 " + count + "개";
			break;
		case 4://item_LottoUp
			MonoSingleton<jUserData>.inst.addLottery(count);
			itemName = "복권 " + count + "개";
			break;
		case 5://item_RedPotionUp
			MonoSingleton<jUserData>.inst.addPosion(1, count);	
			itemName = "빨간물약 " + count + "개";
			break;
		case 6://item_BluePotionUp
			MonoSingleton<jUserData>.inst.addPosion(2, count);	
			itemName = "파란물약 " + count + "개";
			break;
		case 7://item_GreenPotionUp
			MonoSingleton<jUserData>.inst.addPosion(3, count);		
			itemName = "초록물약 " + count + "개";
			break;
		case 8:	//item_EndlessPotionUp
			MonoSingleton<jUserData>.inst.addPosion(4, count);	
			itemName = "무한의 물약 " + count + "개";
			break;
		}
		return itemName;
	}
}
