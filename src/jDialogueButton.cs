/*
 * Drives one dialogue choice button. setButtonData shows the child for a 1-based type and fills
 * every title and jewel label. setButtonColor tints the sprite and the button's normal, hover and
 * pressed states.
 */
using UnityEngine;

public class jDialogueButton : MonoBehaviour 
{
	public GameObject[] object_ButtonType;
	public UILabel[] label_Title, label_Jewel;

	public void setButtonData( int type = 1, string title = "", int jewel = 0 )
	{
		
		for( int j = 0; j < object_ButtonType.Length; j++ )
		{
			// type is 1-based, so type 1 shows element 0. A type outside 1..Length leaves every
			// child hidden.
			if( type == j + 1 )
			{
				object_ButtonType[j].SetActive( true );
			}
			else
			{
				object_ButtonType[j].SetActive( false );
			}
		}
		
		for( int j = 0; j < label_Title.Length; j++ )
		{
			label_Title[j].text = title;
		}
		for( int j = 0; j < label_Jewel.Length; j++ )
		{
			label_Jewel[j].text = jewel.ToString();
		}
	}
	
	public void setButtonColor( Color _color )
	{
		this.gameObject.GetComponent<UISprite>().color = _color;
		this.gameObject.GetComponent<UIButton>().defaultColor = _color;
		this.gameObject.GetComponent<UIButton>().hover = _color;
		// Multiplying a Color also scales alpha, so alpha is forced back to 1. For example, (1,
		// 0.5, 0, 1) becomes (0.7, 0.35, 0, 1).
		Color pressedColor = _color * 0.7f;
		pressedColor.a = 1.0f;
		this.gameObject.GetComponent<UIButton>().pressed = pressedColor;
	}
}
