using UnityEngine;

/// <summary>
/// Times kept in the save with Easy Save, as jUserData keeps its values. The video ad time is the
/// moment the next free video-ad potion unlocks, stored with ToBinary.
/// </summary>
public class jTimeData
{
	static string TimeData_VideoAd = "TimeData_VideoAd";

	public static bool isExistVideoAdTime()
	{
		return ES2.Exists(TimeData_VideoAd);
	}

	public static System.DateTime getVideoAdTime()
	{
		return System.DateTime.FromBinary(ES2.Load<long>(TimeData_VideoAd));
	}

	/// <summary>
	/// The next free potion unlocks the given number of minutes from now.
	/// </summary>
	public static void setVideoAdTime(int minutes)
	{
		ES2.Save<long>(System.DateTime.Now.AddMinutes(minutes).ToBinary(), TimeData_VideoAd);
	}
}
