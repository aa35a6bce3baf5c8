/*
 * Within world y -2 to 2, sets object_Item's local y to 100 times this object's world y.
 */
using UnityEngine;

public class jIntroItem_Upper : MonoBehaviour
{
    public GameObject object_Item;

    void Update()
    {
		if (transform.position.y < -2f || transform.position.y > 2f)
			return;

		object_Item.transform.localPosition = new Vector3(0, transform.position.y * 100);
	}
}
