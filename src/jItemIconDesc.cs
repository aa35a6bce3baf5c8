/*
 * Shows one potion's remaining time as a countdown label while the object is enabled, reading the
 * saved end time once on enable and ticking it down each second.
 */
using UnityEngine;
using System.Collections;

public class jItemIconDesc : MonoBehaviour {
	public int itemIndex;

	public UILabel	label_Timer;

	IEnumerator countDown() {

		if (!MonoSingleton<jMainManager>.inst.itemBagManager.getUsingItem(itemIndex)) {
			yield break;
		}
		int remainTime_ = (int)MonoSingleton<jMainManager>.inst.itemBagManager.getRemainTime(itemIndex);

		while (remainTime_ > 0) {
			// E.g. 3725 seconds shows (01:02:05).
			label_Timer.text = "("+(remainTime_/60/60).ToString("00")+":"+(remainTime_/60%60).ToString("00")+":"+(remainTime_%60).ToString("00") +")";

			// Counted locally after the first read, so the label only re-syncs with the saved end
			// time when re-enabled.
			remainTime_--;
			yield return new WaitForSeconds(1f);
		}
		
		
	}
	
	void OnEnable() {
		
		// Started by name so OnDisable can stop it by the same name.
		StartCoroutine("countDown");

		
	}
	void OnDisable() {
		
		StopCoroutine("countDown");
		
	}
}
