/*
 * Marks the button visible for a given time, then clears the flag through a scheduled Invoke.
 */
using UnityEngine;

public class jSkillButton : MonoBehaviour {
    public int index;
	public bool isVisible;
	public float time_;
	public GameObject sprite_Info;

	void OnEnable()
    {
		sprite_Info.SetActive(false);
	}

	public void setTimer(float remainTime)
    {
		isVisible = true;
		time_ = remainTime;
		// Cancelling first restarts the countdown, so an earlier timer cannot hide the button
		// early.
		CancelInvoke("hideButton");
		Invoke("hideButton", remainTime);
    }

	void hideButton()
    {
		isVisible = false;
    }
}
