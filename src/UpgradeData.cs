/// <summary>
/// One level of an upgrade table. Row 0 is level 1; the next level's costs are read from row
/// [level]. materialIndex is 1-based, and 0 with materialCount 0 means no material is needed.
/// </summary>
public class UpgradeData {
	public string	name			= string.Empty;
	public string	desc			= string.Empty;
	public string	materialDesc	= string.Empty;
	public long		requireGold		= 0;
	public int		reuireJewel		= 0;
	public int		materialIndex	= 0;
	public int		materialCount	= 0;
	public float	fishingSpeed	= 0;
	public int		boatSpeed		= 0;
}
