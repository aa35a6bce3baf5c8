/*
 * Drives a puzzle popup that has one tab and one tab button per puzzle, numbered from 1.
 * showPuzzle writes each button's percentage from the stored piece count and then calls showTab.
 * showTab shows the chosen tab, tints its unlocked pieces white, and sets the reward labels,
 * blind, completion mark and reward button pulse. Ten pieces finish a puzzle, so the percentage is
 * count * 10. The selected tab is remembered, so the reward and open-animation handlers act on the
 * puzzle currently shown.
 */
using UnityEngine;

public class jPuzzleManager : MonoBehaviour 
{
	/// <summary>
	/// Parallel to object_puzzleButton: tab n sits at element n-1, and its pieces are children
	/// named after the tab with the suffixes "_1", "_2" and so on.
	/// </summary>
	public GameObject[] object_puzzleTab;
	public jPuzzleTabButton[] object_puzzleButton;
	public UILabel label_RewardState;
	public UILabel label_Reward;
	public GameObject object_Blind;
	public GameObject object_Complete;
	public GameObject object_RewardButton;

	/// <summary>
	/// One-based tab number, so every array lookup subtracts 1.
	/// </summary>
	private int selectedTabIndex;

	public void showPuzzle(int tabIndex)
	{
		for (int i = 0; i < object_puzzleButton.Length; i++)
		{
			// Puzzle ids are one-based, so button i shows puzzle i+1; for example, 7 pieces shows
			// 70%.
			int puzzleCount = jUserData.inst.getPuzzleCount(i + 1);
			object_puzzleButton[i].setPercent(puzzleCount * 10);
		}

		showTab(tabIndex);
	}

	public void clickedButton_Close()
	{
		jAudioManager.inst.playButtonSfx();

		closePuzzle();
	}

	public void closePuzzle()
	{
		Destroy(gameObject);
	}

	public void refreshPercent()
	{
	}

	public void showTab(int tabIndex)
	{
		selectedTabIndex = tabIndex;

		for (int i = 0; i < object_puzzleButton.Length; i++)
		{
			if ((i + 1) == selectedTabIndex)
			{
				object_puzzleButton[i].setActiveButton(true);
				object_puzzleTab[i].SetActive(true);
			}

			else
			{
				object_puzzleButton[i].setActiveButton(false);
				object_puzzleTab[i].SetActive(false);
			}
		}

		int puzzleCount = jUserData.inst.getPuzzleCount(selectedTabIndex);

		// Pieces 1 to puzzleCount are turned white and the rest keep their scene colour; a count
		// of 3 lights the children "_1" to "_3".
		for (int i = 0; i < puzzleCount; i++)
		{
			GameObject puzzle = object_puzzleTab[selectedTabIndex - 1].transform.Find(object_puzzleTab[selectedTabIndex - 1].name + "_" + (i + 1)).gameObject;
			puzzle.GetComponent<UISprite>().color = Color.white;
		}

		label_RewardState.text = "퍼즐 " + (puzzleCount * 10) + "% 완료";
		label_Reward.text = jUserData.Puzzle_Reward_Jewel[selectedTabIndex - 1] + "개";

		// Below ten pieces the reward is locked: the blind covers it, and the pulse stops with its
		// scale reset to 1 so it doesn't freeze mid-pulse.
		if (puzzleCount < 10)
		{
			label_RewardState.color = new Color(0.8f, 0.8f, 0.8f);

			object_Blind.SetActive(true);
			object_Complete.SetActive(false);
			object_RewardButton.GetComponent<TweenScale>().enabled = false;
			object_RewardButton.transform.localScale = Vector3.one;
		}

		else
		{
			label_RewardState.color = new Color(1f, 1f, 0f);

			object_Blind.SetActive(false);

			// Once the puzzle is finished, a claimed reward shows the complete mark, and an
			// unclaimed one makes the button pulse.
			if (jUserData.inst.getPuzzleRewardState(selectedTabIndex))
			{
				object_Complete.SetActive(true);
				object_RewardButton.GetComponent<TweenScale>().enabled = false;
				object_RewardButton.transform.localScale = Vector3.one;
			}

			else
			{
				object_Complete.SetActive(false);
				object_RewardButton.GetComponent<TweenScale>().enabled = true;
			}
		}
	}

	public void showOpenAnimation(int index)
	{
		// index is a one-based piece number within the selected tab; enabling its TweenColor
		// starts that piece's reveal.
		GameObject puzzle = object_puzzleTab[selectedTabIndex - 1].transform.Find(object_puzzleTab[selectedTabIndex - 1].name + "_" + index).gameObject;
		if (puzzle != null)
		{
			puzzle.GetComponent<TweenColor>().enabled = true;
		}
	}

	public void clickedButton_Tab(GameObject button)
	{
		jAudioManager.inst.playButtonSfx();

		// The tab number comes from the last character of the button name, so names must end in a
		// single digit; "Tab_2" opens tab 2.
		int index = int.Parse(button.name.Substring(button.name.Length - 1, 1));
		showTab(index);
	}

	public void clickedButton_Reward()
	{
		// The reward is looked up by tab - 1 and marked as claimed right after the jewels are
		// added.
		int rewardJewel = jUserData.Puzzle_Reward_Jewel[selectedTabIndex - 1];
		jUserData.inst.addJewel(rewardJewel, true);
		jUserData.inst.setPuzzleRewardState(selectedTabIndex);

		jMainManager.inst.dripPopupManager.showDripPopup("보상으로 보석 " + rewardJewel + "개를 지급받았습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);

		object_Blind.SetActive(false);
		object_Complete.SetActive(true);
		object_RewardButton.GetComponent<TweenScale>().enabled = false;
		object_RewardButton.transform.localScale = Vector3.one;
	}
}
