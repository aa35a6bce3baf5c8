/*
 * Shows one of two mutually exclusive marks over a quest button, or neither, and plays an alert
 * sound only when a mark turns on from hidden.
 */
using UnityEngine;

public class jQuestButton : MonoBehaviour 
{
	public GameObject object_QuestionMark;
	public GameObject object_ExclamationMark;

	public void showQuestionMark()
	{
		// Checking the current state first keeps repeated refreshes from replaying the sound.
		if (object_QuestionMark.activeSelf == false)
		{
			jAudioManager.inst.playSfx("alert");
		}
		object_QuestionMark.SetActive(true);
		object_ExclamationMark.SetActive(false);
	}

	public void showExclamationMark()
	{
		if (object_ExclamationMark.activeSelf == false)
		{
			jAudioManager.inst.playSfx("alert");
		}
		object_QuestionMark.SetActive(false);
		object_ExclamationMark.SetActive(true);
	}

	public void hideAllMarks()
	{
		object_QuestionMark.SetActive(false);
		object_ExclamationMark.SetActive(false);
	}
}
