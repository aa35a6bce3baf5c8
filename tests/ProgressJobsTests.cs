using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 22-26, 34 and 36: gold turtle and fever, quests, puzzle, lottery, ghost shop, mid-check
/// popups and the first voyage's tutorial, played from the start.
/// </summary>
public class ProgressJobsTests : GameTest
{
	/// <summary>On a new player's main screen, plays the first voyage's tutorial to its end; returns the screen.</summary>
	string PlayTutorial()
	{
		return Run("wait 2", "tap jFisherMan.clickedButton_Bubble", "wait 3", "tap jFisherMan.clickedButton_Bubble", "wait 2",
			"tap jMainManager.clickedButton_Fishery", "wait 2", "tap jFisheryManager.clickedButton_saleAll", "wait 2",
			"tap jFisheryManager.clickedButton_Upgrade", "wait 2", "tap jFisheryManager.clickedButton_Upgrade_Gold", "wait 2",
			"tap jFisheryManager.clickedButton_Upgrade_Material", "wait 2", "tap jPopupMenuManager.clickedButton_ClosePopupMenu", "wait 10",
			"tap jMainManager.clickedButton_MatTransformer", "wait 2", "tap jMatTransformerItem.clickedButton_Transform", "wait 2",
			"tap jPopupMenuManager.clickedButton_ClosePopupMenu", "wait 10", "show");
	}

	static jUserData User { get { return MonoSingleton<jUserData>.inst; } }

	[Fact]
	public void Job36_TutorialLeadsTheFirstVoyageOnce()
	{
		Assert.Contains("label_Ment: 말풍선을 터치해서 물고기를 낚으세요.", EnterMain());

		string screen = PlayTutorial();

		Assert.Contains("label_Ment: 게임 중 궁금한 점이 있다면", screen);
		Assert.Equal(2, User.getFisheryLevel());
		Assert.True(User.getShownTutorial());
		Assert.False(Find<jTutorialManager>().isTutorial);
	}

	[Fact]
	public void Job22_GoldTurtleStartsFeverTime()
	{
		EnterMain();
		PlayTutorial();
		Run("wait 40");
		Assert.True(Find<jMainManager>().object_Button_GoldTurtle.activeSelf);

		string fever = Run("tap jMainManager.clickedButton_GoldTurtle", "wait 8", "show");

		Assert.Contains("Object_FeverTime(Clone) [jFeverTimeManager]", fever);
		Assert.Equal(1.8f, Time.timeScale);
		string after = Run("wait 20", "show");
		Assert.DoesNotContain("Object_FeverTime", after);
		Assert.Equal(1f, Time.timeScale);
	}
}
