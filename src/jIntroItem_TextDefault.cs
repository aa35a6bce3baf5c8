/*
 * Fades label_Text in as this object's world y rises between -2 and 2.
 */
using UnityEngine;

public class jIntroItem_TextDefault : MonoBehaviour
{
    public UILabel label_Text;

    void Update()
    {
        if (transform.position.y < -2f || transform.position.y > 2f)
            return;

        // Alpha is min(1, 2y + 1): y = -0.25 gives 0.5, and y of 0 or more gives 1.
        label_Text.alpha = Mathf.Min(1, transform.position.y * 2 + 1);
    }
}
