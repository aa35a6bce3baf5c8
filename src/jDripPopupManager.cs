/*
 * Shows short messages in a drip popup with a face sprite, playing a short or long show animation
 * either at once or after a delay. Every show hides the coupon quiz button, so callers who want it
 * call showCouponQuizButton afterwards. isActive reports whether the popup background is visible.
 */
using UnityEngine;

public class jDripPopupManager : MonoBehaviour {
	public enum DurationType {
		DurationType_Short,
		DurationType_Long,
	}
	
	public enum FaceType {
		FaceType_Default,
		FaceType_Angry,
		FaceType_Pleasure,
	}
	
	public GameObject object_DripPopup;
	public UILabel label_Ment;
	public UISprite sprite_Face;
	public GameObject sprite_Bg;
	
    // 쿠폰퀴즈로
    public GameObject button_CouponQuiz;
    
	public bool isActive {
		get {
			return sprite_Bg.activeSelf;
		}
	}
	
	public void showDripPopup(string ment, FaceType faceType, DurationType DurationType = DurationType.DurationType_Short, float delay = 0.0f) {
        button_CouponQuiz.SetActive(false);

        label_Ment.text = ment;
        // The sprite name uses the enum's number; for example, FaceType_Pleasure gives fm0_face2.
        sprite_Face.spriteName = "fm0_face" + (int)faceType;
		
		if(delay > 0) {
			// Text and face are set now, but the delayed path always plays the long animation,
			// whatever DurationType was passed.
			Invoke("showDripPopup_Delayed", delay);
		} else {
			// Turning the popup off and on again restarts it, so a message that arrives while
			// another is showing replays from the start.
			object_DripPopup.SetActive(false);
			object_DripPopup.SetActive(true);

			if(DurationType == DurationType.DurationType_Long) {
                object_DripPopup.GetComponent<Animation>().Play("ShowDripPopup_Long");
			} else {
				object_DripPopup.GetComponent<Animation>().Play("ShowDripPopup_Short");
			}
		}
	}
	
	public void hideDripPopup() {
		object_DripPopup.SetActive(false);
	}
	
    public void clickedButton_CouponQuiz() {
		jCommonManager.inst.showCouponQuiz();
	}
	
	public void showCouponQuizButton () {
		button_CouponQuiz.SetActive(true);
	}
	
	public void showDripPopup_Delayed() {
		object_DripPopup.SetActive(false);
        
		object_DripPopup.SetActive(true);
        object_DripPopup.GetComponent<Animation>().Play("ShowDripPopup_Long");
	}
}
