/*
 * A list entry that shows a title and carries its description.
 */
using UnityEngine;

public class jEncyclopediaItem : MonoBehaviour 
{
	public UILabel label_title;
	
	public string desc;
	
	public void setTitle( string title )
	{
		label_title.text = title;
	}
}
