/*
 * Opens the store page for a review, and once the app resumes after that, marks the review as
 * shown and removes the popup.
 */
using UnityEngine;

public class jReviewManager : MonoBehaviour 
{
	private bool isWriteReview_ = false;

    void OnApplicationPause(bool isPause)
	{
		// Only a resume after the OK button counts as a review; other pauses are ignored.
		if (isPause == false && isWriteReview_ == true)
		{
			jUserData.inst.setShownReview(true);

			Destroy(gameObject);
		}
	}

	public void ClickedButton_reviewOk()
	{
		isWriteReview_ = true;

		jMainManager.inst.dripPopupManager.hideDripPopup();

		string appPackageName = "https://play.google.com/store/apps/details?id=com.example.bigfisherman";
		Application.OpenURL(appPackageName);
	}

	public void ClickedButton_reviewCancel()
	{
		Destroy(gameObject);
	}
}
