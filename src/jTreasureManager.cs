using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of MainScene/Object_Treasure. A treasure box pays gold or jewels; a dismantled monster
/// turns into special materials of both seas, which the office upgrades need. The reward is
/// granted and saved when shown, and Ok closes the popup.
/// </summary>
public class jTreasureManager : MonoBehaviour
{
	public enum TreasureMode
	{
		TreasureMode_TreasureBox,
		TreasureMode_Material_Transform_FisherBowl,
		TreasureMode_Material_Transform_Seamonster,
	}

	public UILabel label_Title;

	public UISprite sprite_Reward1;
	public UILabel label_Reward1;

	public UISprite sprite_Reward2;
	public UILabel label_Reward2;

	/// <summary>
	/// Set when this popup played the event, so that only it ends the event on close.
	/// </summary>
	private bool isPlayingEvent = false;

	/// <summary>
	/// index is the monster level for the transform modes (the 1-based SeaMonsterData row), and
	/// unused for the treasure box. A second call while open grants another reward.
	/// </summary>
	public void showTreasure(TreasureMode mode, int index)
	{
		if (!jUserDefine.isPlayingEvent)
		{
			MonoSingleton<jMainManager>.inst.eventPlay();
			isPlayingEvent = true;
		}

		if (mode == TreasureMode.TreasureMode_TreasureBox)
		{
			openTreasureBox();
		}
		else
		{
			transformMaterial(index);
		}
	}

	/// <summary>
	/// One box in ten holds 1 to 3 jewels; the others hold gold worth 10 to 30 of the best fish
	/// the net can catch.
	/// </summary>
	private void openTreasureBox()
	{
		label_Title.text = "보물상자";

		if (Random.Range(0, 10) == 0)
		{
			int jewel = Random.Range(1, 4);
			MonoSingleton<jUserData>.inst.addJewel(jewel);

			sprite_Reward1.spriteName = "image_jewel";
			label_Reward1.text = "보석 " + jewel + "개";
		}
		else
		{
			long gold = (long)MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * Random.Range(10, 31);
			MonoSingleton<jUserData>.inst.addGold(gold);

			sprite_Reward1.spriteName = "image_gold";
			label_Reward1.text = gold.ToString("N0") + "베리";
		}

		sprite_Reward2.gameObject.SetActive(false);
		label_Reward2.gameObject.SetActive(false);
	}

	/// <summary>
	/// A monster of level L gives L of one white sea material and L of one deep sea material,
	/// each picked from 1 to 6. Both are saved at once by jUserData_SpecialMaterial.
	/// </summary>
	private void transformMaterial(int level)
	{
		List<SeaMonsterData> monsterData = XmlParser.Read<SeaMonsterData>("SeaMonsterData");
		label_Title.text = monsterData[level - 1].name + " 분해";

		int white = Random.Range(1, 7);
		int deep = Random.Range(1, 7);
		jUserData_SpecialMaterial.addSpecialMaterial_WhiteSea(white, level);
		jUserData_SpecialMaterial.addSpecialMaterial_DeepSea(deep, level);

		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");

		sprite_Reward1.spriteName = "white_material" + white;
		label_Reward1.text = "x" + level;

		sprite_Reward2.gameObject.SetActive(true);
		label_Reward2.gameObject.SetActive(true);
		sprite_Reward2.spriteName = "deep_material" + deep;
		label_Reward2.text = "x" + level;
	}

	public void hideTreasure()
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

		hideTreasure();
	}
}
