/*
 * A plain data record for one office item: name, description, level, type, jewel count, and twelve
 * material counts split into two groups of six, WhiteSea and DeepSea.
 */
#define DISABLE_MINING

using UnityEngine;
using UnityEngine.UI;

using System;

// -------------------------------------------------------------------------
// OfficeItemData
// -------------------------------------------------------------------------

public class OfficeItemData {

	/// <summary>
	/// Every field is public and starts out empty or zero, so a new instance holds no item until
	/// code assigns it.
	/// </summary>
	public string 	Name			= string.Empty;
	public string 	Desc			= string.Empty;
	public int		Level			= 0;
	public int		Type			= 0;
	public int      Jewel           = 0;
	public int      Material_WhiteSea_1		= 0;
	public int      Material_WhiteSea_2		= 0;
	public int      Material_WhiteSea_3		= 0;
	public int      Material_WhiteSea_4		= 0;
	public int      Material_WhiteSea_5		= 0;
	public int      Material_WhiteSea_6		= 0;
	public int      Material_DeepSea_1		= 0;
	public int      Material_DeepSea_2		= 0;
	public int      Material_DeepSea_3		= 0;
	public int      Material_DeepSea_4		= 0;
	public int      Material_DeepSea_5		= 0;
	public int      Material_DeepSea_6		= 0;
}
