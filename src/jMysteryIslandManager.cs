/*
 * Plays a mystery-island event. showMysteryIsland picks a weighted random entry from the
 * MysteryIslandData XML, shows an intro line, then steps through the entry's text one segment per
 * Next press. Skip, or Next after the last segment, leads to showResult, which sets the reward
 * from the highest fish price times the entry's magnification. Confirming calls
 * hideMysteryIsland1, which pays the reward, ends the event and records the achievement and quest.
 */
using UnityEngine;

/// <summary>
/// One XML row: ment holds dialogue segments joined by "($%)", magnification scales the reward, and
/// probability is the weight used by getMysteryIslandData against a roll of 0 to 99.
/// </summary>
public class MysteryIslandData
{
    public string title = string.Empty;
    public string ment = string.Empty;
    public int type = 0;
    public int magnification = 0;
    public int probability = 0;
}

public class jMysteryIslandManager : MonoBehaviour
{
    MysteryIslandData mysteryData_;
    /// <summary>
    /// Reward computed in showResult and paid later in hideMysteryIsland1, so it must survive
    /// between the two calls.
    /// </summary>
    long currentBerry = 0;
    /// <summary>
    /// Index of the next text segment to show; showMysteryIsland resets it to 0 for each event.
    /// </summary>
    int mysteryMentIndex;

    MysteryIslandData getMysteryIslandData()
    {
        System.Collections.Generic.List<MysteryIslandData> mysteryDataList = XmlParser.Read<MysteryIslandData>("MysteryIslandData");

        // Weighted pick: each weight is subtracted from a roll of 0 to 99 until it goes negative.
        // With weights 50, 30, 20 and a roll of 65, 65-50=15 and 15-30=-15, so entry 1 is chosen;
        // if the weights sum to no more than the roll, entry 0 is used.
        int rand = Random.Range(0, 100);
        Debug.Log("random : " + rand);
        int index_ = 0;
        for (int i = 0; i < mysteryDataList.Count; ++i)
        {
            rand -= mysteryDataList[i].probability;
            if (rand < 0)
            {
                index_ = i;
                break;
            }
        }
        return mysteryDataList[index_];
    }

    public void showMysteryIsland()
    {
        MonoSingleton<jAudioManager>.inst.playBgm("Mystery");

        mysteryMentIndex = 0;
        mysteryData_ = getMysteryIslandData();

        MonoSingleton<jMainManager>.inst.showShadowBox();
        MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "신비로운 기운이 감도는 섬을 발견했다.");

        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        MonoSingleton<jDialogueManager>.inst.showButton_Skip(showResult);
        MonoSingleton<jDialogueManager>.inst.showButton_Next(showMysteryDialogue , 0.5f);
        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
    }

    void showMysteryDialogue(object obj)
    {
        // The text is re-split on every call; RemoveEmptyEntries drops empty pieces, such as one
        // left by a trailing separator.
        string[] mentArray = mysteryData_.ment.Split(new string[] { "($%)" }, System.StringSplitOptions.RemoveEmptyEntries);

        MonoSingleton<jMainManager>.inst.showShadowBox();
        MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, mentArray[mysteryMentIndex]);

        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        // After the last segment is shown, Next goes to the result instead of another segment.
        if (mentArray.Length - 1 == mysteryMentIndex)
            MonoSingleton<jDialogueManager>.inst.showButton_Next(showResult, 0.5f);
        else
            MonoSingleton<jDialogueManager>.inst.showButton_Next(showMysteryDialogue , 0.5f);

        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
        // Advanced after display, so the next call shows the following segment.
        mysteryMentIndex++;
    }

    void hideMysteryIsland1(object obj)
    {
        MonoSingleton<jUserData>.inst.addGold(currentBerry, true);
        MonoSingleton<jMainManager>.inst.hideShadowBox();
        MonoSingleton<jDialogueManager>.inst.hideDialogue();
        MonoSingleton<jMainManager>.inst.eventEnd();

        MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Mystery);
        MonoSingleton<jQuestManager>.inst.completeQuest2(1);

        MonoSingleton<jAudioManager>.inst.playBgm("Main");
    }

    void showResult(object obj)
    {
        MonoSingleton<jDialogueManager>.inst.hideNameBox();
        MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

        // The product is taken in long, so a price of 50,000,000 times magnification 100 gives
        // 5,000,000,000.
        currentBerry = (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * mysteryData_.magnification; 

        MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, currentBerry.ToString("N0") + "베리를 획득하였습니다.");
        MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, hideMysteryIsland1);

        // The manager object is destroyed as soon as the result is shown; the payout runs from the
        // confirm button via hideMysteryIsland1 using currentBerry.
        Destroy(gameObject);
    }
}
