/// <summary>
/// Holds one sea monster's stats, reward values and text, with every string field starting empty
/// rather than null.
/// </summary>
public class SeaMonsterData
{
	public string name;

	public int level;

	public float ratio;

	public int hp;

	public int gold;

	public int reward;

	public int time;

	public string timeString;

	public string intro;

	public string ment;

	public SeaMonsterData()
	{
		name = string.Empty;
		timeString = string.Empty;
		intro = string.Empty;
		ment = string.Empty;
	}
}
