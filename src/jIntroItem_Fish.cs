/*
 * While this object's world y is between -2 and 0, object_Item wobbles and intro_hookup is
 * triggered; between 0 and 2, this object slides itself right.
 */
using UnityEngine;

public class jIntroItem_Fish : MonoBehaviour
{
    public GameObject object_Item;
    void Update()
    {
        if (transform.position.y > -2f && transform.position.y < 0)
        {
            // Wobble is 5·sin(10y) degrees, so it swings between -5 and 5 as y changes.
            float angle = Mathf.Sin(transform.position.y * 10);
            object_Item.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle * 5));

            // The isPlaying check keeps the sound from restarting every frame above y -0.5.
            if (transform.position.y > -0.5f && !MonoSingleton<jAudioManager>.inst.isPlaying("intro_hookup"))
                MonoSingleton<jAudioManager>.inst.playSfx("intro_hookup");
        }
        else if (transform.position.y < 2 && transform.position.y > 0)
        {
			// Moves this object itself and keeps its local y: y = 0.5 gives local x 100.
			transform.localPosition = new Vector3(50 + transform.position.y * 100, transform.localPosition.y);
        }        
    }
}
