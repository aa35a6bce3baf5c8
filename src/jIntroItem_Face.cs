/*
 * Plays intro_storm while this object's world y is above -1.2 and below -1, starting it only when
 * not already playing.
 */
using UnityEngine;

public class jIntroItem_Face : MonoBehaviour
{
	void Update()
	{
        if (transform.position.y <= -1.2f)
            return;

        if (transform.position.y < -1 && !MonoSingleton<jAudioManager>.inst.isPlaying("intro_storm"))
            MonoSingleton<jAudioManager>.inst.playSfx("intro_storm");
    }
}
