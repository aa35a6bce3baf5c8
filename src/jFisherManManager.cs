/*
 * Drives the fishermen on the boat from the player's saved upgrades. It works out the catch
 * interval, the catch and material counts and the ghost-shop multipliers. It then pushes start,
 * stop, fever and green-potion states onto two groups: the normal fishermen whose slot index is
 * below the fisherman level, and the special fishermen whose equipped flag is set. stopFishing is
 * the exception and reaches every slot. fishingSpeed is shared state that setFishingSpeed, the
 * fever and the potion each overwrite, so the most recent call decides its value.
 */
using UnityEngine;

public class jFisherManManager : MonoBehaviour {


	/// <summary>
	/// Normal fishermen in unlock order; slot i is active only while i is below the fisherman
	/// level.
	/// </summary>
	public GameObject[] fisherMan_Normal;
	/// <summary>
	/// Indexed by special-fisherman number minus one and must hold at least
	/// jUserData.SpecialFisherMan_Count entries, since every special loop walks that many.
	/// </summary>
	public GameObject[] fisherMan_Special;
	public jFisherMan defaultFisherMan;
	/// <summary>
	/// Seconds between catches; Start recalculates it, so a value set in the inspector is
	/// overwritten.
	/// </summary>
	public float fishingSpeed = 10f;

	public int fishingMaxCount = 1;
	public int fishingMinCount = 1;

	public int materialMaxCount = 1;
	public int materialMinCount = 1;

	/// <summary>
	/// 1.8 while the green potion is active and 1 otherwise, matching the AnimationState speed set
	/// in setGreenPosionEffect.
	/// </summary>
	public float animationSpeed = 1f;
	

	/// <summary>
	/// Defaults to 1 and is replaced in setFishingMaxCount from the explorer mastery.
	/// </summary>
	public float materialCount_Special = 1f;

	// Use this for initialization
	void Start () {
		setFishingSpeed();
		setFishingMaxCount();

		// Ghost-shop item 3 becomes a percent multiplier, e.g. a value of 20 gives (100+20)/100 =
		// 1.2.
		int count = MonoSingleton<jUserData>.inst.getGhostShopItemValue(3);
		jUserDefine.ghostShopItemValue_Treasure = (100 + count)/100f;

		count = MonoSingleton<jUserData>.inst.getGhostShopItemValue(5);
		// Ghost-shop item 5 scales linearly, e.g. 2 gives 300.
		jUserDefine.ghostShopItemValue_Material = count*150;
	}

	void setFisherManLook(int index){
		// The look is applied to every normal slot, including ones still locked.
		for (int i =0 ; i<fisherMan_Normal.Length ; i++) {
			fisherMan_Normal[i].GetComponent<jFisherMan>().setBasicCharacterLook(index);
		}
	}

	public void setFishingFever(){
		// Fever pins the interval at 1 second; endFishingFever restores it from the boat level and
		// the green potion.
		fishingSpeed = 1f;

		int count = MonoSingleton<jUserData>.inst.getFisherManLevel();
		for (int i =0 ; i<fisherMan_Normal.Length ; i++) {
			if(i < count){
				fisherMan_Normal[i].GetComponent<jFisherMan>().setFishingFever();
			}
		}

		// Unequipped specials are skipped and keep their normal state.
		bool[] isEquipped = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for (int i = 0; i< jUserData.SpecialFisherMan_Count; i++) {
			if( isEquipped[i] ){
				fisherMan_Special[i].GetComponent<jFisherMan>().setFishingFever();
			}
		}
	}

	public void endFishingFever(){
		// Resetting to the boat-level interval also drops any potion halving, which is why the
		// potion check must come after this call.
		setFishingSpeed();

		int count = MonoSingleton<jUserData>.inst.getFisherManLevel();
		for (int i =0 ; i<fisherMan_Normal.Length ; i++) {
			if(i < count){
				fisherMan_Normal[i].GetComponent<jFisherMan>().endFishingFever();
			}
		}
		
		bool[] isEquipped = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for (int i = 0; i< jUserData.SpecialFisherMan_Count; i++) {
			if( isEquipped[i] ){
				fisherMan_Special[i].GetComponent<jFisherMan>().endFishingFever();
			}
		}

		// The green potion's speed-up outlasts the fever.
		if (MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(3)) {
			setGreenPosionEffect(true);
		}
	}


	public void setFishingSpeed(float effect_ = 1f) {
		//통발갯수에 따라서 낚시속도 증가
		//기본 낚시 속도 : 10초
		
		//낚시 속도 = 기본 낚시 속도 / 통발갯수 / effect_
		System.Collections.Generic.List<UpgradeData> upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();

		// Boat level is 1-based: level 1 reads the first upgrade entry, so a level of 0 would
		// index out of range.
		float temp_fishingSpeed_Cur = upgradeData_FishBoat[MonoSingleton<jUserData>.inst.getFishBoatLevel()-1].fishingSpeed;
		// E.g. an upgrade value of 2 with the green potion's effect 2 gives 10 / 2 / 2 = 2.5
		// seconds; without the potion it is 5.
		fishingSpeed = 10 / temp_fishingSpeed_Cur / effect_;

		Debug.Log("낚시 속도: "+ fishingSpeed);
	}


	public void setFishingMaxCount() {

		// The fisherman level also feeds materialMaxCount further down as 1 + max(level,
		// NormalFisherMan_Count) - 8, so a level of 12 above that count gives 5; fishingMinCount
		// is left untouched.
		int temp_FisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		int temp_baitLevel = MonoSingleton<jUserData>.inst.getBaitLevel();

		//미끼 레벨만큼 최대 마리수 증가
		fishingMaxCount = temp_baitLevel;

		// E.g. bait level 14 gives 14, level 16 gives 16 + 2 = 18.
		if (temp_baitLevel > 14) {
			//15레벨부터 증가량이 1씩 추가
			fishingMaxCount = fishingMaxCount + (temp_baitLevel-14);

		}

		//어부 레벨 만큼 생산량 증가
		materialMaxCount = 1+ Mathf.Max(temp_FisherManLevel, jUserData.NormalFisherMan_Count)-8;

		Debug.Log("낚시 마리수: "+fishingMinCount+"~"+fishingMaxCount);

		int explorerRate = MonoSingleton<jUserData>.inst.getMastersItemValue(3);//탐사꾼 마스터리

		Debug.Log("대어부 마스터 : "+explorerRate +"%증가");
		// E.g. a 25% explorer mastery gives 1.25.
		materialCount_Special = (100 + explorerRate)/100f;
	}

	public void startFishing() {
		//유저의 레벨에 따라서 배치할 수 있는 어부의 수가 다르다.
		int count = MonoSingleton<jUserData>.inst.getFisherManLevel();

		for (int i =0 ; i<fisherMan_Normal.Length ; i++) {
			if(i < count){
				fisherMan_Normal[i].GetComponent<jFisherMan>().startFishing();
			}
		}


		// Special fishermen are not limited by level; only the equipped flag decides.
		bool[] isEquipped = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for (int i = 0; i< jUserData.SpecialFisherMan_Count; i++) {
			if( isEquipped[i] ){
				fisherMan_Special[i].GetComponent<jFisherMan>().startFishing();
			}
		}
	}

	public void stopFishing() {
		// Stops every slot, locked or unequipped ones included, so nothing keeps fishing after a
		// stop.
		for (int i =0 ; i<fisherMan_Normal.Length ; i++) {
			fisherMan_Normal[i].GetComponent<jFisherMan>().stopFishing();
		}

		for (int i = 0; i< jUserData.SpecialFisherMan_Count; i++) {
			fisherMan_Special[i].GetComponent<jFisherMan>().stopFishing();
		}
	}

	public void refreshFisherMan() {
		
		// Look index is the fisherman level minus 8 clamped to 0..8, e.g. level 5 gives 0, 11
		// gives 3, 20 gives 8.
		setFisherManLook(Mathf.Max(0,Mathf.Min(8,(MonoSingleton<jUserData>.inst.getFisherManLevel()-8))));
		//유저의 레벨에 따라서 배치할 수 있는 어부의 수가 다르다.
		int count = MonoSingleton<jUserData>.inst.getFisherManLevel();
		
		for (int i =0 ; i<fisherMan_Normal.Length ; i++) {
			if(i < count){
				fisherMan_Normal[i].SetActive(true);
			}else{
				// Hidden slots are also stopped so a slot above the level cannot keep fishing.
				fisherMan_Normal[i].SetActive(false);
				fisherMan_Normal[i].GetComponent<jFisherMan>().stopFishing();
			}
		}

		bool[] isEquipped = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for (int i = 0; i< jUserData.SpecialFisherMan_Count; i++) {
			if( isEquipped[i] ){
				fisherMan_Special[i].SetActive(true);
			}else{
				// Unequipped specials are only hidden here.
				fisherMan_Special[i].SetActive(false);
			}
		}
	}

	#region 낚시 속도 관련
	/// <summary>
	/// Turns the green potion on or off: the interval is halved via setFishingSpeed(2f), and every
	/// active normal and equipped special fisherman is told the new state and has all its animation
	/// clips set to speed 1.8 or 1.
	/// </summary>
	public void setGreenPosionEffect(bool isEffected) {
		float animSpeed = 1f;
		if (isEffected) {
			// Goes through the boat-level base, so calling this while a fever runs replaces the
			// fever's 1-second interval.
			setFishingSpeed(2f);
			animSpeed = 1.8f;
			animationSpeed = 1.8f;
		} else {
			setFishingSpeed();
			animationSpeed = 1f;
		}

		int count = MonoSingleton<jUserData>.inst.getFisherManLevel();
		for (int i =0 ; i<fisherMan_Normal.Length ; i++) {
			if(i < count){
				if (isEffected) {
					fisherMan_Normal[i].GetComponent<jFisherMan>().setWithPosion();
				} else {
					fisherMan_Normal[i].GetComponent<jFisherMan>().endWithPosion();
				}

				Animation test = fisherMan_Normal[i].GetComponent<Animation>();
				// Iterating an Animation yields each of its AnimationStates, so every clip gets
				// the same speed.
				foreach (AnimationState state in test)
				{
					state.speed = animSpeed;
				}
			}
		}
		
		bool[] isEquipped = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for (int i = 0; i< jUserData.SpecialFisherMan_Count; i++) {
			if( isEquipped[i] ){
				if(isEffected){
					fisherMan_Special[i].GetComponent<jFisherMan>().setWithPosion();
				}else{
					fisherMan_Special[i].GetComponent<jFisherMan>().endWithPosion();
				}

				Animation test = fisherMan_Special[i].GetComponent<Animation>();
				foreach (AnimationState state in test)
				{
					state.speed = animSpeed;
				}
			}
		}
	}
	#endregion
	
}
