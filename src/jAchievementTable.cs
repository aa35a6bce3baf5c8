using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Achievement list popup. One row per achievement, named "item_Achievement_" plus its two-digit
/// index, with the title and the count against the goal; a reached row opens the share popup.
/// </summary>
public class jAchievementTable : MonoBehaviour
{
	public UIGrid grid_Items;
	public UILabel label_Reached;

	private List<AchievementData> achievementData;

	public void showAchievementTable(List<AchievementData> list)
	{
		achievementData = list;

		int[] counts = MonoSingleton<jAchievementManager>.inst.achievementCount;
		int[] states = MonoSingleton<jAchievementManager>.inst.achievementState;
		int reached = 0;

		UnityEngine.Object obj = Resources.Load("CommonScene/Item_Achievement", typeof(GameObject));

		for (int i = 0; i < achievementData.Count; i++)
		{
			AchievementData data = achievementData[i];

			GameObject item_Instance = Instantiate(obj) as GameObject;
			item_Instance.transform.parent = grid_Items.transform;
			item_Instance.transform.localScale = Vector3.one;
			// clickedButton_Item reads the index back from the last two characters.
			item_Instance.name = "item_Achievement_" + (i+1).ToString("00");

			item_Instance.transform.Find("Label_Title").GetComponent<UILabel>().text = data.title;

			// The count is capped at the goal, so a reached row reads "goal/goal".
			string count = Mathf.Min(counts[data.type], data.goal).ToString("N0") + "/" + data.goal.ToString("N0");
			if (states[i] > 0)
			{
				count += " 달성";
				reached++;
			}
			item_Instance.transform.Find("Label_Count").GetComponent<UILabel>().text = count;

			EventDelegate.Parameter parameter = new EventDelegate.Parameter();
			parameter.obj = item_Instance;
			parameter.expectedType = typeof(GameObject);

			EventDelegate eventDelegate = new EventDelegate(this, "clickedButton_Item");
			eventDelegate.parameters[0] = parameter;

			EventDelegate.Add(item_Instance.GetComponent<UIButton>().onClick, eventDelegate);
		}

		grid_Items.repositionNow = true;

		label_Reached.text = "달성 " + reached + "/" + achievementData.Count;
	}

	/// <summary>
	/// Only a reached achievement opens the share popup; any other row plays the lack sound.
	/// </summary>
	public void clickedButton_Item(GameObject button)
	{
		int index = int.Parse(button.name.Substring(button.name.Length - 2, 2));

		if (MonoSingleton<jAchievementManager>.inst.achievementState[index - 1] > 0)
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			MonoSingleton<jCommonManager>.inst.showAchievementShare(achievementData[index - 1], index);
		}
		else
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
		}
	}

	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		MonoSingleton<jCommonManager>.inst.hideAchievement();
	}
}
