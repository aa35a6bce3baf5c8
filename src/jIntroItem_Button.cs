/*
 * Scales object_Button with this object's world y while y lies within -2 to 2.
 */
using UnityEngine;

public class jIntroItem_Button : MonoBehaviour
{
    public GameObject object_Button;

    void Update()
    {
        if (transform.position.y < -2f || transform.position.y > 2f)
            return;

		// Scale is 2y + 2 clamped to 0..1: y = -1 gives 0, y = -0.75 gives 0.5, and y of -0.5 or
		// more gives 1.
		float scale = Mathf.Max(0 , Mathf.Min(1, transform.position.y * 2 + 2));
		object_Button.transform.localScale = new Vector3(scale, scale);
	}
}
