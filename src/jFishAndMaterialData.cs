/*
 * Reads the fish and material tables from XML into FisheryItemData lists, asking XmlParser.Read on
 * every call and keeping no result here.
 */
using UnityEngine;
using System.Collections.Generic;

public class FisheryItemData{
	public string name = string.Empty;
	public int level = 0;
	public float dropRatio = 0;
	public int price = 0;
	/// <summary>
	/// jMatTransformerItem uses these two fields as the gold and the unit count needed to turn one
	/// material into the next.
	/// </summary>
	public int transformGold = 0;
	public int transformCost = 0;
}

public class jFishAndMaterialData : MonoSingleton<jFishAndMaterialData> {
	public List<FisheryItemData> getFishData() {
		List<FisheryItemData> data = null;
		data = XmlParser.Read<FisheryItemData>("FishData");
		return data;
	}
	
	public List<FisheryItemData> getMaterialData() {
		List<FisheryItemData> data = null;
		data = XmlParser.Read<FisheryItemData>("MaterialData");
		return data;
	}

}
