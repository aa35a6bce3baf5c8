/*
 * Runs the fish bowl screen: showFishBowl loads the upgrade table and sea monster data.
 * refreshFishBowl then sets the monster cap, background and title from the user's bowl level, and
 * setSeaMonster spawns a jFishBowlMonster for each stored monster that is not already under the
 * parent. Upgrading moves through the upgrade panel filled by refreshUpgradeData, then a gold
 * check that only opens the make view, then a material payment that spends gold and materials; the
 * jewel path goes straight to a confirm popup. The detail, sell and dismantle actions act on the
 * monster last opened in the detail panel. Prices and rewards are scaled by ghost shop percentages
 * that are read again at each use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class jFishBowlManager : MonoBehaviour
{
	// Fishbowl
	public UILabel label_FishBowlTitle;
	public UILabel label_FishCount;
	public GameObject object_FishBowl_Sub1;
	public GameObject object_FishBowl_Sub2;
	public GameObject object_FishBowl_Sub2_Upgrade;
	public GameObject object_FishBowl_Sub2_Make;

	// Fishbowl Upgrade
	public GameObject object_FishBowl_FishDetail;
	public GameObject prefab_FishBowlMonster;
	public Transform transform_FishBowlMonsterParent;

	public GameObject object_UpgradeButton;

	public UILabel label_NextName;
	public UILabel label_NextGold;
	public UILabel label_NextJewel;
	public UILabel label_NextDesc;
	public UILabel label_NextRequire;
	public UILabel label_NextMaterialCount;
	public UISprite sprite_NextMaterial;
	public UI2DSprite sprite_FishBowlBg;
	public UI2DSprite sprite_FishBowlMiniBg;

	/// <summary>
	/// Upgrade table with one entry per bowl level: entry i describes level i+1, so the current
	/// level's entry is at level-1 and the next upgrade's entry is at level.
	/// </summary>
	private List<UpgradeData> fishBowlUpgradeData;

	/// <summary>
	/// Sea monster definitions, indexed by monster index minus one.
	/// </summary>
	private List<SeaMonsterData> seaMonsterData;

	/// <summary>
	/// Entry for the next upgrade, set by refreshUpgradeData and read by the gold, jewel and
	/// material handlers, so the upgrade panel must be opened before any of them run.
	/// </summary>
	private UpgradeData currentData;

	public UISprite sprite_Monster;
	public UILabel label_Name;
	public UILabel label_HP;
	public UILabel label_Desc;
	public UILabel label_Price;

	/// <summary>
	/// Monster whose detail panel was opened last; the sell and dismantle callbacks act on it.
	/// </summary>
	private jFishBowlMonster selectedMonster;

	private void refreshUpgradeData () 
	{
		// The stored level doubles as the index of the next entry, because the table is 0-based
		// and levels start at 1.
		int index = MonoSingleton<jUserData>.inst.getFishBowlLevel();
		
		// At the top level there is no next entry, so the labels keep whatever they showed before.
		if (index < fishBowlUpgradeData.Count)
		{
			// Miniature of the next level: level 3 loads bw_4.
			Sprite sprite_Next = Resources.Load<Sprite>("Image/FishBowlMini/bw_" + (index+1));
			sprite_FishBowlMiniBg.sprite2D = sprite_Next;

			// 업그레이드시 요구되는 재료 이미지만 보여주기 위해 (그림자처리)
			sprite_FishBowlMiniBg.gameObject.SetActive(false);

			currentData = fishBowlUpgradeData[index];
			label_NextName.text = currentData.name;

			label_NextJewel.text = currentData.reuireJewel.ToString("N0");
			label_NextDesc.text = currentData.desc;
			label_NextRequire.text = "제작을 위해 " + currentData.materialDesc + "가 필요합니다.";

			// 베리 할인 고스트샵
			long req_gold = currentData.requireGold;
			int val = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
			// Gold is cut by val percent: 1000 gold with val 20 gives 1000*80/100 = 800, and the
			// cast drops any fraction.
			req_gold = (long)(((req_gold * (100 - val)) / 100.0f));
			label_NextGold.text = req_gold.ToString("N0");

			// 재료할인 고스트샵
			int materialCount = currentData.materialCount;
			val = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
			// Materials are cut the same way but rounded: a count of 7 with val 30 gives 4.9,
			// which is shown as 5.
			materialCount = (int)(Mathf.Round((materialCount * (100 - val)) / 100.0f));

			int myCount = MonoSingleton<jUserData>.inst.getMaterialCount(currentData.materialIndex);
			// The owned count is capped at the requirement, so the label reads 5/5 once the player
			// has 5 or more; clickedButton_FishBowlUpgrade_Material reads this label to decide.
			label_NextMaterialCount.text = Mathf.Min(myCount, materialCount) + "/" + materialCount;

			sprite_NextMaterial.spriteName = "material" + currentData.materialIndex;
			sprite_NextMaterial.MakePixelPerfect();
		}
	}

	private void refreshFishBowl()
	{
		int currentLevel = MonoSingleton<jUserData>.inst.getFishBowlLevel();

		//===========================================================================
		// 어항 업그레이드에 따른 최대 보유 몬스터 수를 지정한다.
		//===========================================================================
		string numeric_string = Regex.Replace(fishBowlUpgradeData[currentLevel - 1].desc, @"\D", string.Empty);
		// All non-digits were stripped from the current level's description, so the cap is the
		// remaining digits read as one number: a description whose only digits are 12 gives 12.
		// The description needs at least one digit for int.Parse to succeed.
		int count = int.Parse(numeric_string);
		MonoSingleton<jUserData>.inst.setMaxMonsterCount(count);

		// Bg
		Sprite sprite_Bg = Resources.Load<Sprite>("Image/FishBowlBg/fishbowl" + currentLevel);
		sprite_FishBowlBg.sprite2D = sprite_Bg;

		label_FishBowlTitle.text = fishBowlUpgradeData[currentLevel-1].name;

		// Runs after setMaxMonsterCount so that the count label shows the new cap.
		setSeaMonster();

		if (currentLevel >= fishBowlUpgradeData.Count)
		{
			// 최고 수준이면 업그레이드 버튼 화살표 숨김
			object_UpgradeButton.SetActive(false);
		}
		else
		{
			object_UpgradeButton.SetActive(true);
		}


	}

	private void setSeaMonster()
	{
		// Walks the stored monsters and spawns only those whose key matches no existing child, so
		// repeated refreshes do not duplicate monsters.
		Dictionary<string, int> dic_monster = MonoSingleton<jUserData>.inst.getFishBowlMonster();

		label_FishCount.text = "(" + dic_monster.Count + "/" + MonoSingleton<jUserData>.inst.getMaxMonsterCount() + ")";

		if (dic_monster.Count > 0)
		{
			// 몬스터 스폰하면서 클릭 이벤트 추가
			jFishBowlMonster[] monsters = transform_FishBowlMonsterParent.GetComponentsInChildren<jFishBowlMonster>();

			foreach( KeyValuePair<string, int> data in dic_monster )
			{
				Debug.Log("monster : " + data.Key);
				bool exist = false;

				// 기존에 있던 몬스터인지 확인
				foreach( jFishBowlMonster monster in monsters )
				{
					Debug.Log("" + monster.monsterKey);

					if( data.Key.Equals( monster.monsterKey ) )
					{
						exist = true;
						break;
					}
				}

				if(!exist)
				{
					// 일치하는게 없을 경우 신규 생성
					GameObject object_Monster = Instantiate(prefab_FishBowlMonster) as GameObject;
					object_Monster.transform.parent = transform_FishBowlMonsterParent;
					// Setting the parent keeps the world scale, so the local scale is reset to one
					// afterwards.
					object_Monster.transform.localScale = Vector3.one;
					jFishBowlMonster monster_ = object_Monster.GetComponent<jFishBowlMonster>();
					monster_.monsterKey = data.Key;
					monster_.monsterIndex = data.Value;
					// Monster indexes are 1-based into seaMonsterData; setMonsterData also places
					// the monster and starts its reward timer.
					monster_.setMonsterData(seaMonsterData[ data.Value - 1 ]);

					// 상세정보 보기
					EventDelegate click_detail = new EventDelegate(this, "clickedButton_ShowFishDetail" );
					
					// The parameter carries this monster instance, so each monster's buttons call
					// back with that monster.
					EventDelegate.Parameter _param_detail = new EventDelegate.Parameter();
					_param_detail.obj = monster_;
					_param_detail.expectedType = typeof(jFishBowlMonster);
					click_detail.parameters[0] = _param_detail;
					EventDelegate.Add(monster_.button_Desc.onClick, click_detail);
					
					// 골드 획득
					EventDelegate click_bouns = new EventDelegate( this, "clickedButton_GetReward" );
					
					EventDelegate.Parameter _param_bouns = new EventDelegate.Parameter();
					_param_bouns.obj = monster_;
					_param_bouns.expectedType = typeof(jFishBowlMonster);
					click_bouns.parameters[0] = _param_bouns;
					EventDelegate.Add(monster_.button_Gold.onClick, click_bouns );

					Debug.LogError("monster : " + data.Key);
				}
			}
		}
	}

	public void showFishBowl() 
	{
		// During a sea monster fight, the dialogue and the fight result are hidden while the bowl
		// is open; clickedButton_CloseFishBowl shows them again.
		if (jUserDefine.isFightingSeaMonser)
		{
			MonoSingleton<jDialogueManager>.inst.object_Dialogue.SetActive(false);
			
			jSeaMonsterManager seaMonsterManager = (jSeaMonsterManager)FindObjectOfType(typeof(jSeaMonsterManager));
			if (seaMonsterManager != null)
			{
				seaMonsterManager.object_FightResult.SetActive(false);
			}
		}
		
		MonoSingleton<jMainManager>.inst.hideSideButtons();
		// Reloaded on each call, so the tables are current after an upgrade.
		fishBowlUpgradeData = jUpgradeDataManager.getUpgradeData_FishBowl();
		seaMonsterData = XmlParser.Read<SeaMonsterData>("SeaMonsterData", false, false);
		
		// 완성된 어항 보기
		object_FishBowl_Sub1.SetActive(true);
		object_FishBowl_Sub2.SetActive(false);
		refreshFishBowl();
	}

	public void clickedButton_CloseFishBowl() 
	{
		if (jUserDefine.isFightingSeaMonser)
		{
			MonoSingleton<jDialogueManager>.inst.object_Dialogue.SetActive(true);
			
			jSeaMonsterManager seaMonsterManager = (jSeaMonsterManager)FindObjectOfType(typeof(jSeaMonsterManager));
			if (seaMonsterManager != null)
			{
				seaMonsterManager.object_FightResult.SetActive(true);
			}
		}
		
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		closeFishBowl();
	}

	public void closeFishBowl() 
	{
		MonoSingleton<jMainManager>.inst.showSideButtons();
	
		// Destroys the whole bowl screen, taking every view and spawned monster with it.
		Destroy(this.gameObject);
	}

	public void clickedButton_FishBowlUpgrade()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		refreshUpgradeData();
		
		object_FishBowl_Sub1.SetActive(false);
		object_FishBowl_Sub2.SetActive(true);
		
		object_FishBowl_Sub2_Upgrade.SetActive(true);
		object_FishBowl_Sub2_Make.SetActive(false);
	}

	public void clickedButton_FishBowlUpgrade_Gold()
	{
		// Only checks the discounted gold and opens the make view; the gold is spent later in
		// clickedButton_FishBowlUpgrade_Material.
		long req_gold = currentData.requireGold;
		long curGold = MonoSingleton<jUserData>.inst.getGold();

		int val = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		req_gold = (long)(((req_gold * (100 - val)) / 100.0f));

		// 골드 체크
		if (req_gold > curGold)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}

		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		object_FishBowl_Sub2_Upgrade.SetActive(false);
		object_FishBowl_Sub2_Make.SetActive(true);

		sprite_FishBowlMiniBg.gameObject.SetActive(true);
	}

	public void clickedButton_FishBowlUpgrade_Jewel()
	{
		int req_jewel = currentData.reuireJewel;
		int curJewel = MonoSingleton<jUserData>.inst.getJewel();

		// 보석 체크
		if (req_jewel > curJewel)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		// purchaseFishBowl runs only if the player confirms.
		MonoSingleton<jCommonManager>.inst.showSimplePopup( currentData.name + "을 구매하시겠습니까?" , 2.0f, jSimplePopupManager.PopupType.PopupType_Select, purchaseFishBowl);
	}

	private void purchaseFishBowl(string pram)
	{
		object_FishBowl_Sub2_Upgrade.SetActive(true);
		object_FishBowl_Sub2_Make.SetActive(false);
		
		int req_jewel = currentData.reuireJewel;
		// The jewel price gets no ghost shop discount.
		MonoSingleton<jUserData>.inst.addJewel( -1 * req_jewel );
		
		// 레벨 업!
		MonoSingleton<jUserData>.inst.addFishBowlLevel();
		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		
		// showFishBowl reloads the tables and returns to the main view before the level-dependent
		// refresh.
		showFishBowl();
		refreshFishBowl();
		
		// The level was already raised, so level-1 indexes the entry just reached.
		MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup( fishBowlUpgradeData[ MonoSingleton<jUserData>.inst.getFishBowlLevel() - 1 ].name + "으로 업그레이드 하였습니다." , jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
	}

	public void clickedButton_FishBowlUpgrade_Material()
	{
		// 재료 체크
		string[] arrays = label_NextMaterialCount.text.Split(new string[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries);

		// The label holds min(owned, required)/required, so equal halves mean the player owns
		// enough.
		if (int.Parse( arrays[0] ) != int.Parse( arrays[1] ))
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		object_FishBowl_Sub2_Upgrade.SetActive(true);
		object_FishBowl_Sub2_Make.SetActive(false);

		long req_gold = currentData.requireGold;
		int val = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		// Recomputed the same way as in refreshUpgradeData, so the amount charged follows the
		// ghost shop value at payment time.
		req_gold = (long)(((req_gold * (100 - val)) / 100.0f));
		Debug.Log("어항 업그레이드 골드 : " + val + "%감소");
		MonoSingleton<jUserData>.inst.addGold( -1 * req_gold );

		int reqMaterial = currentData.materialCount;
		val = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
		reqMaterial = (int)(Mathf.Round((reqMaterial * (100 - val)) / 100.0f));
		Debug.Log("어항 업그레이드 재료 : " + val + "%감소");
		MonoSingleton<jUserData>.inst.addMaterialCount(currentData.materialIndex, -1 * reqMaterial);

		// 레벨 업!
		MonoSingleton<jUserData>.inst.addFishBowlLevel();
		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		
		showFishBowl();
		refreshFishBowl();
		
		MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup( fishBowlUpgradeData[ MonoSingleton<jUserData>.inst.getFishBowlLevel() - 1 ].name + "으로 업그레이드 하였습니다." , jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
	}

	public void clickedButton_Cancel_Gold()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		// Leaves the upgrade flow and shows the main bowl view again.
		showFishBowl();
	}

	public void clickedButton_Cancel_Material()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		// 재료 화면 미니어처만 보기
		object_FishBowl_Sub2_Upgrade.SetActive(true);
		object_FishBowl_Sub2_Make.SetActive(false);
		sprite_FishBowlMiniBg.gameObject.SetActive(false);
	}
	
	// 가디언 보상 획득
	public void clickedButton_GetReward( jFishBowlMonster monster ) // 보상 획득
	{
		SeaMonsterData monsterData = monster.monsterData;
		
		// 베리 할인 고스트샵 (찜질방)
		int val = MonoSingleton<jUserData>.inst.getGhostShopItemValue(6);
		Debug.Log("바다괴물 보상 : " + val + "%증가");
		// The price multiplier is cast to long before it is multiplied: a highest fish price of
		// 200 with val 10 gives 220, and a monster reward of 3 then yields 660.
		long reward = monsterData.reward * (long)(MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * ((100 + val) / 100.0f));
		MonoSingleton<jUserData>.inst.addGold( reward );
		
		monster.hideRewardButton(reward);

		// 보상 받을 수 있는 마크 확인
		jFishBowlMonster[] monsters = transform_FishBowlMonsterParent.GetComponentsInChildren<jFishBowlMonster>();
		
		if (monsters.Length > 0)
		{
			bool showMark = false;
			
			foreach (jFishBowlMonster m in monsters)
			{
				if (m.button_Gold.gameObject.activeSelf)
				{
					showMark = true;
					break;
				}
			}
			
			MonoSingleton<jMainManager>.inst.object_FishBowl_BerryMark.SetActive(showMark);
		}
		else
		{
			MonoSingleton<jMainManager>.inst.object_FishBowl_BerryMark.SetActive(false);
		}
	}

	public void clickedButton_ShowFishDetail( jFishBowlMonster monster )
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		object_FishBowl_FishDetail.SetActive(true);

		selectedMonster = monster;

		SeaMonsterData monsterData = monster.monsterData;

		sprite_Monster.spriteName = "monster" + monster.monsterIndex;
		label_Name.text = monsterData.name;
		label_HP.text = "체력: " + monsterData.hp.ToString("N0");

		int val = MonoSingleton<jUserData>.inst.getGhostShopItemValue(6);
		// Uses the same reward formula as clickedButton_GetReward, shown here before the reward is
		// collected.
		long reward = monsterData.reward * (long)(MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * (100 + val)/100.0f);
		label_Desc.text = "5분에 [ffff00]" + reward.ToString("N0") + "베리[-] 획득";

		int sellPrice = monsterData.gold;
		label_Price.text = sellPrice.ToString("N0");
	}

	public void clickedButton_CloseFishDetail()
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		object_FishBowl_FishDetail.SetActive(false);
	}

	// 판매하기
	public void clickedButton_SellMonster()
	{
		MonoSingleton<jCommonManager>.inst.showSimplePopup("판매하시겠습니까?", 2.0f, jSimplePopupManager.PopupType.PopupType_Select, soldMonster);
	}

	private void soldMonster(string pram)
	{
		// 골드 획득
		SeaMonsterData monsterData = selectedMonster.monsterData;
		
		// The sale price is the monster data's gold value, with no ghost shop scaling.
		long sellPrice = monsterData.gold;
		MonoSingleton<jUserData>.inst.addGold( (long)sellPrice );

		// 창 닫기
		object_FishBowl_FishDetail.SetActive(false);

		// 몬스터 제거
		MonoSingleton<jUserData>.inst.removeFishbowlMonster(selectedMonster.GetComponent<jFishBowlMonster>().monsterKey);
		// The monster is removed from user data before its object is destroyed, and the count
		// label is then rebuilt from the stored dictionary.
		Destroy(selectedMonster.gameObject);

		// 보유 수 갱신
		Dictionary<string,int> dic_monster = MonoSingleton<jUserData>.inst.getFishBowlMonster();
		label_FishCount.text = "(" + dic_monster.Count + "/" + MonoSingleton<jUserData>.inst.getMaxMonsterCount() + ")";
	}

	public void clickedButton_TransformMaterial()
	{
		MonoSingleton<jCommonManager>.inst.showSimplePopup("분해하시겠습니까?", 2.0f, jSimplePopupManager.PopupType.PopupType_Select, transformMaterial);
	}

	private void transformMaterial(string pram)
	{
		// 몬스터 제거
		MonoSingleton<jUserData>.inst.removeFishbowlMonster(selectedMonster.GetComponent<jFishBowlMonster>().monsterKey);

		// The treasure screen receives this monster's index to convert into materials.
		MonoSingleton<jMainManager>.inst.showTreasure(jTreasureManager.TreasureMode.TreasureMode_Material_Transform_FisherBowl, selectedMonster.monsterIndex);
		closeFishBowl();
	}
}
