/// <summary>
/// Pairs an integer level with an integer value; both start at zero.
/// </summary>
public class GhostShopSaleData
{
	public int level;

	public int value;
}
