/*
 * Fades sprite_Text in as world y rises: alpha = min(1, 2y + 1), so y = -0.25 gives 0.5 and y of 0
 * or more gives 1.
 */
using UnityEngine;

public class jIntroItem_SpriteDefault : MonoBehaviour
{
	public UISprite sprite_Text;
	
	void Update()
	{
		if (transform.position.y < -2f || transform.position.y > 2f)
			return;

		sprite_Text.alpha = Mathf.Min(1, transform.position.y * 2 + 1);
	}
}
