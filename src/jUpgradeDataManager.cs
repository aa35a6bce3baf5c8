/*
 * Six static getters differ only in the path under UpgradeData that each passes to XmlParser.Read,
 * one upgrade category apiece, with no caching or state between them.
 */
using System.Collections.Generic;

/// <summary>
/// Loads the upgrade tables, one data file each, read again on every call.
/// </summary>
public class jUpgradeDataManager {
	/// <summary>
	/// Each call parses the file anew, so a caller reading many rows should keep the returned list
	/// rather than call again per row.
	/// </summary>
	public static List<UpgradeData> getUpgradeData_Fishery() {
		return XmlParser.Read<UpgradeData>("UpgradeData/Fishery");
	}

	public static List<UpgradeData> getUpgradeData_FishBoat() {
		return XmlParser.Read<UpgradeData>("UpgradeData/FishBoat");
	}

	public static List<UpgradeData> getUpgradeData_FisherMan() {
		return XmlParser.Read<UpgradeData>("UpgradeData/FisherMan");
	}

	public static List<UpgradeData> getUpgradeData_FishNet() {
		return XmlParser.Read<UpgradeData>("UpgradeData/FishNet");
	}

	public static List<UpgradeData> getUpgradeData_Bait() {
		return XmlParser.Read<UpgradeData>("UpgradeData/Bait");
	}

	public static List<UpgradeData> getUpgradeData_FishBowl() {
		return XmlParser.Read<UpgradeData>("UpgradeData/FishBowl");
	}
}
