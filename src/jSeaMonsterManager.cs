using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jCommonCore;

public class jSeaMonsterManager : MonoBehaviour
{
	public GameObject object_WarningBorder;
	public GameObject object_WarningMessage;
	public GameObject object_WarningBorder_Inner;
	public GameObject object_WarningMent;
	public GameObject object_MonsterInfo;

	public GameObject object_FightMonster;
	public GameObject object_FightResult;

	public UISprite sprite_Monster;
	public UIGrid grid_Star;
	public UILabel label_Name;
	public UILabel label_Hp;
	public UILabel label_LimitedTime;

	public UIGrid grid_Current_Star;
	public UILabel label_Current_Attack;
	public UILabel label_Current_Name;
	public UILabel label_Current_Hp;
	public UISprite sprite_Current_Monster;

	public UIProgressBar progressBar_Timer;
	public UILabel label_Timer;

	public UIGrid grid_Result_Star;
	public UILabel label_Result_Name;

	public GameObject prefab_Star;

    /// <summary>
    /// Parsed lazily from the SeaMonsterData XML by whichever of getSeaMonsterData or
    /// showSeaMonster runs first, then kept for the life of this component.
    /// </summary>
    List<SeaMonsterData> allMonsterData; 
    SeaMonsterData monsterData;

	/// <summary>
	/// Remaining fight time in whole seconds. It is loaded from monsterData.time in
	/// showSeaMonsterInfo and counted down once per second by minusTimer.
	/// </summary>
	int currentTime;
	/// <summary>
	/// The 500 is only a starting value. showSeaMonsterInfo overwrites it with the chosen monster's
	/// hp before any attack can happen.
	/// </summary>
	int currentHp = 500;
	/// <summary>
	/// Harpoon damage per attack click, set when the fight starts.
	/// </summary>
	int currentDamage = 1;


    /// <summary>
    /// Takes a 1-based monster number, so index 1 returns the first parsed entry. Callers clamp the
    /// number to 1..10 before calling.
    /// </summary>
    SeaMonsterData getSeaMonsterData(int index)
    {
        if (allMonsterData == null)
        {
            allMonsterData = new List<SeaMonsterData>();
            allMonsterData = (XmlParser.Read<SeaMonsterData>("SeaMonsterData"));
        }

        return allMonsterData[index - 1];
    }

	/// <summary>
	/// Plays the danger sound four times, 0.64 seconds apart, which is about 2.6 seconds in total
	/// and ends before showWarningText fires at 3.2 seconds.
	/// </summary>
	IEnumerator playDanger()
	{
		for(int i=0;i<4;++i)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("danger");
			yield return new WaitForSeconds(0.64f);
		}
	}

	/// <summary>
	/// Entry point of the encounter. It picks a monster by weighted random, shows the warning
	/// overlay and camera shake, then chains showWarningText after 3.2 seconds and
	/// showSeaMonsterInfo 3.6 seconds after that. From there, the flee button, the timer running
	/// out, or the monster's hp reaching zero leads on to hideSeaMonster.
	/// </summary>
	public void showSeaMonster()
	{
        if (allMonsterData == null)
        {
            allMonsterData = new List<SeaMonsterData>();
            allMonsterData = (XmlParser.Read<SeaMonsterData>("SeaMonsterData"));
        }

		jUserDefine.isFightingSeaMonser = true;

		MonoSingleton<jAudioManager>.inst.stopBgm(0);

		StartCoroutine("playDanger");

		// Stars left over from an earlier encounter are cleared from all three grids, because each
		// later step only adds monsterData.level new stars.
		if(grid_Star.transform.childCount > 0)
		{
			foreach(Transform child in grid_Star.transform) Destroy(child.gameObject);
		}

		if(grid_Current_Star.transform.childCount > 0)
		{
			foreach(Transform child in grid_Current_Star.transform) Destroy(child.gameObject);
		}

		if(grid_Result_Star.transform.childCount > 0)
		{
			foreach(Transform child in grid_Result_Star.transform) Destroy(child.gameObject);
		}

		// The roll is 0..999, while each ratio is a percentage that is scaled by 10 below, so the
		// ratios act as weights per thousand.
		int random_ = Random.Range(0,1000);

		Debug.Log("================================");
		Debug.Log("바다괴물 랜덤 값 : " + random_);

        // Works on a copy so that the upgrade shifts below never change the parsed data.
        var newRatio = new float[allMonsterData.Count] ;
        for (var i = 0 ; i < allMonsterData.Count ; i++)
        {
            newRatio [i] = allMonsterData [i].ratio;
        }
        // Each upgrade level moves weight from the first entries to entries 3 through 9 and keeps
        // the total unchanged. Level 1 moves 7 points, level 2 moves 14 and level 3 moves 21.
        // Entry 2 is never touched. These shifts expect the data to hold at least ten monsters.
        if(jUserDefine.OfficeItemLevel[3] == 1)
        {
            newRatio [0] -= 7;
            newRatio [3] += 1;
            newRatio [4] += 1;
            newRatio [5] += 1;
            newRatio [6] += 1;
            newRatio [7] += 1;
            newRatio [8] += 1;
            newRatio [9] += 1;
        }
        else if(jUserDefine.OfficeItemLevel[3] == 2)
        {
            newRatio [0] -= 7;
            newRatio [1] -= 7;
            newRatio [3] += 2;
            newRatio [4] += 2;
            newRatio [5] += 2;
            newRatio [6] += 2;
            newRatio [7] += 2;
            newRatio [8] += 2;
            newRatio [9] += 2;
        }
        else if(jUserDefine.OfficeItemLevel[3] == 3)
        {
            newRatio [0] -= 14;
            newRatio [1] -= 7;
            newRatio [3] += 3;
            newRatio [4] += 3;
            newRatio [5] += 3;
            newRatio [6] += 3;
            newRatio [7] += 3;
            newRatio [8] += 3;
            newRatio [9] += 3;
        }

        // minIndex stays 1 when the roll is never used up, which can only happen if the scaled
        // ratios add up to 1000 or less.
        var minIndex = 1 ;
        for (var i = 0 ; i < newRatio.Length ; i++)
        {
            // Subtracts each monster's weight until the roll goes negative. For example, with
            // ratios 50 and 30 and a roll of 600, the first step leaves 100 and the second leaves
            // -200, so monster 2 is picked.
            random_ -= (int)(newRatio[i] * 10);
            if (random_ < 0) 
            {
                minIndex = i + 1;
                break;
            }
        }
        
		Debug.Log("바다괴물 번호 : " + minIndex);
		Debug.Log ("================================");


        // Clamps the pick to 1..10 before the 1-based lookup.
        monsterData = getSeaMonsterData( Mathf.Min(10,Mathf.Max(1,minIndex) ) ) ;	
		
		object_WarningBorder.SetActive(true);
		object_WarningMessage.SetActive(true);
		object_WarningBorder_Inner.SetActive(true);

		MonoSingleton<jMainManager>.inst.playCameraShake();

		// Invoke looks the method up by name, so renaming showWarningText would silently break
		// this step.
		Invoke("showWarningText",3.2f);

        sprite_Monster.spriteName = "monster" + monsterData.level;
	}

	/// <summary>
	/// Shared exit for every outcome: fleeing, failing, selling, keeping the monster and breaking
	/// it down. It restores the main screen and music, clears the fighting flag and destroys this
	/// manager, so nothing may run on it afterwards. The argument is never used.
	/// </summary>
	public void hideSeaMonster(object obj)
	{
		object_FightResult.SetActive(false);

		MonoSingleton<jDialogueManager>.inst.hideDialogue();
		MonoSingleton<jMainManager>.inst.hideShadowBox();
		MonoSingleton<jMainManager>.inst.showSideButtons();
		MonoSingleton<jMainManager>.inst.eventEnd();
		MonoSingleton<jMainManager>.inst.refreshFishBowl();

		MonoSingleton<jAudioManager>.inst.playBgm("Main");

		jUserDefine.isFightingSeaMonser = false;

		MonoSingleton<jMainManager>.inst.hideFishBowl_ForSeaMonster();

		Destroy(gameObject);
	}

	/// <summary>
	/// Second stage of the intro, 3.2 seconds after showSeaMonster. It stops the shake, plays this
	/// object's default animation and queues the info panel.
	/// </summary>
	void showWarningText()
	{
		MonoSingleton<jMainManager>.inst.stopCameraShake();
		MonoSingleton<jMainManager>.inst.hideSideButtons();

		GetComponent<Animation>().Play();

		MonoSingleton<jAudioManager>.inst.playSfx("monsterintro");

		Invoke("showSeaMonsterInfo",3.6f);
	}

	/// <summary>
	/// Third stage. It shows the monster's details and offers the flee and fight buttons. This is
	/// also where currentHp and currentTime are loaded, so the fight must not start before it has
	/// run.
	/// </summary>
	void showSeaMonsterInfo()
	{
		MonoSingleton<jAudioManager>.inst.playBgm("Monster");

		object_WarningBorder.SetActive(false);
		object_WarningMessage.SetActive(false);
		object_WarningBorder_Inner.SetActive(false);
		object_WarningMent.SetActive(false);

		object_MonsterInfo.SetActive(true);

		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue(monsterData.name, monsterData.intro);
		
		MonoSingleton<jDialogueManager>.inst.showButton1("도망치기", Color.white, clickedButton_AvoidSeaMonster);
		MonoSingleton<jDialogueManager>.inst.showButton2("전투시작", Color.red, clickedButton_FightSeaMonster);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Monster("monster" + monsterData.level, -64, -20);

		label_Name.text = monsterData.name;

		for(int i=0; i<monsterData.level; ++i)
		{
			var star_ = Instantiate(prefab_Star) as GameObject;
			star_.transform.parent = grid_Star.transform;
			star_.transform.localScale = Vector3.one;
		}

		grid_Star.repositionNow = true;

		label_Hp.text = "체력 : " + monsterData.hp.ToString("N0");
		label_LimitedTime.text = "제한시간 : " + monsterData.timeString;

		// Resets the fight state from the chosen monster so that the counters start fresh.
		currentHp = monsterData.hp;
		currentTime = monsterData.time;

		progressBar_Timer.value = 1.0f;
		// Shows the time as minutes, a dot, then two-digit seconds, so 125 seconds reads as 2.05.
		label_Timer.text = "제한시간 : " + (currentTime/60).ToString() + "." + (currentTime%60).ToString("00");
	}

	/// <summary>
	/// Flee handler. Stopping the timer matters when this runs during the fight, so that an expired
	/// timer cannot also open the fail dialogue.
	/// </summary>
	public void clickedButton_AvoidSeaMonster(object obj)
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();

		stopTimer();

		object_MonsterInfo.SetActive(false);
		object_FightMonster.SetActive(false);

		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

		MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, monsterData.name + " 포획에 실패하였습니다.");
		MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.white, hideSeaMonster);
	}

	/// <summary>
	/// Started by its string name so that stopTimer can stop it the same way, since StopCoroutine
	/// with a string only stops coroutines that were started with a string.
	/// </summary>
	void startTimer()
	{
		StartCoroutine("minusTimer");
	}

	/// <summary>
	/// Each tick lowers the time by one second and sets the bar to the fraction left. With a
	/// 60-second limit, after 15 ticks the bar reads 45/60 = 0.75. When the time reaches zero, it
	/// waits one more second and then hands over to the fail path.
	/// </summary>
	IEnumerator minusTimer()
	{
		while(currentTime>0)
		{
			yield return new WaitForSeconds(1.0f);

			currentTime--;
			// Multiplying by 1.0f first forces float division, because integer division would make
			// the bar jump straight to 0.
			var current_ = currentTime * 1.0f / monsterData.time;

            label_Timer.text = "제한시간 : " + (currentTime/60).ToString() + "." + (currentTime%60).ToString("00");
			progressBar_Timer.value = current_;
		}

		progressBar_Timer.value = 0.0f;
		label_Timer.text 		= "제한시간 : 0.00";

		yield return new WaitForSeconds(1.0f);	

		endTimer();
	}

	void stopTimer()
	{
		StopCoroutine("minusTimer");
	}

	void endTimer()
	{
		showFailDialogue1();
	}

	/// <summary>
	/// Timeout path, in two pages. The captain's first line has a next button that leads to
	/// showFailDialogue2, whose confirm button ends the encounter.
	/// </summary>
	void showFailDialogue1()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("lottery_fail");

		object_MonsterInfo.SetActive(false);
		object_FightMonster.SetActive(false);

		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
		MonoSingleton<jDialogueManager>.inst.showDialogue("선장", "모두들 무사하지?\n안타깝게도 우리가 가진 작살로는 아직은 우리가 녀석을 상대할 수 없을 거 같아");
		MonoSingleton<jDialogueManager>.inst.showButton_Next(showFailDialogue2);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Basic_Captain",0,0,"Character_TalkBasic_Default");
	}

	void showFailDialogue2(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
		MonoSingleton<jDialogueManager>.inst.showDialogue("선장", "오징어선장에게 부탁해서 더 강력한 작살을 준비해야겠어..");
		MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.white, hideSeaMonster);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter();
	}

	/// <summary>
	/// Starts the countdown and builds the fight panel. Damage comes from ghost shop item 4 and is
	/// held to at least 1, so every click always lowers hp.
	/// </summary>
	void clickedButton_FightSeaMonster(object obj)
	{
		startTimer();

		MonoSingleton<jDialogueManager>.inst.hideDialogue();

		object_MonsterInfo.SetActive(false);
		object_FightMonster.SetActive(true);

		label_Current_Name.text = monsterData.name;
		
		for(int i=0; i<monsterData.level; ++i)
		{
			var star_ = Instantiate(prefab_Star) as GameObject;
			star_.transform.parent = grid_Current_Star.transform;
			star_.transform.localScale = Vector3.one;
		}

		grid_Current_Star.repositionNow = true;

		int damage_ = Mathf.Max(1,MonoSingleton<jUserData>.inst.getGhostShopItemValue(4));
		Debug.Log("작살데미지 : " + damage_);

		currentDamage = damage_;

		// Resets the monster sprite's transform, because the die animation from a fight plays on
		// this same sprite.
		sprite_Current_Monster.transform.localPosition = Vector3.zero;
		sprite_Current_Monster.transform.localRotation = Quaternion.Euler(Vector3.zero);
		sprite_Current_Monster.transform.localScale = Vector3.one;
		sprite_Current_Monster.spriteName = "monster" + monsterData.level;
		sprite_Current_Monster.GetComponent<UIButton>().normalSprite = "monster" + monsterData.level;

		label_Current_Attack.text	= "공격력 " + currentDamage;
		label_Current_Hp.text 		= monsterData.hp.ToString("N0");
	}

	/// <summary>
	/// Each click takes currentDamage off currentHp. The label never shows a negative value, since
	/// 3 damage against 2 hp shows 0.
	/// </summary>
	public void clickedButton_Attack()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("monsterhit");
		
		currentHp -= currentDamage;

		label_Current_Hp.text = Mathf.Max(currentHp, 0).ToString("N0");

		sprite_Current_Monster.GetComponent<Animation>().Play();

		// Once defeated, the button is disabled so no more clicks register during MonsterDie. The
		// timer is stopped so it cannot also fail the fight, and the result follows after 3
		// seconds.
		if(currentHp<=0)
		{
			sprite_Current_Monster.GetComponent<UIButton>().enabled = false;
			sprite_Current_Monster.GetComponent<Animation>().Play("MonsterDie");

			stopTimer();

			Invoke("showFightResult", 3.0f);
		}
	}

	/// <summary>
	/// Success screen. It re-enables the monster button and offers three outcomes: sell, move to
	/// the fish bowl, or break down into materials.
	/// </summary>
	void showFightResult()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("lottery_success");

		MonoSingleton<jUserData>.inst.setShowFishBowl();

		sprite_Current_Monster.GetComponent<UIButton>().enabled = true;

		for(int i=0; i<monsterData.level; ++i)
		{
			var star_ = Instantiate(prefab_Star) as GameObject;
			star_.transform.parent = grid_Result_Star.transform;
			star_.transform.localScale = Vector3.one;
		}

		grid_Result_Star.repositionNow = true;

		label_Result_Name.text = monsterData.name;
		
		object_FightMonster.SetActive(false);
		object_FightResult.SetActive(true);

		GetComponent<Animation>().Play("MonsterResult");

		MonoSingleton<jDialogueManager>.inst.showDialogue(monsterData.name, monsterData.ment);
		MonoSingleton<jDialogueManager>.inst.showMainCharacter_Monster("monster" + monsterData.level,-64,-20);
		
		MonoSingleton<jDialogueManager>.inst.showButton1("판매하기", Color.green, clickedButton_SellMonster);
		MonoSingleton<jDialogueManager>.inst.showButton2("어항으로", Color.yellow, clickedButton_MoveToFishBowl);
		MonoSingleton<jDialogueManager>.inst.showButton3("재료로 분해", Color.magenta, clickedButton_TransformMaterial);

		MonoSingleton<jMainManager>.inst.showFishBowl_ForSeaMonster();
	}

	/// <summary>
	/// Asks for confirmation first. Cancel rebuilds the result choices, and OK shows the gold
	/// message before OK2 actually pays out.
	/// </summary>
	void clickedButton_SellMonster(object obj)
	{
		var gold_ = monsterData.gold;
		MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, gold_.ToString("N0") + "베리에 판매하시겠습니까?");
		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.showButton1("취소", Color.white, clickedButton_SellMonster_Cancel);
		MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, clickedButton_SellMonster_OK);
	}

    void clickedButton_SellMonster_Cancel(object obj)
    {
        MonoSingleton<jDialogueManager>.inst.showDialogue(monsterData.name, monsterData.ment);
        MonoSingleton<jDialogueManager>.inst.showNameBox();
        MonoSingleton<jDialogueManager>.inst.showButton1("판매하기", Color.green, clickedButton_SellMonster);
        MonoSingleton<jDialogueManager>.inst.showButton2("어항으로", Color.yellow, clickedButton_MoveToFishBowl);
        MonoSingleton<jDialogueManager>.inst.showButton3("재료로 분해", Color.magenta, clickedButton_TransformMaterial);
    }

	void clickedButton_SellMonster_OK(object obj)
	{
		object_FightResult.SetActive(false);

		var gold_ = monsterData.gold;
		MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, monsterData.name + "를 판매하여 " + gold_.ToString("N0") + "베리를 얻었습니다.");
		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();
		MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, clickedButton_SellMonster_OK2);
	}
	
	/// <summary>
	/// Gold is added only at this final confirm, followed by the shared exit, the achievement count
	/// and quest step 1.
	/// </summary>
	void clickedButton_SellMonster_OK2(object obj)
	{
		var gold_ = monsterData.gold;
		MonoSingleton<jUserData>.inst.addGold(gold_);

		hideSeaMonster(string.Empty);
		MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_SeaMonster);
		MonoSingleton<jQuestManager>.inst.completeQuest3(1);
	}

	void clickedButton_MoveToFishBowl_OK(object obj)
	{
		hideSeaMonster(string.Empty);
		MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_SeaMonster);
		MonoSingleton<jQuestManager>.inst.completeQuest3(2);
	}
	
	/// <summary>
	/// Adds the monster only when the bowl has room, which means the current count must be below
	/// the maximum. The entry is keyed by the current time to the second. When the bowl is full,
	/// the confirm button returns to the result choices through the sell-cancel handler.
	/// </summary>
	void clickedButton_MoveToFishBowl(object obj)
	{
		MonoSingleton<jDialogueManager>.inst.hideNameBox();

		var fishBowl_ = MonoSingleton<jUserData>.inst.getFishBowlMonster();
		if (fishBowl_.Count < MonoSingleton<jUserData>.inst.getMaxMonsterCount()){
			object_FightResult.SetActive(false);
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, monsterData.name + "을(를) 어항으로 이동하였습니다.\n"+monsterData.name+"이(가) 어항에 있는 동안 일정량의 베리를 얻게 됩니다.");
			MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, clickedButton_MoveToFishBowl_OK);
			MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

			MonoSingleton<jUserData>.inst.addFishbowlMonster(System.DateTime.Now.ToString("yyyyMMddHHmmss"), monsterData.level);
		}else{
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "어항에 빈 자리가 없습니다.\n자리를 확보 후 다시 시도해주세요.");
			MonoSingleton<jDialogueManager>.inst.showButton2("확인", Color.yellow, clickedButton_SellMonster_Cancel);
			MonoSingleton<jMainManager>.inst.playFishBowlBounceAnimation();
		}
	}

	/// <summary>
	/// Goes straight to the exit, then quest step 3, then opens the treasure screen with the
	/// monster's level. monsterData is still readable because Destroy takes effect after the
	/// current frame.
	/// </summary>
	void clickedButton_TransformMaterial(object obj)
	{
		hideSeaMonster(string.Empty);
		MonoSingleton<jQuestManager>.inst.completeQuest3(3);
		MonoSingleton<jMainManager>.inst.showTreasure(jTreasureManager.TreasureMode.TreasureMode_Material_Transform_Seamonster, monsterData.level);
	}

}
