/*
 * Scrolls the object left each frame at a rate scaled by moveSpeed and jumps it back to originX
 * once its local x reaches minX, keeping y and z.
 */
using UnityEngine;

public class jWave : MonoBehaviour
{
    public float moveSpeed = 1;
    public float minX = -870;
    public float originX = -402;

    void LateUpdate()
    {
        transform.Translate(-0.01f * moveSpeed * Time.deltaTime, 0, 0);
        Vector3 pos = transform.localPosition;
        if(pos.x <= minX)
        {
            transform.localPosition = new Vector3(originX, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
