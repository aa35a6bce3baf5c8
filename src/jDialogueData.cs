/*
 * A plain record for one dialogue entry, with fields only.
 */
using UnityEngine;

public class jDialogueData
{
	public int type;
	public int index;
	public string name;
	public string ment;
	public int etcIndex;
}
