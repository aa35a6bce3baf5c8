/*
 * Within world y -2 to 2, slides object_Item right by 100 per unit of y, capped at 20 (reached at
 * y 0.2), and starts the Intro_Final music if it is not playing.
 */
using UnityEngine;

public class jIntroItem_ToRight : MonoBehaviour
{
    public GameObject object_Item;

    void Update()
    {
		if (transform.position.y < -2f || transform.position.y > 2f)
			return;

		object_Item.transform.localPosition = new Vector3(Mathf.Min(20 , transform.position.y * 100), 0);

        if (!MonoSingleton<jAudioManager>.inst.isPlaying("Intro_Final"))
        {
            MonoSingleton<jAudioManager>.inst.playBgm("Intro_Final");
        }
    }
}
