/*
 * Plays the ShowRadarInfo animation on an info tap, ignoring taps while it is already playing.
 */
using UnityEngine;

public class jCaptain : MonoBehaviour {
	public void clickedButton_Info() {
		if(gameObject.GetComponent<Animation>().IsPlaying("ShowRadarInfo")) {
			return;
		} else {
			gameObject.GetComponent<Animation>().PlayQueued("ShowRadarInfo");
		}
	}
}
