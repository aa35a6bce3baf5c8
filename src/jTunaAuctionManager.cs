using UnityEngine;
using System.Collections;

/// <summary>
/// Root of MainScene/Object_Tuna. The caught tuna goes to auction: the bid climbs for three
/// seconds from its market price to 10 to 30 times that, then it is sold and the gold granted.
/// Ok during the bidding sells at once.
/// </summary>
public class jTunaAuctionManager : MonoBehaviour
{
	public UILabel label_Name;
	public UILabel label_Price;
	public UILabel label_Result;

	/// <summary>
	/// The fish number of the tuna, as the tuna bubble shows it ("fish22").
	/// </summary>
	private int tunaIndex = 22;

	private long basePrice;
	private long finalPrice;
	private bool isBidding = false;

	/// <summary>
	/// Set when this popup played the event, so that only it ends the event on close.
	/// </summary>
	private bool isPlayingEvent = false;

	/// <summary>
	/// A second tuna while the bidding runs sells the first one, then starts again.
	/// </summary>
	public void showTunaAuction()
	{
		if (!jUserDefine.isPlayingEvent)
		{
			MonoSingleton<jMainManager>.inst.eventPlay();
			isPlayingEvent = true;
		}

		if (isBidding)
		{
			StopCoroutine("playAuction");
			endAuction();
		}

		FisheryItemData tuna = MonoSingleton<jMainManager>.inst.getFishData()[tunaIndex - 1];

		// The market price carries the ghost shop fishery bonus, as the fishery's prices do.
		basePrice = (long)(tuna.price * jUserDefine.ghostShopItemValue_Fishery);
		finalPrice = basePrice * Random.Range(10, 31);

		label_Name.text = tuna.name + " 경매";
		label_Price.text = basePrice.ToString("N0") + "베리";
		label_Result.gameObject.SetActive(false);

		isBidding = true;
		StartCoroutine("playAuction");
	}

	IEnumerator playAuction()
	{
		for (int i = 1; i <= 3; ++i)
		{
			yield return new WaitForSeconds(1.0f);

			long bid = basePrice + (finalPrice - basePrice) * i / 3;
			label_Price.text = bid.ToString("N0") + "베리";
			MonoSingleton<jAudioManager>.inst.playSfx("bubble");
		}

		endAuction();
	}

	private void endAuction()
	{
		isBidding = false;

		MonoSingleton<jUserData>.inst.addGold(finalPrice);

		label_Price.text = finalPrice.ToString("N0") + "베리";
		label_Result.gameObject.SetActive(true);
		label_Result.text = "낙찰! " + finalPrice.ToString("N0") + "베리에 판매하였습니다.";
	}

	public void hideTunaAuction()
	{
		if (isPlayingEvent)
		{
			MonoSingleton<jMainManager>.inst.eventEnd();
		}

		Destroy(gameObject);
	}

	public void clickedButton_Ok()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		if (isBidding)
		{
			StopCoroutine("playAuction");
			endAuction();
		}

		hideTunaAuction();
	}
}
