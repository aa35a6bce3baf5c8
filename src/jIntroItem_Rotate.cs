/*
 * When this object's world y is between -0.5 and -0.4, it plays its Animation, starts intro_letter
 * and stops intro_thunder; when y is below -0.8 or above 1.0, it stops intro_letter.
 */
using UnityEngine;

public class jIntroItem_Rotate : MonoBehaviour
{
    public GameObject object_Item;
    
    void Update()
    {
        if (transform.position.y > -0.5f && transform.position.y < -0.4f)
        {
            // Returning while the animation plays keeps the animation and sound from restarting
            // every frame inside the narrow band.
            if (gameObject.GetComponent<Animation>().isPlaying)
                return;

            gameObject.GetComponent<Animation>().Play();
            MonoSingleton<jAudioManager>.inst.playSfx("intro_letter");
            MonoSingleton<jAudioManager>.inst.stopSfx("intro_thunder");
        }
        else if (transform.position.y < -0.8f || transform.position.y > 1.0f)
        {
            MonoSingleton<jAudioManager>.inst.stopSfx("intro_letter");
        }
    }
}
