/*
 * Runs a timed fever mode. startFeverTime speeds the game to 1.8x, switches the music and the
 * fishermen into fever, hides the buttons and starts a countdown coroutine. During fever, addCount
 * adds catches to a label. When the countdown ends, closeFeverTime refreshes the fishery data,
 * restores normal speed and music and destroys this object, and jUserDefine.isFeverTime is true
 * only between start and close.
 */
using UnityEngine;
using System.Collections;

public class jFeverTimeManager : MonoBehaviour 
{
    public UILabel label_Timer;
    public UILabel label_Count;

    int catchCount = 0;
    int MaxTime = 10;

    public void startFeverTime()
    {
        MonoSingleton<jAudioManager>.inst.playBgm("Fever");
        Time.timeScale = 1.8f;

        MonoSingleton<jMainManager>.inst.eventPlay();
        MonoSingleton<jMainManager>.inst.fisherManManager.setFishingFever();

		// Duration is 10 seconds plus 2 per level of office item 4, so at level 3 the timer starts
		// at 16.
		int effect = jUserDefine.OfficeItemLevel[4] * 2;
		label_Timer.text = (MaxTime + effect).ToString();
		label_Count.text = 0.ToString();

        MonoSingleton<jMainManager>.inst.hideAllButtons();

		// Stopping any running countdown first means a second call restarts it rather than running
		// two at once.
		StopCoroutine("showFeverTime");
        StartCoroutine("showFeverTime");

        catchCount = 0;
		jUserDefine.isFeverTime = true;
    }

    public void addCount(int count)
    {
        catchCount += count;
        // N0 adds thousands separators, for example 12345 shows as 12,345.
        label_Count.text = catchCount.ToString("N0");
    }

    IEnumerator showFeverTime()
    {
		// Recomputed here so the loop length matches the value shown by startFeverTime.
		int effect = jUserDefine.OfficeItemLevel[4] * 2;
        for (int sec = 0; sec < MaxTime + effect; sec++)
        {
            label_Timer.text = (MaxTime + effect - sec).ToString();
            // WaitForSeconds counts scaled time, so waiting Time.timeScale seconds is about one
            // real second; at 1.8x that is 1.8 game seconds.
            yield return new WaitForSeconds(Time.timeScale);
        }

        label_Timer.text = "0";
        // Zero stays on screen for two more scaled seconds before closing.
        yield return new WaitForSeconds(2f);

        closeFeverTime();
    }

    public void closeFeverTime()
    {
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryData();
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFisheryTable(0);
        MonoSingleton<jMainManager>.inst.popupMenuManager.refreshTransformer(0);
        MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
        MonoSingleton<jUserData>.inst.refreshFishQuest();

        MonoSingleton<jAudioManager>.inst.playBgm("Main");
        // Restoring timeScale here undoes the 1.8x speed set in startFeverTime.
        Time.timeScale = 1;

        MonoSingleton<jMainManager>.inst.fisherManManager.endFishingFever();
        MonoSingleton<jMainManager>.inst.eventEnd();
        MonoSingleton<jMainManager>.inst.showAllButtons();
		jUserDefine.isFeverTime = false;
        // Ending destroys this manager, so each fever needs a fresh instance.
        Destroy(gameObject);
    }
}
