using UnityEngine;
using System.Collections;

/// <summary>
/// Counts down, on the event shop's video blind, the time left until the next free potion. At zero
/// the event shop checks the saved time again and lifts the blind once that time has come.
/// </summary>
public class jVideoAdTimer : MonoBehaviour {

	public UILabel	label_Timer;

	private int		remainTime_;

	public void startTimer(double seconds) {

		// Rounded up, so a countdown always lasts at least one second and never shows 00:00 while
		// time is left.
		remainTime_ = (int)System.Math.Ceiling(seconds);

		StopCoroutine("countDown");
		StartCoroutine("countDown");
	}

	IEnumerator countDown() {

		while (remainTime_ > 0) {
			// Shown as mm:ss. Example: 1805 seconds reads 30:05.
			label_Timer.text = (remainTime_/60).ToString("00") + ":" + (remainTime_%60).ToString("00");

			yield return new WaitForSeconds(1f);
			remainTime_--;
		}

		label_Timer.text = "00:00";

		jEventManager manager = FindObjectOfType(typeof(jEventManager)) as jEventManager;
		if (manager != null) {
			manager.refreshVideoAd();
		}
	}
}
