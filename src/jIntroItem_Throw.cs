/*
 * Drives intro audio from narrow bands of this object's world y: -1.6 to -1.5 calls stopBgm with
 * 2, -2 to -1.9 stops intro_storm with 1, and -1.7 to -1.65 starts intro_throw if it is not
 * playing.
 */
using UnityEngine;

public class jIntroItem_Throw : MonoBehaviour
{
    void Update()
    {
        if (transform.position.y > -1.6f && transform.position.y < -1.5f)
            MonoSingleton<jAudioManager>.inst.stopBgm(2f);

        if (transform.position.y > -2f && transform.position.y < -1.9f)
            MonoSingleton<jAudioManager>.inst.stopSfx("intro_storm", 1f);

        if (transform.position.y > -1.7f)
        {
            if (transform.position.y < -1.65f && !MonoSingleton<jAudioManager>.inst.isPlaying("intro_throw"))
                MonoSingleton<jAudioManager>.inst.playSfx("intro_throw");
        }
    }
}
