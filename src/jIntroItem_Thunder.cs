/*
 * Keeps intro_thunder playing while this object's world y is between -1.4 and 2, restarting it
 * whenever it has stopped.
 */
using UnityEngine;

public class jIntroItem_Thunder : MonoBehaviour
{
    void Update()
    {
        if (transform.position.y < -1.4f || transform.position.y > 2)
            return;
        if (!MonoSingleton<jAudioManager>.inst.isPlaying("intro_thunder"))
            MonoSingleton<jAudioManager>.inst.playSfx("intro_thunder");
    }
}
