using UnityEngine;

/// <summary>
/// Root of CommonScene/Object_CouponQuiz. The player types a quiz answer; a right, unused one pays
/// its jewels and closes the popup, anything else is refused with a message and the popup stays.
/// </summary>
public class jCouponQuizPopupManager : MonoBehaviour
{
	public UIInput input_Answer;
	public UILabel label_Ment;

	void Start()
	{
		label_Ment.text = "퀴즈의 정답을 입력해주세요.";
	}

	public void clickedButton_Ok()
	{
		int jewel;
		jCouponQuizManager.CouponResult result = MonoSingleton<jCouponQuizManager>.inst.useCoupon(input_Answer.value, out jewel);

		if (result == jCouponQuizManager.CouponResult.CouponResult_Ok)
		{
			// No refresh from jUserData, which would reach the main screen from the start screen.
			MonoSingleton<jUserData>.inst.addJewel(jewel, false);
			if (jUIManager.inst.cur_scene == jUIManager.SCENELIST.scMain)
			{
				jMainManager.inst.refreshData_Jewel();
			}

			MonoSingleton<jCommonManager>.inst.showSimplePopup("정답입니다! 보석 " + jewel + "개를 획득하였습니다.", 2f);
			hideCouponQuiz();
			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx("lack");

		if (result == jCouponQuizManager.CouponResult.CouponResult_Empty)
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup("정답을 입력해주세요.", 2f);
		}
		else if (result == jCouponQuizManager.CouponResult.CouponResult_Used)
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup("이미 사용한 쿠폰입니다.", 2f);
		}
		else
		{
			MonoSingleton<jCommonManager>.inst.showSimplePopup("정답이 아닙니다.", 2f);
		}
		input_Answer.value = string.Empty;
	}

	/// <summary>
	/// The main screen played an event when the popup opened, so closing it there ends the event.
	/// </summary>
	public void hideCouponQuiz()
	{
		if (jUIManager.inst.cur_scene == jUIManager.SCENELIST.scMain)
		{
			MonoSingleton<jMainManager>.inst.eventEnd();
		}

		Destroy(gameObject);
	}

	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		hideCouponQuiz();
	}
}
