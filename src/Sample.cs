/*
 * Demo component that logs every point amount delivered through Event_OfferwallSuccess and draws
 * four buttons that open the offerwalls. Its subscription is also what lets GivePointForUser
 * return true.
 */
using UnityEngine;

public class Sample : MonoBehaviour 
{
    void Start()
    {
        
    }

	void Update()
	{

	}

	void OnEnable() {
		BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
	}

	void OnDisable()
	{
		BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
	}

	private void OfferwallSuccess(int point)
	{
		Debug.Log("give point : " + point);
	}

    void OnGUI()
    {
        // Buttons are half the screen wide and a tenth high, centered horizontally and stacked
        // from the top; e.g. on 1080x1920 each is 540x192 at x=270.
        float width = Screen.width / 2;
        float height = Screen.height / 10;

        if(GUI.Button(new Rect(width / 2, 0, width, height), "Offerwall 1")) {
            BecomeOfferwallAds.Instance.showOfferwall_FreeCharge1();
        }

		if(GUI.Button(new Rect(width / 2, height, width, height), "Offerwall 2")) {
            BecomeOfferwallAds.Instance.showOfferwall_FreeCharge2();
        }

		if(GUI.Button(new Rect(width / 2, height * 2, width, height), "Offerwall 3")) {
            BecomeOfferwallAds.Instance.showOfferwall_FreeCharge3();
        }

		if(GUI.Button(new Rect(width / 2, height * 3, width, height), "Offerwall 4")) {
            BecomeOfferwallAds.Instance.showOfferwall_FreeCharge4();
        }
    }
}
