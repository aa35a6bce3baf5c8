/*
 * Runs a natural-disaster event: a weighted random draw picks one entry from the parsed disaster
 * data, an intro effect plays, and dialogue callbacks lead the player to a result screen. The
 * chosen entry and its gold loss are kept in fields, so later callbacks read them. Entries of type
 * 1 cost gold, which the player can pay or avoid with one jewel; other types end with no change.
 * Every ending path goes through closeNaturalDisaster, which ends the event and removes this
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class jNaturalDisasterManager : MonoBehaviour
{
	private NaturalDisasterData disasterData_;

	private long currentBerry;

	public ParticleSystem particle_Intro;

	private NaturalDisasterData getNaturalDisasterData()
	{
		List<NaturalDisasterData> list = XmlParser.Read<NaturalDisasterData>("NaturalDisasterData", false, false);
		int num = 0;
		// The draw falls in 0..99, so the probabilities are read as percentages.
		int num2 = UnityEngine.Random.Range(0, 100);
		Debug.Log("random : " + num2);
		for (int i = 0; i < list.Count; i++)
		{
			// Subtracting each weight in turn walks the running total. With weights 50, 30, 20 and
			// a draw of 65: 65-50=15, then 15-30=-15, which picks index 1. If the weights add up
			// to no more than the draw, the first entry stays selected.
			num2 -= list[i].probability;
			if (num2 < 0)
			{
				num = i;
				break;
			}
		}
		long gold = MonoSingleton<jUserData>.inst.getGold();
		// The loss grows with the player's best fish price. A price of 200 with magnification 5
		// gives 1,000.
		currentBerry = (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * (long)list[num].magnification;
		// A player who cannot cover the loss gets the first entry instead. currentBerry keeps the
		// value of the entry that was drawn.
		if (gold < currentBerry)
		{
			num = 0;
		}
		return list[num];
	}

	public void showNaturalDisaster()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("natural");
		particle_Intro.Play();
		disasterData_ = getNaturalDisasterData();
		// The dialogue opens 0.8 seconds after the intro particle starts.
		Invoke("showNaturalDisasterDialogue", 0.8f);
	}

	private void showNaturalDisasterDialogue()
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue("선장", "큰 일이야! 모두 조심해!");
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		// Skip jumps straight to the result, while Next shows the entry's line first.
		MonoSingleton<jDialogueManager>.inst.showButton_Skip(showResult);
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showNaturalDisasterMent);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Angry");
	}

	private void showNaturalDisasterMent(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.showDialogue("선장", disasterData_.ment);
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showResult);
		if (disasterData_.type == 1)
		{
			MonoSingleton<jDialogueManager>.inst.showMainCharacter();
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Pleasure");
		}
	}

	private void closeNaturalDisaster()
	{
		MonoSingleton<jMainManager>.inst.hideShadowBox();
		MonoSingleton<jDialogueManager>.inst.hideDialogue();
		MonoSingleton<jMainManager>.inst.eventEnd();
		MonoSingleton<jQuestManager>.inst.completeQuest2(2);
		MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Nature);
		// Destroying the GameObject makes each manager instance single-use.
		Object.Destroy(gameObject);
	}

	private void hideNaturalDisaster1(object obj)
	{
		closeNaturalDisaster();
	}

	private void hideNaturalDisaster2(object obj)
	{
		// Paying takes exactly the loss computed when the entry was drawn.
		MonoSingleton<jUserData>.inst.addGold(-1 * currentBerry);
		closeNaturalDisaster();
	}

	private void avoidNaturalDisaster(object obj)
	{
		int jewel = MonoSingleton<jUserData>.inst.getJewel();
		// Without a jewel, only a sound plays and the buttons stay up, so the player can still
		// confirm and pay.
		if (jewel < 1)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
		}
		else
		{
			MonoSingleton<jUserData>.inst.addJewel(-1);
			BecomeOfferwallAds.Instance.sendRetention("천재지변");
			closeNaturalDisaster();
		}
	}

	private void showResult(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
		if (disasterData_.type == 1)
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, currentBerry.ToString("N0") + "베리가 손실되었습니다.\n(보석 1개로 천재지변을 피할 수 있습니다.)");
			MonoSingleton<jDialogueManager>.inst.showButton1("회피하기", Color.green, avoidNaturalDisaster, 2, 1);
			MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, hideNaturalDisaster2, 1, 0);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "아무 일도 일어나지 않았습니다.");
			MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, new jDialogueManager.CALLBACK(hideNaturalDisaster1));
		}
	}
}
