using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One stage's text and reward as read from XML; showResult multiplies reward by a fish price.
/// </summary>
public class QuestData
{
	public string name = string.Empty;
    public string contents = string.Empty;
	public string prologue = string.Empty;
	public string epilogue = string.Empty;
	public int index;
	public float reward;
}

public class jQuestManager : MonoSingleton<jQuestManager>
{
	/// <summary>
	/// The order matters, because addQuestState and minusQuestState step through it by one, so
	/// stages and phases must stay in this sequence.
	/// </summary>
	public enum QuestState
	{
		QuestState_1_Standby,
		QuestState_1_Ing,
		QuestState_1_Done,
		QuestState_2_Standby,
		QuestState_2_Ing,
		QuestState_2_Done,
		QuestState_3_Standby,
		QuestState_3_Ing,
		QuestState_3_Done,
	}

	private static string UserData_Quest_State = "UserData_Quest_State";
	private static string UserData_Quest_Count = "UserData_Quest_Count";
	private static string UserData_Quest_Request = "UserData_Quest_Request";
	private static string UserData_Quest_RequestIndex = "UserData_Quest_RequestIndex";

	/// <summary>
	/// Element n-1 holds line n; it is filled by refreshQuestState, which setQuestState calls after
	/// each save.
	/// </summary>
	public QuestState[] currentQuestState = new QuestState[3];
	/// <summary>
	/// The one-based line whose dialogue is open; the dialogue callbacks get no index, so they read
	/// it from here.
	/// </summary>
	private int currentQuestIndex = 1;

	private QuestData currentQuestData;

    public jQuestButton[] questButtons;

	public void resetQuestData()
	{
		// Deletes the keys for as many lines as there are quest buttons; currentQuestState keeps
		// its old values until refreshQuestState runs.
		for (int i = 0; i < questButtons.Length; i++)
		{
			ES2.Delete(UserData_Quest_State + (i + 1));
			ES2.Delete(UserData_Quest_Count + (i + 1));
			ES2.Delete(UserData_Quest_Request + (i + 1));
		}
		ES2.Delete(UserData_Quest_RequestIndex);
	}

	public void refreshQuestState()
	{
		currentQuestState[0] = getQuestState(1);
		currentQuestState[1] = getQuestState(2);
		currentQuestState[2] = getQuestState(3);
	}

	/// <summary>
	/// Each line's mark follows its phase whatever the stage: standby shows the exclamation mark,
	/// in progress hides both marks, and done shows the question mark.
	/// </summary>
	public void refreshQuestMark()
	{
		switch (currentQuestState[0])
		{
			case QuestState.QuestState_1_Standby:
			case QuestState.QuestState_2_Standby:
			case QuestState.QuestState_3_Standby:
				questButtons[0].showExclamationMark();
				break;

			case QuestState.QuestState_1_Ing:
			case QuestState.QuestState_2_Ing:
			case QuestState.QuestState_3_Ing:
				questButtons[0].hideAllMarks();
				break;

			case QuestState.QuestState_1_Done:
			case QuestState.QuestState_2_Done:
			case QuestState.QuestState_3_Done:
				questButtons[0].showQuestionMark();
				break;
		}

		switch (currentQuestState[1])
		{
			case QuestState.QuestState_1_Standby:
			case QuestState.QuestState_2_Standby:
			case QuestState.QuestState_3_Standby:
				questButtons[1].showExclamationMark();
				break;

			case QuestState.QuestState_1_Ing:
			case QuestState.QuestState_2_Ing:
			case QuestState.QuestState_3_Ing:
				questButtons[1].hideAllMarks();
				break;

			case QuestState.QuestState_1_Done:
			case QuestState.QuestState_2_Done:
			case QuestState.QuestState_3_Done:
				questButtons[1].showQuestionMark();
				break;
		}

		switch (currentQuestState[2])
		{
			case QuestState.QuestState_1_Standby:
			case QuestState.QuestState_2_Standby:
			case QuestState.QuestState_3_Standby:
				questButtons[2].showExclamationMark();
				break;

			case QuestState.QuestState_1_Ing:
			case QuestState.QuestState_2_Ing:
			case QuestState.QuestState_3_Ing:
				questButtons[2].hideAllMarks();
				break;

			case QuestState.QuestState_1_Done:
			case QuestState.QuestState_2_Done:
			case QuestState.QuestState_3_Done:
				questButtons[2].showQuestionMark();
				break;
		}
	}

	public void completeQuest1(int index)
	{
		switch (index)
		{
			case 1:
				{
					if (currentQuestState[0] == QuestState.QuestState_1_Ing)
					{
						if (checkCount(1) == true)
						{
							addQuestState(1);
							refreshQuestMark();
						}
					}
						
					else if (currentQuestState[0] == QuestState.QuestState_1_Done)
					{
						if (checkCount(1) == false)
						{
							minusQuestState(1);
							refreshQuestMark();
						}
					}
				}
				break;

			case 2:
				{
					if (currentQuestState[0] == QuestState.QuestState_2_Ing)
					{
						if (checkCount(1) == true)
						{
							addQuestState(1);
							refreshQuestMark();
						}
					}
						
					else if (currentQuestState[0] == QuestState.QuestState_2_Done)
					{
						if (checkCount(1) == false)
						{
							minusQuestState(1);
							refreshQuestMark();
						}
					}
				}
				break;

			case 3:
				{
					if (currentQuestState[0] == QuestState.QuestState_3_Ing)
					{
						if (checkCount(1) == true)
						{
							addQuestState(1);
							refreshQuestMark();
						}
					}
						
					else if (currentQuestState[0] == QuestState.QuestState_3_Done)
					{
						if (checkCount(1) == false)
						{
							minusQuestState(1);
							refreshQuestMark();
						}
					}
				}
				break;
		}
	}

	public void completeQuest2(int index)
	{
		switch (index)
		{
			case 1:
				{
					if (currentQuestState[1] == QuestState.QuestState_1_Ing)
					{
						if (checkCount(2) == true)
						{
						addQuestState(2);
						refreshQuestMark();
						}
					}
				}
				break;

			case 2:
				{
					if (currentQuestState[1] == QuestState.QuestState_2_Ing)
					{
						if (checkCount(2) == true)
						{
							addQuestState(2);
							refreshQuestMark();
						}
					}
				}
				break;

			case 3:
				{
					if (currentQuestState[1] == QuestState.QuestState_3_Ing)
					{
						if (checkCount(2) == true)
						{
							addQuestState(2);
							// Finishing stage 3 raises the request by one, so the next cycle needs
							// one more completion; a stored 3 becomes 4.
							addRequest(2);
							refreshQuestMark();
						}
					}
				}
				break;
		}
	}

	public void completeQuest3(int index)
	{
		switch (index)
		{
			case 1:
				{
					if (currentQuestState[2] == QuestState.QuestState_1_Ing)
					{
						if (checkCount(3) == true)
						{
						addQuestState(3);
							refreshQuestMark();
						}
					}
				}
				break;

			case 2:
				{
					if (currentQuestState[2] == QuestState.QuestState_2_Ing)
					{
						if (checkCount(3) == true)
						{
							addQuestState(3);
							refreshQuestMark();
						}
					}
				}
				break;

			case 3:
				{
					if (currentQuestState[2] == QuestState.QuestState_3_Ing)
					{
						if (checkCount(3) == true)
						{
							addQuestState(3);
							addRequest(3);

							refreshQuestMark();
						}
					}
				}
				break;
		}
	}

	public bool checkCount(int index)
	{
		if (index == 1)
		{
			if (getRequest(index) <= jUserData.inst.getFishCount(getRequestIndex()))
			{
				return true;
			}

			else
			{
				return false;
			}
		}

		else
		{
			addCount(index);
			Debug.Log(getRequest(index) + "번 중에, " + getCount(index) + "번 완료");

			if (getRequest(index) <= getCount(index))
			{
				setCount(index, 0);
				return true;
			}

			else
			{
				return false;
			}
		}
	}

	public static void setRequest(int index, int request)
	{
		ES2.Save(request, UserData_Quest_Request + index);
	}

	/// <summary>
	/// A missing key counts as 1, so the first raise stores 2.
	/// </summary>
	private static void addRequest(int index)
	{
		int addRequest = 1;
		if (ES2.Exists(UserData_Quest_Request + index))
		{
			addRequest = ES2.Load<int>(UserData_Quest_Request + index);
		}

		addRequest++;
		setRequest(index, addRequest);
	}

	public static int getRequest(int index)
	{
		int request = 1;
		if (ES2.Exists(UserData_Quest_Request + index))
		{
			request = ES2.Load<int>(UserData_Quest_Request + index);
		}

		else if (index == 1)
		{
			request = 9;
		}

		return request;
	}

	private void setCount(int index, int count)
	{
		ES2.Save(count, UserData_Quest_Count + index);
	}

	private void addCount(int index)
	{
		int addCount = 0;
		if (ES2.Exists(UserData_Quest_Count + index))
		{
			addCount = ES2.Load<int>(UserData_Quest_Count + index);
		}

		addCount++;
		setCount(index, addCount);
	}

	private int getCount(int index)
	{
		int count = 0;
		if (ES2.Exists(UserData_Quest_Count + index))
		{
			count = ES2.Load<int>(UserData_Quest_Count + index);
		}

		return count;
	}

	private void setRequestIndex(int index)
	{
		ES2.Save(index, UserData_Quest_RequestIndex);
	}

	public int getRequestIndex()
	{
		if (ES2.Exists(UserData_Quest_RequestIndex))
		{
			return ES2.Load<int>(UserData_Quest_RequestIndex);
		}

		else
		{
			return 0;
		}
	}

	/// <summary>
	/// A line with no saved state starts at stage 1 standby.
	/// </summary>
	private QuestState getQuestState(int index)
	{
		if (ES2.Exists(UserData_Quest_State + index))
		{
			return ES2.Load<QuestState>(UserData_Quest_State + index);
		}

		else
		{
			return QuestState.QuestState_1_Standby;
		}
	}
		
	private void setQuestState(int index, QuestState state)
	{
		ES2.Save(state, UserData_Quest_State + index);
		refreshQuestState();
	}

	/// <summary>
	/// Steps forward one state and wraps 3_Done to 1_Standby; 1_Done becomes 2_Standby, so taking a
	/// reward leads to the next stage's prologue.
	/// </summary>
	private void addQuestState(int index)
	{
		QuestState state;
		if (ES2.Exists(UserData_Quest_State + index))
		{
			state = ES2.Load<QuestState>(UserData_Quest_State + index);
		}

		else
		{
			state = QuestState.QuestState_1_Standby;
		}

		if (state == QuestState.QuestState_3_Done)
		{
			state = QuestState.QuestState_1_Standby;
		}

		else
		{
			state = (QuestState)(state + 1);
		}

		setQuestState(index, state);
	}

	private void minusQuestState(int index)
	{
        QuestState state;
        if (ES2.Exists(UserData_Quest_State + index))
        {
			state = ES2.Load<QuestState>(UserData_Quest_State + index);
        }

        else
        {
			state = QuestState.QuestState_1_Standby;
        }

		if (state == QuestState.QuestState_1_Standby)
        {
            state = QuestState.QuestState_3_Done;
        }

        else
        {
			state = (QuestState)(state - 1);
        }

        setQuestState(index, state);
	}

	/// <summary>
	/// Reads the line's XML list on every call and picks the entry for the cached stage, so the
	/// file needs at least three entries and currentQuestState must be current.
	/// </summary>
	private QuestData getQuestData(int index)
	{
		List <QuestData> questDataList = XmlParser.Read<QuestData> ("QuestData/QuestData" + index);
		QuestData questData = new QuestData();
		switch (currentQuestState[index - 1])
		{
			case QuestState.QuestState_1_Standby:
			case QuestState.QuestState_1_Ing:
			case QuestState.QuestState_1_Done:
				questData = questDataList[0];
				break;

			case QuestState.QuestState_2_Standby:
			case QuestState.QuestState_2_Ing:
			case QuestState.QuestState_2_Done:
				questData = questDataList[1];
				break;

			case QuestState.QuestState_3_Standby:
			case QuestState.QuestState_3_Ing:
			case QuestState.QuestState_3_Done:
				questData = questDataList[2];
				break;
		}

		return questData;
	}

    private void closeQuest(System.Object obj)
	{
		jMainManager.inst.hideShadowBox();
		jDialogueManager.inst.hideDialogue();

        jMainManager.inst.eventEnd();
	}

	/// <summary>
	/// Does the same as closeQuest and also counts one quest toward achievements; it is used only
	/// after a reward is paid.
	/// </summary>
	private void closeQuest_ForEpilogue(System.Object obj)
	{
		jMainManager.inst.hideShadowBox();
		jDialogueManager.inst.hideDialogue();

		jMainManager.inst.eventEnd();
		jAchievementManager.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Quest);
	}

	/// <summary>
	/// index must be 1 to 3; the eventPlay here pairs with the eventEnd in the close callbacks.
	/// </summary>
	public void showQuest(int index)
	{
        jMainManager.inst.eventPlay();
        currentQuestData = getQuestData(index);
		currentQuestIndex = index;
		switch (currentQuestState[index - 1])
		{
			case QuestState.QuestState_1_Standby:
			case QuestState.QuestState_2_Standby:
			case QuestState.QuestState_3_Standby:
				showPrologue(index);
				break;

			case QuestState.QuestState_1_Ing:
			case QuestState.QuestState_2_Ing:
			case QuestState.QuestState_3_Ing:
				showContents("true");
				break;

			case QuestState.QuestState_1_Done:
			case QuestState.QuestState_2_Done:
			case QuestState.QuestState_3_Done:
				showEpilogue(index);
				break;
		}
	}

	/// <summary>
	/// A progress suffix such as "(3/9)" is added only when obj equals the string "true", which
	/// showQuest passes.
	/// </summary>
	private void showContents(System.Object obj)
	{
		string contents = currentQuestData.contents;

		if (currentQuestIndex == 1)
		{
			Debug.Log(currentQuestState[0]);
			contents = jMainManager.inst.getFishData()[getRequestIndex() - 1].name + " " + getRequest(1) + "마리";
		}

		else if (contents.Contains("(#$%)") == true)
		{
			contents = contents.Replace("(#$%)", getRequest(currentQuestIndex).ToString());
		}

		if (obj.Equals("true") == true)
		{
			if (currentQuestIndex == 1)
			{
				contents = contents + "\n(" + jUserData.inst.getFishCount(getRequestIndex()) + "/" + getRequest(currentQuestIndex) + ")";
			}

			else
			{
				contents = contents + "\n(" + getCount(currentQuestIndex) + "/" + getRequest(currentQuestIndex) + ")";
			}
		}

		jMainManager.inst.showShadowBox();
		jDialogueManager.inst.hideNameBox();
		jDialogueManager.inst.showDialogue(string.Empty, contents, true);
		jDialogueManager.inst.showButton2("확인", Color.white, closeQuest);
		jDialogueManager.inst.hideMainCharacter();

		switch (currentQuestState[0])
		{
			case QuestState.QuestState_1_Ing:
				completeQuest1(1);
				break;

			case QuestState.QuestState_2_Ing:
				completeQuest1(2);
				break;

			case QuestState.QuestState_3_Ing:
				completeQuest1(3);
				break;
		}
	}

	private void showPrologue(int index)
	{
		string prologue = currentQuestData.prologue;

		if (index == 1)
		{
			// Each new line-1 request grows by a factor chosen by equipment level, is rounded up
			// and is capped at 100000; a request of 9 at level 0 becomes ceil(9.9) = 10. The level
			// must be 0 to 3 to index this array.
			float[] needFishCountEquipment = new float[]{1.1f, 1.08f, 1.06f, 1.04f};
			setRequest(1, Mathf.Min(Mathf.CeilToInt(getRequest(1) * needFishCountEquipment[jUserDefine.OfficeItemLevel[8]]), 100000));
			// The integer Random.Range excludes its maximum, so the species is drawn from net
			// level - 1 (at least 1) to net level + 3, then capped at the highest fish index; net
			// level 5 gives 4 to 8.
			setRequestIndex(Mathf.Min(Random.Range(Mathf.Max(1, jUserData.inst.getFishNetLevel() - 1), jUserData.inst.getFishNetLevel() + 4), jUserData.Fish_Index_Max));

			if (prologue.Contains("(#$%)") == true)
			{
				prologue = prologue.Replace("(#$%)", jMainManager.inst.getFishData()[getRequestIndex() - 1].name + " " + getRequest(currentQuestIndex));
			}
		}

		jMainManager.inst.showShadowBox();
		jDialogueManager.inst.showNameBox();
		jDialogueManager.inst.showDialogue(currentQuestData.name, prologue, true);
		jDialogueManager.inst.showButton_Next(showContents);
		if (index == 1)
		{
			jDialogueManager.inst.showMainCharacter_Supporter("Character_Quest_Oldman", 0f, 0f, "Character_Quest_Oldman_Request");
		}
		else if (index == 2)
		{
			jDialogueManager.inst.showMainCharacter_Supporter("Character_Quest_Hok", 0f, 0f, "Character_Quest_Hok_Request");
		}
		else
		{
			jDialogueManager.inst.showMainCharacter_Supporter("Character_Quest_Kancho", 0f, 0f, "Character_Quest_Kancho_Request");
		}

		// Opening the prologue starts the quest: standby becomes in progress and the marks are
		// cleared.
		addQuestState(index);
		questButtons[index - 1].hideAllMarks();
	}

	private void showResult(System.Object obj)
	{
		// The state moves to the next stage's standby before payment, while currentQuestData still
		// holds the finished stage loaded by showQuest.
		addQuestState(currentQuestIndex);

		jMainManager.inst.showShadowBox();
		jDialogueManager.inst.hideNameBox();
		long quest_reward = 0;
		int item8 = jUserData.inst.getGhostShopItemValue(9);
		Debug.Log("퀘스트 보상 : " + item8 + "%증가");
		int item18 = jUserData.inst.getMastersItemValue(1);
		Debug.Log("베리베리 마스터 : " + item18 + "%증가");
		
		// Bonuses multiply: 10% and 20% give 1.1 * 1.2 = 1.32, which is then scaled by the fishery
		// value.
		float valueUp = (((100 + item8)/100f) * ((100 + item18)/100f)) * jUserDefine.ghostShopItemValue_Fishery;

		if (currentQuestIndex == 1)
		{
			// Pays the fish price times the multiplier, truncated, times reward * request, also
			// truncated. The delivered fish are then removed and the species cleared. A price of
			// 100, multiplier 1.32, reward 1.5 and request 10 gives 132 * 15 = 1980.
			quest_reward = (long)((jMainManager.inst.getFishData()[getRequestIndex() - 1].price) * valueUp) * (long)(currentQuestData.reward * getRequest(1));
			jUserData.inst.addFishCount(getRequestIndex(), -1 * getRequest(1));
			setRequestIndex(0);
		}

		else
		{
			quest_reward = (long)(jUserData.inst.getCurrentHighestFishPrice() * valueUp) * (long)currentQuestData.reward;
		}

		jUserData.inst.addGold(quest_reward);

		jDialogueManager.inst.showDialogue(string.Empty, "보상으로 [ffff00]" + quest_reward.ToString("N0") + "[-]베리를 획득하였습니다!", true);
		jDialogueManager.inst.showButton2("확인", Color.white, closeQuest_ForEpilogue);
		jDialogueManager.inst.hideMainCharacter();

		refreshQuestMark();
	}

	private void showEpilogue(int index)
	{
		jMainManager.inst.showShadowBox();
		jDialogueManager.inst.showNameBox();
		jDialogueManager.inst.showDialogue(currentQuestData.name, currentQuestData.epilogue, true);
		// Next leads to showResult, where the reward is paid and the stage advances.
		jDialogueManager.inst.showButton_Next(showResult);

		if (index == 1)
		{
			jDialogueManager.inst.showMainCharacter_Supporter("Character_Quest_Oldman", 0f, 0f, "Character_Quest_Oldman_Clear");
		}
		else if (index == 2)
		{
			jDialogueManager.inst.showMainCharacter_Supporter("Character_Quest_Hok", 0f, 0f, "Character_Quest_Hok_Clear");
		}
		else
		{
			jDialogueManager.inst.showMainCharacter_Supporter("Character_Quest_Kancho", 0f, 0f, "Character_Quest_Kancho_Clear");
		}
	}
}
