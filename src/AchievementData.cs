/// <summary>
/// One achievement row from AchievementData. Row n (1-based) keeps its state in
/// jAchievementManager.achievementState[n - 1]. type is an AchieveType number, and the
/// achievement is reached when the count of that type comes to goal.
/// </summary>
public class AchievementData
{
	public int type = 0;
	public int goal = 0;
	public string title = string.Empty;
	public string desc = string.Empty;
}
