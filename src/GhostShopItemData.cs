/// <summary>
/// Holds one shop item's type, level, price and text fields; every string starts empty rather than
/// null.
/// </summary>
public class GhostShopItemData
{
	public int type;

	public string level = string.Empty;

	public int money;

	public string name = string.Empty;

	public string effect = string.Empty;

	public string desc = string.Empty;

	public string ment = string.Empty;
}
