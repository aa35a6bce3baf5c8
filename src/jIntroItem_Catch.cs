/*
 * Tilts object_Catch as this object's world y moves between -2 and 2.
 */
using UnityEngine;

public class jIntroItem_Catch : MonoBehaviour
{
    public GameObject object_Catch;
	
	void Update()
	{
		if (transform.position.y < -2f || transform.position.y > 2f)
			return;

		// Angle is -50y floored at -6: y = 0.1 gives -5, y = 0.5 gives -6, y = -1 gives 50.
		float angle = Mathf.Max(-6, transform.position.y * -50);
		object_Catch.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
	}
}
