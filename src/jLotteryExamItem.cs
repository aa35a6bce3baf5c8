/*
 * Shows one target fish in the lottery game with a row of stars, reset to unlit and then marked
 * one at a time from index 0 up.
 */
using UnityEngine;

public class jLotteryExamItem : MonoBehaviour {

	public UISprite		sprite_Exam;
	public GameObject[]	object_Star;

	int	currentStarCount	= 4;

	public void setExamItem(int examIndex) {
		sprite_Exam.spriteName = "fish"+examIndex;

		currentStarCount = object_Star.Length;
		for (int i=0; i<object_Star.Length; i++) {
			object_Star[i].GetComponent<UISprite>().spriteName = "p24_game_star_0";
		}
	}

	public void minusStar() {
		currentStarCount--;
		// With 4 stars the first call marks index 0 and the fourth index 3; more calls than stars
		// since setExamItem would go out of range.
		object_Star[object_Star.Length-1-currentStarCount].GetComponent<UISprite>().spriteName = "p24_game_star_1";
	}

}
