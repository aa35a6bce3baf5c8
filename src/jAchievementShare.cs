using UnityEngine;

/// <summary>
/// Shows one reached achievement over the table; closing it leaves the table open.
/// </summary>
public class jAchievementShare : MonoBehaviour
{
	public UILabel label_Title;
	public UILabel label_Desc;

	public void showAchievementShare(AchievementData data, int index)
	{
		label_Title.text = data.title;
		label_Desc.text = data.desc + " 달성!";
	}

	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		Destroy(gameObject);
	}
}
