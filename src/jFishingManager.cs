/*
 * Drives the fishing upgrade panel for three tracks (fisherman, net and bait), reading and
 * changing the player's levels, gold, jewels and materials through the jUserData singleton.
 * showFishing loads the three upgrade tables and must run before the other methods, since they all
 * index them. A manufacture button picks a track and stores its next-level entry in currentData.
 * The gold, jewel and material buttons read that entry back to charge the player and raise the
 * level. Three object_State panels act as steps, and each finished purchase redraws the tabs
 * through refreshData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class jFishingManager : MonoBehaviour
{
	/// <summary>
	/// Indexed 0 fisherman, 1 net, 2 bait; label_TabLevel, label_TabName and label_TabDesc use the
	/// same order.
	/// </summary>
	public UISprite[] sprite_TabImage;

	/// <summary>
	/// Four overlays: 0 is switched on once every special fisherman is owned, and 1 to 3 when the
	/// fisherman, net or bait track is at its max level.
	/// </summary>
	public GameObject[] object_ButtonBlind;

	public UILabel[] label_TabLevel;

	public UILabel[] label_TabName;

	public UILabel[] label_TabDesc;

	/// <summary>
	/// Step panels, with exactly one active after each handler that changes them: 0 the tab list, 1
	/// the chosen upgrade, 2 the material step, which only the net and bait gold button opens.
	/// </summary>
	public GameObject[] object_State;

	public UISprite sprite_UpgradeMentImage;

	public UILabel label_UpgradeGold;

	public GameObject object_UpgradeJewel;

	public UILabel label_UpgradeJewel;

	public GameObject object_UpgradeDesc;

	public UILabel label_UpgradeDesc;

	public UISprite sprite_ThumbNail1;

	public UISprite sprite_ThumbNail2;

	public UILabel label_NextLevel;

	public UILabel label_NextName;

	public UILabel label_NextDesc;

	public UILabel label_NextRequire;

	public UISprite sprite_NextMaterial;

	public UILabel label_NextMaterialCount;

	public GameObject object_FisherMan;

	/// <summary>
	/// In each upgrade table, entry i describes level i + 1, so [level - 1] is the current level
	/// and [level] the next one.
	/// </summary>
	private List<UpgradeData> upgradeData_FisherMan;

	private List<UpgradeData> upgradeData_FishNet;

	private List<UpgradeData> upgradeData_Bait;

	/// <summary>
	/// Next-level entry of the track picked in clikcedButton_Manufacture; the gold, jewel and
	/// material handlers charge from it, so it stays null until a track has been picked.
	/// </summary>
	private UpgradeData currentData;

	/// <summary>
	/// 1 is fisherman, 2 is net, and any other value is bait, taken from the last digit of the
	/// pressed button's name.
	/// </summary>
	private int currentUpgrade_Index;

	/// <summary>
	/// Fetches the tables again on every call, then redraws the tabs.
	/// </summary>
	public void showFishing()
	{
		this.upgradeData_FisherMan = jUpgradeDataManager.getUpgradeData_FisherMan();
		this.upgradeData_FishNet = jUpgradeDataManager.getUpgradeData_FishNet();
		this.upgradeData_Bait = jUpgradeDataManager.getUpgradeData_Bait();
		this.refreshData();
	}

	/// <summary>
	/// Redraws the tab list from the current levels and returns to panel 0. Levels must start at 1,
	/// because each table is read at level - 1 and a level of 0 would index -1.
	/// </summary>
	private void refreshData()
	{
		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		int fishNetLevel = MonoSingleton<jUserData>.inst.getFishNetLevel();
		int baitLevel = MonoSingleton<jUserData>.inst.getBaitLevel();
		// num becomes the 1-based position of the first special fisherman not owned; for example,
		// owning only the first gives 2. It stays 0 only when every one is owned, which turns on
		// blind 0.
		int num = 0;
		bool[] specialFisherman_All = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			if (!specialFisherman_All[i])
			{
				num = i + 1;
				break;
			}
		}
		// Blinds are only switched on here, never off.
		if (num == 0)
		{
			this.object_ButtonBlind[0].SetActive(true);
		}
		if (fisherManLevel == jUserData.FisherMan_Level_Max)
		{
			this.object_ButtonBlind[1].SetActive(true);
		}
		if (fishNetLevel == jUserData.Fishing_Level_Max)
		{
			this.object_ButtonBlind[2].SetActive(true);
		}
		if (baitLevel == jUserData.Fishing_Level_Max)
		{
			this.object_ButtonBlind[3].SetActive(true);
		}
		this.sprite_TabImage[0].spriteName = "fs_man" + fisherManLevel;
		// Net sprites are numbered one below the level, so level 3 shows fs_net2, while fisherman
		// and bait sprites use the level itself.
		this.sprite_TabImage[1].spriteName = "fs_net" + (fishNetLevel - 1);
		this.sprite_TabImage[2].spriteName = "bait" + baitLevel;
		// The bait sprite is first set to its native pixel size, then scaled so its longer side is
		// 80 with the aspect kept: 120x60 becomes 80x40, 50x100 becomes 40x80, and a square takes
		// the else branch and becomes 80x80.
		this.sprite_TabImage[2].MakePixelPerfect();
		if (this.sprite_TabImage[2].height > this.sprite_TabImage[2].width)
		{
			this.sprite_TabImage[2].SetDimensions((int)((float)this.sprite_TabImage[2].width * 80f / (float)this.sprite_TabImage[2].height), 80);
		}
		else
		{
			this.sprite_TabImage[2].SetDimensions(80, (int)((float)this.sprite_TabImage[2].height * 80f / (float)this.sprite_TabImage[2].width));
		}
		this.label_TabLevel[0].text = "Lv." + fisherManLevel;
		this.label_TabLevel[1].text = "Lv." + fishNetLevel;
		this.label_TabLevel[2].text = "Lv." + baitLevel;
		this.label_TabName[0].text = this.upgradeData_FisherMan[fisherManLevel - 1].name;
		this.label_TabName[1].text = this.upgradeData_FishNet[fishNetLevel - 1].name;
		this.label_TabName[2].text = this.upgradeData_Bait[baitLevel - 1].name;
		// Up to level 8 the fisherman tab shows the level as a headcount. Above 8 the count stays
		// at 8 and the level's table description is appended, so level 10 appends entry [9].desc.
		if (fisherManLevel > 8)
		{
			this.label_TabDesc[0].text = "8명 보유 중, " + this.upgradeData_FisherMan[fisherManLevel - 1].desc;
		}
		else
		{
			this.label_TabDesc[0].text = fisherManLevel + "명 보유 중";
		}
		this.label_TabDesc[1].text = this.upgradeData_FishNet[fishNetLevel - 1].desc + "\n이벤트 획득 베리 UP";
		this.label_TabDesc[2].text = this.upgradeData_Bait[baitLevel - 1].desc;
		this.object_State[0].SetActive(true);
		this.object_State[1].SetActive(false);
		this.object_State[2].SetActive(false);
		this.object_UpgradeDesc.SetActive(false);
	}

	/// <summary>
	/// Closes the current popup before opening the event shop, passing the two arguments unchanged.
	/// </summary>
	public void clikcedButton_SpecialFisherman()
	{
		MonoSingleton<jMainManager>.inst.popupMenuManager.clickedButton_ClosePopupMenu();
		MonoSingleton<jCommonManager>.inst.showEventShop(2, 1);
	}

	/// <summary>
	/// The pressed button's name must end in a digit, or int.Parse throws. A track already at max
	/// level returns before any sound or panel change, which leaves currentData as it was.
	/// </summary>
	public void clikcedButton_Manufacture(GameObject button)
	{
		int num = int.Parse(button.name.Substring(button.name.Length - 1, 1));
		this.currentUpgrade_Index = num;
		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		int fishNetLevel = MonoSingleton<jUserData>.inst.getFishNetLevel();
		int baitLevel = MonoSingleton<jUserData>.inst.getBaitLevel();
		this.object_UpgradeDesc.SetActive(false);
		if (num == 1)
		{
			if (fisherManLevel >= jUserData.FisherMan_Level_Max)
			{
				return;
			}
			// From fisherman level 8 the header switches and the next entry's description is
			// shown, matching the headcount cap in refreshData.
			if (fisherManLevel >= 8)
			{
				this.sprite_UpgradeMentImage.spriteName = "p8_text4";
				this.object_UpgradeDesc.SetActive(true);
				this.label_UpgradeDesc.text = this.upgradeData_FisherMan[fisherManLevel].desc;
			}
			else
			{
				this.sprite_UpgradeMentImage.spriteName = "p8_text1";
			}
			this.object_FisherMan.GetComponent<jFishingFisherman>().setCharacterLook();
		}
		else if (num == 2)
		{
			if (fishNetLevel >= jUserData.Fishing_Level_Max)
			{
				return;
			}
			this.sprite_UpgradeMentImage.spriteName = "p8_text2";
		}
		else
		{
			if (baitLevel >= jUserData.Fishing_Level_Max)
			{
				return;
			}
			this.sprite_UpgradeMentImage.spriteName = "p8_text3";
		}
		this.sprite_UpgradeMentImage.MakePixelPerfect();
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		this.object_State[0].SetActive(false);
		this.object_State[1].SetActive(true);
		this.object_State[2].SetActive(false);
		if (num == 1)
		{
			this.object_FisherMan.SetActive(true);
			// The jewel price is hidden from fisherman level 11 and from net or bait level 14;
			// below those it is read from the next-level entry.
			if (fisherManLevel >= 11)
			{
				this.object_UpgradeJewel.SetActive(false);
			}
			else
			{
				this.object_UpgradeJewel.SetActive(true);
				this.label_UpgradeJewel.text = this.upgradeData_FisherMan[fisherManLevel].reuireJewel.ToString("N0");
			}
			this.sprite_ThumbNail1.gameObject.SetActive(false);
			this.sprite_ThumbNail2.gameObject.SetActive(false);
			this.label_NextLevel.text = "Lv." + (fisherManLevel + 1);
			this.label_NextName.text = this.upgradeData_FisherMan[fisherManLevel].name;
			this.label_NextDesc.text = this.upgradeData_FisherMan[fisherManLevel].desc;
			this.currentData = this.upgradeData_FisherMan[fisherManLevel];
			long num2 = this.currentData.requireGold;
			int ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
			// Gold is reduced by the percentage of shop item 10. For example, 10000 gold at 15%
			// becomes 8500, and the product is truncated. The same formula is repeated in
			// clikcedButton_Gold and clikcedButton_Material, so the shown and charged prices only
			// match while all copies agree.
			num2 = num2 * (100 - ghostShopItemValue) / 100;
			Debug.Log("어업 업그레이드 골드 : " + ghostShopItemValue + "%감소");
			this.label_UpgradeGold.text = num2.ToString("N0");
		}
		else if (num == 2)
		{
			this.object_FisherMan.SetActive(false);
			if (fishNetLevel >= 14)
			{
				this.object_UpgradeJewel.SetActive(false);
			}
			else
			{
				this.object_UpgradeJewel.SetActive(true);
				this.label_UpgradeJewel.text = this.upgradeData_FishNet[fishNetLevel].reuireJewel.ToString("N0");
			}
			this.sprite_ThumbNail1.gameObject.SetActive(true);
			this.sprite_ThumbNail2.gameObject.SetActive(false);
			// The thumbnail shows the next net because net sprites run one below the level:
			// upgrading from level 3 to 4 shows fs_net3.
			this.sprite_ThumbNail1.spriteName = "fs_net" + fishNetLevel;
			this.label_NextLevel.text = "Lv." + (fishNetLevel + 1);
			this.label_NextName.text = this.upgradeData_FishNet[fishNetLevel].name;
			this.label_NextDesc.text = this.upgradeData_FishNet[fishNetLevel].desc;
			this.sprite_NextMaterial.spriteName = "material" + this.upgradeData_FishNet[fishNetLevel].materialIndex;
			// Owned count of the next entry's material. Material indices are 1-based, as the name
			// lookup at materialIndex - 1 below shows.
			int materialCount = MonoSingleton<jUserData>.inst.getMaterialCount(this.upgradeData_FishNet[fishNetLevel].materialIndex);
			this.currentData = this.upgradeData_FishNet[fishNetLevel];
			long num3 = this.currentData.requireGold;
			int ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
			num3 = num3 * (100 - ghostShopItemValue) / 100;
			Debug.Log("어업 업그레이드 골드 : " + ghostShopItemValue + "%감소");
			this.label_UpgradeGold.text = num3.ToString("N0");
			int num4 = this.currentData.materialCount;
			ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
			// Material cost uses shop item 11's percentage and rounds to the nearest integer
			// instead of truncating like gold: 7 at 15% is 5.95, shown as 6. Mathf.Round sends
			// exact halves to the even integer, so 5 at 50% gives 2.
			num4 = (int)Mathf.Round((float)num4 * (float)(100 - ghostShopItemValue) / 100f);
			Debug.Log("어업 업그레이드 재료 : " + ghostShopItemValue + "%감소");
			this.label_NextRequire.text = string.Concat(new object[]
			{
				"제작을 위해 ",
				MonoSingleton<jFishAndMaterialData>.inst.getMaterialData()[this.currentData.materialIndex - 1].name,
				" ",
				num4,
				"개가 필요합니다."
			});
			// Shows owned (capped at the requirement) over required: owning 10 of 6 gives 6/6, and
			// owning 3 gives 3/6. clikcedButton_Material parses this text back, so it must keep
			// the a/b shape.
			this.label_NextMaterialCount.text = Mathf.Min(num4, materialCount) + "/" + num4;
		}
		else
		{
			// Bait branch, which follows the net branch but uses the bait table and its own
			// thumbnail.
			this.object_FisherMan.SetActive(false);
			if (baitLevel >= 14)
			{
				this.object_UpgradeJewel.SetActive(false);
			}
			else
			{
				this.object_UpgradeJewel.SetActive(true);
				this.label_UpgradeJewel.text = this.upgradeData_Bait[baitLevel].reuireJewel.ToString("N0");
			}
			this.sprite_ThumbNail1.gameObject.SetActive(false);
			this.sprite_ThumbNail2.gameObject.SetActive(true);
			// The bait thumbnail uses level + 1, the next bait, since bait sprites match their
			// level.
			this.sprite_ThumbNail2.spriteName = "bait" + (baitLevel + 1);
			this.sprite_ThumbNail2.MakePixelPerfect();
			this.label_NextLevel.text = "Lv." + (baitLevel + 1);
			this.label_NextName.text = this.upgradeData_Bait[baitLevel].name;
			this.label_NextDesc.text = this.upgradeData_Bait[baitLevel].desc;
			this.sprite_NextMaterial.spriteName = "material" + this.upgradeData_Bait[baitLevel].materialIndex;
			int materialCount2 = MonoSingleton<jUserData>.inst.getMaterialCount(this.upgradeData_Bait[baitLevel].materialIndex);
			this.currentData = this.upgradeData_Bait[baitLevel];
			long num5 = this.currentData.requireGold;
			int ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
			num5 = num5 * (100 - ghostShopItemValue) / 100;
			Debug.Log("어업 업그레이드 골드 : " + ghostShopItemValue + "%감소");
			this.label_UpgradeGold.text = num5.ToString("N0");
			int num6 = this.currentData.materialCount;
			ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
			num6 = (int)Mathf.Round((float)num6 * (float)(100 - ghostShopItemValue) / 100f);
			Debug.Log("어업 업그레이드 재료 : " + ghostShopItemValue + "%감소");
			this.label_NextRequire.text = string.Concat(new object[]
			{
				"제작을 위해 ",
				MonoSingleton<jFishAndMaterialData>.inst.getMaterialData()[this.currentData.materialIndex - 1].name,
				" ",
				num6,
				"개가 필요합니다."
			});
			this.label_NextMaterialCount.text = Mathf.Min(num6, materialCount2) + "/" + num6;
		}
		// The material sprite is sized once here for net and bait; the fisherman branch never sets
		// its name.
		this.sprite_NextMaterial.MakePixelPerfect();
	}

	/// <summary>
	/// Digit 2 goes back from panel 1 to the tab list, and 3 from panel 2 to panel 1. Other digits
	/// only play the sound, and a name not ending in a digit throws after the sound.
	/// </summary>
	public void clikcedButton_ManufactureCancel(GameObject button)
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		int num = int.Parse(button.name.Substring(button.name.Length - 1, 1));
		if (num == 2)
		{
			this.object_State[0].SetActive(true);
			this.object_State[1].SetActive(false);
			this.object_State[2].SetActive(false);
		}
		else if (num == 3)
		{
			this.object_State[0].SetActive(false);
			this.object_State[1].SetActive(true);
			this.object_State[2].SetActive(false);
		}
	}

	/// <summary>
	/// A shortfall against the discounted price plays the lack sound and changes nothing. The
	/// fisherman is paid for and levelled at once. Net and bait are not charged here; only panel 2
	/// opens, and there clikcedButton_Material takes the gold and the material together.
	/// </summary>
	public void clikcedButton_Gold()
	{
		long num = this.currentData.requireGold;
		long gold = MonoSingleton<jUserData>.inst.getGold();
		int ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		num = num * (100 - ghostShopItemValue) / 100;
		if (num > gold)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		if (this.currentUpgrade_Index == 1)
		{
			// Gold is taken before the level rises, and the new level picks the message: 8 to 9
			// gives the upgrade text, 3 to 4 the recruit text.
			MonoSingleton<jUserData>.inst.addGold(-1L * num, true);
			MonoSingleton<jUserData>.inst.addFisherManLevel();
			MonoSingleton<jMainManager>.inst.refreshManagementData();
			MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
			int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
			if (fisherManLevel > 8)
			{
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어부를 업그레이드 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
			}
			else
			{
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어부를 영입 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
			}
			MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
			this.refreshData();
			this.object_State[0].SetActive(true);
			this.object_State[1].SetActive(false);
			this.object_State[2].SetActive(false);
			// The badge refresh runs after the new gold and level are stored.
			MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();
		}
		else
		{
			this.object_State[0].SetActive(false);
			this.object_State[1].SetActive(false);
			this.object_State[2].SetActive(true);
		}
	}

	/// <summary>
	/// Checks the jewel balance, then asks for confirmation; nothing is charged until the popup
	/// calls purchaseFishing.
	/// </summary>
	public void clikcedButton_Jewel()
	{
		int reuireJewel = this.currentData.reuireJewel;
		int jewel = MonoSingleton<jUserData>.inst.getJewel();
		if (reuireJewel > jewel)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		string @string = string.Empty;
		if (this.currentUpgrade_Index == 1)
		{
			int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
			// The question depends on the level before purchase: below 8 it asks to add a
			// fisherman, and from 8 on to upgrade, as the header does.
			if (fisherManLevel >= 8)
			{
				@string = "어부를 업그레이드 하시겠습니까?";
			}
			else
			{
				@string = "어부를 추가 하시겠습니까?";
			}
		}
		else if (this.currentUpgrade_Index == 2)
		{
			@string = this.currentData.name + "을 구매하시겠습니까?";
		}
		else
		{
			@string = this.currentData.name + "을(를) 구매하시겠습니까?";
		}
		MonoSingleton<jCommonManager>.inst.showSimplePopup(@string, 2f, jSimplePopupManager.PopupType.PopupType_Select, new jSimplePopupManager.POPUP_CALLBACK(this.purchaseFishing), string.Empty);
	}

	/// <summary>
	/// Callback of the jewel confirmation; param is unused. It charges currentData's jewel price,
	/// raises the chosen track's level and sends the new level through sendRetention. Only the
	/// fisherman branch refreshes the main view's management data and fisherman.
	/// </summary>
	private void purchaseFishing(string param)
	{
		int reuireJewel = this.currentData.reuireJewel;
		MonoSingleton<jUserData>.inst.addJewel(-1 * reuireJewel, true);
		if (this.currentUpgrade_Index == 1)
		{
			MonoSingleton<jUserData>.inst.addFisherManLevel();
			BecomeOfferwallAds.Instance.sendRetention(MonoSingleton<jUserData>.inst.getFisherManLevel() + "렙 어부구매");
			MonoSingleton<jMainManager>.inst.refreshManagementData();
			MonoSingleton<jMainManager>.inst.refreshFisherMan(true);
			int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
			// Tested on the level after purchase, so it agrees with clikcedButton_Jewel's question
			// on the level before: 8 before is 9 after, and both pick the upgrade text.
			if (fisherManLevel > 8)
			{
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어부를 업그레이드 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
			}
			else
			{
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어부를 추가 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
			}
		}
		else if (this.currentUpgrade_Index == 2)
		{
			MonoSingleton<jUserData>.inst.addFishNetLevel();
			BecomeOfferwallAds.Instance.sendRetention(MonoSingleton<jUserData>.inst.getFishNetLevel() + "렙 그물구매");
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("그물을 업그레이드 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
		}
		else
		{
			MonoSingleton<jUserData>.inst.addBaitLevel();
			BecomeOfferwallAds.Instance.sendRetention(MonoSingleton<jUserData>.inst.getBaitLevel() + "렙 미끼구매");
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("미끼를 업그레이드 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
		}
		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		this.refreshData();
		this.object_State[0].SetActive(true);
		this.object_State[1].SetActive(false);
		this.object_State[2].SetActive(false);
		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();
	}

	/// <summary>
	/// Material step for net or bait. Readiness comes from label_NextMaterialCount, not a new
	/// count. Because the owned side is capped, the halves are equal exactly when enough is owned:
	/// 6/6 passes, while 3/6 plays the lack sound. The gold balance is not checked again here;
	/// clikcedButton_Gold checked it before opening panel 2.
	/// </summary>
	public void clikcedButton_Material()
	{
		string[] separator = new string[]
		{
			"/"
		};
		// The label must hold two numbers split by a slash for both indexes and both parses to
		// succeed.
		string[] array = this.label_NextMaterialCount.text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		if (int.Parse(array[0]) != int.Parse(array[1]))
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		long num = this.currentData.requireGold;
		int ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		num = num * (100 - ghostShopItemValue) / 100;
		MonoSingleton<jUserData>.inst.addGold(-1L * num, true);
		// The material deduction repeats the label's rounding, so the count removed equals the
		// count shown.
		int num2 = this.currentData.materialCount;
		ghostShopItemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
		Debug.Log("어업 업그레이드 재료 : " + ghostShopItemValue + "%감소");
		num2 = (int)Mathf.Round((float)num2 * (float)(100 - ghostShopItemValue) / 100f);
		MonoSingleton<jUserData>.inst.addMaterialCount(this.currentData.materialIndex, -1 * num2, true);
		// Index 1 never reaches here, because its gold button pays directly; 2 is net and any
		// other value is bait.
		if (this.currentUpgrade_Index == 2)
		{
			MonoSingleton<jUserData>.inst.addFishNetLevel();
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("그물을 업그레이드 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
		}
		else
		{
			MonoSingleton<jUserData>.inst.addBaitLevel();
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("미끼를 업그레이드 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0f);
		}
		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		this.refreshData();
		this.object_State[0].SetActive(true);
		this.object_State[1].SetActive(false);
		this.object_State[2].SetActive(false);
		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();
	}
}
