using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one count per AchieveType and one state per achievement row (0 not reached, 1 reached).
/// Counts are saved by the callers at pause, level change and back; a state is saved as soon as
/// it is reached.
/// </summary>
public class jAchievementManager : MonoSingleton<jAchievementManager>
{
	public enum AchieveType
	{
		AchieveType_Berry,
		AchieveType_Fish,
		AchieveType_Material,
		AchieveType_Mystery,
		AchieveType_Nature,
		AchieveType_Pirate,
		AchieveType_Quest,
		AchieveType_SeaMonster,
	}

	static string UserData_Achievement_Count = "UserData_Achievement_Count";
	static string UserData_Achievement_State = "UserData_Achievement_State";

	/// <summary>
	/// Element i is the count of AchieveType i.
	/// </summary>
	public int[] achievementCount;
	/// <summary>
	/// Element i is the state of the achievement with index i + 1.
	/// </summary>
	public int[] achievementState;

	private List<AchievementData> achievementData = null;

	public override void Init()
	{
		achievementCount = new int[System.Enum.GetValues(typeof(AchieveType)).Length];
		achievementState = new int[getAchievementData().Count];

		loadAchievementCount();
		loadAchievementState();
	}

	public List<AchievementData> getAchievementData()
	{
		if (achievementData == null)
		{
			achievementData = XmlParser.Read<AchievementData>("AchievementData");
		}
		return achievementData;
	}

	#region Count
	public void addAchievementCount(int add, AchieveType type)
	{
		// Adds saturate at int.MaxValue instead of wrapping.
		long count = (long)achievementCount[(int)type] + add;
		if (count > int.MaxValue)
		{
			count = int.MaxValue;
		}
		achievementCount[(int)type] = (int)count;

		refreshAchievementState(type);
	}

	/// <summary>
	/// Keeps the highest value given, so the berry count is the most gold ever held.
	/// </summary>
	public void setAchievementCount(long count, AchieveType type)
	{
		if (count > int.MaxValue)
		{
			count = int.MaxValue;
		}

		if (count > achievementCount[(int)type])
		{
			achievementCount[(int)type] = (int)count;
		}

		refreshAchievementState(type);
	}

	public void saveAchievementCount()
	{
		ES2.Save<int>(achievementCount, UserData_Achievement_Count);
	}

	/// <summary>
	/// A saved array of another length is copied into the current one as far as both go.
	/// </summary>
	public void loadAchievementCount()
	{
		if (ES2.Exists(UserData_Achievement_Count))
		{
			int[] saved = ES2.LoadArray<int>(UserData_Achievement_Count);
			for (int i = 0; i < Mathf.Min(saved.Length, achievementCount.Length); i++)
			{
				achievementCount[i] = saved[i];
			}
		}
	}
	#endregion

	#region State
	/// <summary>
	/// Marks every achievement of the type whose goal the count has reached, and saves the states
	/// when one is newly reached.
	/// </summary>
	private void refreshAchievementState(AchieveType type)
	{
		bool changed = false;
		for (int i = 0; i < achievementData.Count; i++)
		{
			if (achievementData[i].type == (int)type && achievementState[i] == 0 && achievementCount[(int)type] >= achievementData[i].goal)
			{
				achievementState[i] = 1;
				changed = true;
			}
		}

		if (changed)
		{
			saveAchievementState();
		}
	}

	public void saveAchievementState()
	{
		ES2.Save<int>(achievementState, UserData_Achievement_State);
	}

	public void loadAchievementState()
	{
		if (ES2.Exists(UserData_Achievement_State))
		{
			int[] saved = ES2.LoadArray<int>(UserData_Achievement_State);
			for (int i = 0; i < Mathf.Min(saved.Length, achievementState.Length); i++)
			{
				achievementState[i] = saved[i];
			}
		}
	}
	#endregion
}
