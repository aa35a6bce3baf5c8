/*
 * Each frame logs this object's position and rotates object_Item 100 degrees per unit of its world
 * y.
 */
using UnityEngine;

public class jIntroItemTest2 : MonoBehaviour
{
    public GameObject object_Item;

    void Update()
    {
        Debug.Log(transform.position);
		object_Item.transform.localRotation = Quaternion.Euler(0, 0, transform.position.y * 100);
	}
}
