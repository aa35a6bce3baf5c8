using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the coupon quizzes and the answers already used. An answer pays its jewels once; the
/// used answers live under one key in the current default save location and are read again at
/// each use, so a wiped save frees them.
/// </summary>
public class jCouponQuizManager : MonoSingleton<jCouponQuizManager>
{
	public enum CouponResult
	{
		CouponResult_Ok,
		CouponResult_Empty,
		CouponResult_Wrong,
		CouponResult_Used,
	}

	static string UserData_CouponQuiz_Used = "UserData_CouponQuiz_Used";

	private List<CouponQuizData> quizData = null;
	private List<string> usedCoupon = new List<string>();

	private List<CouponQuizData> getQuizData()
	{
		if (quizData == null)
		{
			quizData = XmlParser.Read<CouponQuizData>("CouponQuizData");
		}
		return quizData;
	}

	/// <summary>
	/// Spaces are dropped, so "황금 거북" matches "황금거북".
	/// </summary>
	private static string normalize(string answer)
	{
		return answer.Replace(" ", string.Empty).Trim();
	}

	/// <summary>
	/// A random question whose answer is not used yet, or "" when every quiz is used.
	/// </summary>
	public string getCouponQuizQuestion()
	{
		getSavedQuizData();

		List<CouponQuizData> unused = new List<CouponQuizData>();
		foreach (CouponQuizData data in getQuizData())
		{
			if (!usedCoupon.Contains(normalize(data.answer)))
			{
				unused.Add(data);
			}
		}

		if (unused.Count == 0)
		{
			return string.Empty;
		}
		return unused[Random.Range(0, unused.Count)].question;
	}

	/// <summary>
	/// Checks a typed answer. A right, unused one is marked used and saved, and its jewels are
	/// returned through jewel; anything else returns its refusal and 0 jewels.
	/// </summary>
	public CouponResult useCoupon(string answer, out int jewel)
	{
		jewel = 0;
		string typed = normalize(answer);

		getSavedQuizData();

		if (typed.Length == 0)
		{
			return CouponResult.CouponResult_Empty;
		}

		foreach (CouponQuizData data in getQuizData())
		{
			if (normalize(data.answer) == typed)
			{
				if (usedCoupon.Contains(typed))
				{
					return CouponResult.CouponResult_Used;
				}

				usedCoupon.Add(typed);
				setSavedQuizData();

				jewel = data.jewel;
				return CouponResult.CouponResult_Ok;
			}
		}
		return CouponResult.CouponResult_Wrong;
	}

	/// <summary>
	/// The used answers, as a backup sends them.
	/// </summary>
	public List<string> getUsedCouponQuiz()
	{
		getSavedQuizData();
		return new List<string>(usedCoupon);
	}

	/// <summary>
	/// Replaces the used answers, as a restore does, and saves them.
	/// </summary>
	public void setUsedCouponQuiz(List<string> list)
	{
		usedCoupon = new List<string>();
		foreach (string coupon in list)
		{
			usedCoupon.Add(normalize(coupon));
		}
		setSavedQuizData();
	}

	/// <summary>
	/// Reads the used answers from the default save location; none when nothing is saved there.
	/// </summary>
	public void getSavedQuizData()
	{
		usedCoupon = new List<string>();
		if (ES2.Exists(UserData_CouponQuiz_Used))
		{
			usedCoupon.AddRange(ES2.LoadArray<string>(UserData_CouponQuiz_Used));
		}
	}

	/// <summary>
	/// Writes the used answers to the default save location.
	/// </summary>
	public void setSavedQuizData()
	{
		ES2.Save<string>(usedCoupon.ToArray(), UserData_CouponQuiz_Used);
	}
}
