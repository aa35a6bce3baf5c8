/*
 * Switches a puzzle tab button between its selected and off sprites and shows its completion
 * percentage as text.
 */
using UnityEngine;

public class jPuzzleTabButton : MonoBehaviour 
{
	public UILabel label_Percent;

	public void setActiveButton(bool isActive)
	{
		if (isActive == true)
		{
			gameObject.GetComponent<UISprite>().spriteName = "btn_p19_tap_sel";
			// normalSprite is set too, so the button's normal state uses the same sprite as the
			// one just applied.
			gameObject.GetComponent<UIButton>().normalSprite = "btn_p19_tap_sel";
		}

		else
		{
			gameObject.GetComponent<UISprite>().spriteName = "btn_p19_tap_off";
			gameObject.GetComponent<UIButton>().normalSprite = "btn_p19_tap_off";
		}
	}

	public void setPercent(int percent_)
	{
		label_Percent.text = percent_ + "%";
	}
}
