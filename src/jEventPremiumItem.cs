/*
 * Shop item data: index, price and rewards. The gold variant recomputes its berry reward from the
 * highest fish price on every enable.
 */
using UnityEngine;

public class jEventPremiumItem : MonoBehaviour{

	public int itemIndex;
	
	public int itemPrice;
	
	public int itemReward;
	public long itemReward_Gold;
}

public class jEventGoldItem : jEventPremiumItem
{
	public UILabel label_Berry;

	public int berryRatio;
	public int berryBonus = 0;

	void OnEnable()
	{
		// Example: highest fish price 1,000, berryRatio 5 and berryBonus 20 give 5,000 + 1,000 =
		// 6,000.
		long value = (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * (long)berryRatio;
		// The bonus is truncated to whole berries.
		long bonus = value * berryBonus / 100;
		
		label_Berry.text = (value+bonus).ToString("N0");
		itemReward_Gold = value+bonus;
		
		Debug.Log("on enable : Gold Item");
	}
}
