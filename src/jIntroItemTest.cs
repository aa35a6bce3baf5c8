/*
 * Each frame moves object_Item's local x to 100 times this object's world y.
 */
using UnityEngine;

public class jIntroItemTest : MonoBehaviour
{
    public GameObject object_Item;

    void Update()
    {
		object_Item.transform.localPosition = new Vector3(transform.position.y * 100, 0);
	}
}
