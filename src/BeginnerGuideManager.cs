/*
 * Schedules repeating hint messages in the drip popup. showGuideMent loads the hint list once and
 * arms a random 60 to 80 second timer. playGuideMent shows either a coupon quiz question or a
 * random hint, then arms the timer again. stopGuideMent cancels the pending timer. The loop keeps
 * going until stopGuideMent is called, even on ticks where a dialogue, an event or another drip
 * popup keeps the message from showing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuideMent {
	public int index = 0;
	public string ment = string.Empty;
}

public class jBeginnerGuideManager : MonoBehaviour {
	List<GuideMent> guideMent = null;
	
	/// <summary>
	/// Seconds between hints; both bounds are passed to the float Random.Range, which can return
	/// either end.
	/// </summary>
	private float delay_min = 60f;
	private float delay_max = 80f;
	
	public void showGuideMent() {
		if(!jUserDefine.isUsableGuide) {
			return;
		}
		
		if(guideMent == null) {
			guideMent = XmlParser.Read<GuideMent>("BiginnerGuideMent");
		}
		
		Invoke("playGuideMent", UnityEngine.Random.Range(delay_min, delay_max));
	}
	
	public void stopGuideMent() {
		if(IsInvoking("playGuideMent")) {
			CancelInvoke("playGuideMent");
		}
	}
	
	private void playGuideMent() {
		if(!jDialogueManager.inst.isActive && !jUserDefine.isPlayingEvent && !jMainManager.inst.dripPopupManager.isActive) {
			string _strGuildMent = string.Empty;
			bool _bQuiz = false;
			// One tick in four tries the quiz, since the integer Random.Range(0, 4) returns 0 to
			// 3. An empty quiz question falls back to a regular hint.
			if(UnityEngine.Random.Range(0, 4) == 0) {
				string _strQuiz = jCouponQuizManager.inst.getCouponQuizQuestion();
				if(_strQuiz.Length > 0) {
					_strGuildMent = "[ff0000]"+_strQuiz+"[-]";
					_bQuiz = true;
				} else {
					_strGuildMent = guideMent[ UnityEngine.Random.Range(0, guideMent.Count)].ment;
				}
			} else {
				_strGuildMent = guideMent[ UnityEngine.Random.Range(0, guideMent.Count)].ment;
			}
            
			jMainManager.inst.dripPopupManager.showDripPopup(_strGuildMent, jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Long);
			
			// The quiz button is shown after showDripPopup because showDripPopup hides it each
			// time.
			if(_bQuiz) {
				jMainManager.inst.dripPopupManager.showCouponQuizButton();	
			}
			
			jAudioManager.inst.playSfx("drip");
		}
		
		Invoke("playGuideMent", UnityEngine.Random.Range(delay_min, delay_max));
	}
}
