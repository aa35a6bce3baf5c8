/*
 * Wraps AudioController so that play requests are silently dropped when the controller instance is
 * absent, the ID is not valid, or the user has switched off that sound category. Stop calls go
 * straight through without these checks.
 */
using UnityEngine;

public class jAudioManager : MonoSingleton<jAudioManager>
{
    public string bannedName = string.Empty;
    public bool isPlaying(string audioName)
    {
        return AudioController.IsPlaying(audioName);
    }

    public void playBgm(string audioName)
	{
        if (SingletonMonoBehaviour<AudioController>.Instance == null)
            return;

        if (AudioController.IsValidAudioID(audioName) == false)
            return;
        
        if (jUserDefine.isUsableSound_Bgm == false)
            return;

        AudioController.PlayMusic(audioName);
    }

    public void stopBgm(float fadeOut = 0f)
    {
        AudioController.StopMusic(fadeOut);
    }

    public void playSfx(string audioName)
	{
        if (SingletonMonoBehaviour<AudioController>.Instance == null)
            return;

        if (AudioController.IsValidAudioID(audioName) == false)
            return;
        
        if (jUserDefine.isUsableSound_Sfx == false)
            return;

        // Setting bannedName mutes one effect ID at runtime; music is not filtered by it.
        if(audioName.Equals(bannedName))
            return;

        AudioController.Play(audioName);
    }

    public void stopSfx(string audioName, float fadeOut = 0f)
    {
        AudioController.Stop(audioName, fadeOut);
    }
    
    public void stopAll()
    {
        // Uses a fixed half-second fade, unlike the stop methods, which take the fade as a
        // parameter.
        AudioController.StopAll(0.5f);
    }

    public void playButtonSfx()
    {
        playSfx("button");
    }
}
