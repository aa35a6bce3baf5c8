/*
 * Runs the pirate gambling event. A chain of dialogue callbacks leads to a choice to refuse or to
 * bet. The stake is taken from gold at once, the player picks one of three cards, and a random
 * draw decides the outcome. After a win the player may bet again, and winCount raises the payout
 * multiplier. A loss or a refusal ends the chain. The stake lives in
 * jUserDefine.currentGambleBerry and the outcome in lastResult. hidePirateShip pays any win,
 * clears the stake and winCount, and restores the main music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class jPirateShipManager : MonoBehaviour
{
	public GameObject object_Cards;

	public ParticleSystem[] particle_Cards;

	public SpriteRenderer[] renderer_Cards;

	public Sprite[] sprite_Cards;

	/// <summary>
	/// Blocks further card picks once one card is chosen, until the next deal or the close.
	/// </summary>
	private bool isCardClicked;

	/// <summary>
	/// 1 after a win and 2 after either kind of loss. Both the closing message and the payout read
	/// it.
	/// </summary>
	private int lastResult;

	/// <summary>
	/// Consecutive wins in the current event. It is the exponent of the payout multiplier.
	/// </summary>
	private int winCount;

	public void showPirateShip()
	{
		MonoSingleton<jAudioManager>.inst.playBgm("Pirate");
		MonoSingleton<jMainManager>.inst.hideSideButtons();
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue("선장", "큰 일이야!\n해적선이 나타났다!");
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_ShowTwistedFate);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain", 0f, 0f, "Character_TalkBasic_Default");
	}

	private void clickedButton_ShowTwistedFate(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "워워~\n걱정 하지 말게나\n난 그저 여흥을 즐기기 위해 왔을 뿐이니..");
		MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_TwistedFateNext1);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Fake", 0f, 0f, string.Empty);
	}

	private void clickedButton_TwistedFateNext1(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "여기 빨강, 노랑, 파랑 3장의 카드가 있내\n이중 노랑 카드가 어디에 있는지 맞추면 건 돈의 3배를 주지\n다만 못 맞추면 건 돈은 내 것이 되지");
		MonoSingleton<jDialogueManager>.inst.showButton_Next(clickedButton_TwistedFateNext2);
	}

	private void clickedButton_TwistedFateNext2(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "트훼 선장이 도박을 제안합니다.\n어떻게 할까요?");
		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton1("안한다", Color.white, clickedButton_Refuse);
		MonoSingleton<jDialogueManager>.inst.showButton2("한다", Color.magenta, clickedButton_ShowInputField);
	}

	private void clickedButton_Refuse(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "인생 참 심심하게 사는 구만..\n가끔은 이런게 활력소가 되는 거라고!\n그럼 뭐 다음에 하도록 하지..");
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton_Next(hidePirateShip);
	}

	private void clickedButton_ShowInputField(object obj)
	{
		object_Cards.SetActive(false);
		MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "베팅은 자유!\n그래도 최소 1,000 베리 이상으로 하지!");
		MonoSingleton<jDialogueManager>.inst.showInputField();
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showMainCharacter();
		MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, clickedButton_ShowCard);
	}

	private IEnumerator playCardSound()
	{
		yield return new WaitForSeconds(0.21f);
		// Three card sounds play 0.42 seconds apart, the first after 0.21 seconds.
		for (int i = 0; i < 3; i++)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("card");
			yield return new WaitForSeconds(0.42f);
		}
	}

	private void clickedButton_ShowCard(object obj)
	{
		long inputFieldValue = MonoSingleton<jDialogueManager>.inst.getInputFieldValue();
		// A zero stake, or one above current gold, does nothing, and the input and button stay on
		// screen.
		if (inputFieldValue != 0L && inputFieldValue <= MonoSingleton<jUserData>.inst.getGold())
		{
			jUserDefine.currentGambleBerry = inputFieldValue;
			// The stake leaves gold here, so a loss needs no further deduction. A win later
			// credits stake times 3^winCount, which includes the stake: 1,000 bet and one win nets
			// +2,000.
			MonoSingleton<jUserData>.inst.addGold(-1L * inputFieldValue);
			object_Cards.SetActive(true);
			object_Cards.GetComponentInChildren<Animation>().Play();
			StartCoroutine("playCardSound");
			// Every card gets sprite 0 when dealt. showResult swaps in sprite 1 to 3 for the
			// picked card.
			renderer_Cards[0].sprite = sprite_Cards[0];
			renderer_Cards[1].sprite = sprite_Cards[0];
			renderer_Cards[2].sprite = sprite_Cards[0];
			MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "자!\n노란 카드는 어디에 있을까?");
			MonoSingleton<jDialogueManager>.inst.hideInputField();
			MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
		}
	}

	public void clickedButton_Card(GameObject button)
	{
		if (!isCardClicked)
		{
			MonoSingleton<jAudioManager>.inst.playButtonSfx();
			isCardClicked = true;
			// The card number is the last character of the clicked object's name, so a name ending
			// in 2 selects index 1. Names must end in a digit from 1 to 3.
			int num = int.Parse(button.name.Substring(button.name.Length - 1, 1));
			particle_Cards[num - 1].Play();
			StartCoroutine(showResult(num - 1));
		}
	}

	private IEnumerator showResult(int index)
	{
		yield return new WaitForSeconds(0.5f);
		// Draws 0..999: below 400 is a win (40%), 400 to 699 gives type 2 and the rest type 3 (30%
		// each).
		int num = UnityEngine.Random.Range(0, 1000);
		int type = 1;
		type = ((num < 400) ? 1 : (num < 700) ? 2 : 3);
		renderer_Cards[index].sprite = sprite_Cards[type];
		yield return new WaitForSeconds(1f);
		finishedAnimation(type);
	}

	private void finishedAnimation(int type)
	{
		if (type == 1)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("pirate_win");
			lastResult = 1;
			winCount++;
			// The payout is the stake times 3 raised to the number of wins in a row. A 1,000 stake
			// after two wins shows 9,000.
			MonoSingleton<jDialogueManager>.inst.showWinBerry(jUserDefine.currentGambleBerry * (long)Mathf.Pow(3f, winCount));
			MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "쳇.. 운이 좋군 약속대로 3배로 보상하지..\n그대로 걸고 한 게임 더 하지!");
			MonoSingleton<jDialogueManager>.inst.showButton1("안한다", Color.white, clikcedButton_NoThanks);
			MonoSingleton<jDialogueManager>.inst.showButton2("한다", Color.magenta, clickedButton_Retry);
			MonoSingleton<jQuestManager>.inst.completeQuest2(3);
		}
		else if (type == 2)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("pirate_lose");
			// Both losing types share the same result code, so the closing message does not tell
			// them apart.
			lastResult = 2;
			MonoSingleton<jDialogueManager>.inst.showLoseBerry();
			MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "하하! 나의 승리야! 너는 틀렸어!\n이건 빨강 카드야!");
			MonoSingleton<jDialogueManager>.inst.showButton_Next(clikcedButton_NoThanks);
		}
		else
		{
			MonoSingleton<jAudioManager>.inst.playSfx("pirate_lose");
			lastResult = 2;
			MonoSingleton<jDialogueManager>.inst.showLoseBerry();
			MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "하하! 나의 승리야! 너는 틀렸어!\n이건 파랑 카드야!");
			MonoSingleton<jDialogueManager>.inst.showButton_Next(clikcedButton_NoThanks);
		}
	}

	private void clickedButton_Retry(object obj)
	{
		// Without the gold for the same stake no new deal is made, so the cards stay closed and
		// the win stays on screen.
		if (MonoSingleton<jDialogueManager>.inst.getInputFieldValue() > MonoSingleton<jUserData>.inst.getGold())
		{
			return;
		}
		MonoSingleton<jDialogueManager>.inst.hideWinBerry();
		MonoSingleton<jDialogueManager>.inst.hideLoseBerry();
		// Reuses the deal step, which reads the input field again and deducts the stake again from
		// gold. The argument is unused.
		clickedButton_ShowCard(string.Empty);
		// Cleared only after the new deal, so a card can be picked once the cards are showing.
		isCardClicked = false;
	}

	private void clikcedButton_NoThanks(object obj)
	{
		object_Cards.SetActive(false);
		// Reset here as well, so the cards can be clicked the next time this event runs.
		isCardClicked = false;
		MonoSingleton<jDialogueManager>.inst.hideWinBerry();
		MonoSingleton<jDialogueManager>.inst.hideLoseBerry();
		MonoSingleton<jDialogueManager>.inst.showMainCharacter();
		MonoSingleton<jDialogueManager>.inst.showDialogue("트위스트 훼이크", "덕 분에 잘~ 놀았다.\n그럼 다음에 또 보도록하지\n베리는 두둑히 벌어 두게 하하핫!");
		MonoSingleton<jDialogueManager>.inst.showButton_Next(clikcedButton_Close);
	}

	private void clikcedButton_Close(object obj)
	{
		// The message stays empty when lastResult is neither 1 nor 2.
		string message = string.Empty;
		if (lastResult == 1)
		{
			// This must match the amount credited in hidePirateShip.
			message = "도박으로 " + (jUserDefine.currentGambleBerry * (long)Mathf.Pow(3f, winCount)).ToString("N0") + "베리를 얻었습니다.";
		}
		else if (lastResult == 2)
		{
			message = "도박으로 " + jUserDefine.currentGambleBerry.ToString("N0") + "베리를 잃었습니다.";
		}
		MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, message);
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, new jDialogueManager.CALLBACK(hidePirateShip));
	}

	private void hidePirateShip(object obj)
	{
		// Only a win credits gold, since a lost stake was already deducted in
		// clickedButton_ShowCard.
		if (lastResult == 1)
		{
			MonoSingleton<jUserData>.inst.addGold(jUserDefine.currentGambleBerry * (long)Mathf.Pow(3f, winCount));
			MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Pirate);
		}
		MonoSingleton<jMainManager>.inst.hideShadowBox();
		MonoSingleton<jMainManager>.inst.showSideButtons();
		MonoSingleton<jDialogueManager>.inst.hideDialogue();
		// Clearing these lets the next event start again at a multiplier of 3.
		jUserDefine.currentGambleBerry = 0L;
		winCount = 0;
		MonoSingleton<jMainManager>.inst.eventEnd();
		MonoSingleton<jAudioManager>.inst.playBgm("Main");
	}
}
