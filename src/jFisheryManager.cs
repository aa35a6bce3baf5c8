/*
 * Drives the fishery screen: it shows the current fishery level and catch capacity, lists the
 * player's fish and materials in two tabbed grids, runs a timed market-price cycle, and handles
 * bulk selling and the two-step upgrade. showFishery loads the upgrade, fish and material tables
 * once, then refreshFisheryData fills the labels and caches the next upgrade's material cost, and
 * refreshFisheryTable builds the item grids on first use. Several buttons read amounts back from
 * labels that refreshFisheryData and the items wrote, so those labels must be refreshed before the
 * buttons act. While a tutorial runs, most buttons do nothing unless the tutorial is at their
 * step.
 */
using UnityEngine;
using System.Collections.Generic;

public class jFisheryManager : MonoBehaviour {
	
	public GameObject					object_FisheryCurrent;						// 어장현황
	
	public UISprite						sprite_Fishery;								// 어장 정보
	public UILabel						label_FisheryName;
	public UILabel						label_FisheryMax;
	public UILabel						label_FisheryCurrent;
	public GameObject					object_PosionUse;

	public GameObject					object_FisheryUpgrade;						// 어장업그레이드
	public GameObject					object_FisheryUpgradeButton;
	
	public GameObject					object_FisheryUpgrade_Sub1;							// 어장업그레이드 정보1
	public UILabel						label_FisheryUpgradeGold;
	public UILabel						label_FisheryUpgradeJewel;
	
	
	public GameObject					object_FisheryUpgrade_Sub2;							// 어장업그레이드 정보2
	public UISprite						sprite_FisheryUpgrade_Fishery;
	public UILabel						label_FisheryUpgrade_Name;
	public UILabel 						label_FisheryUpgrade_Max;
	public UISprite						sprite_FisheryUpgrade_Material;
	public UILabel						label_FisheryUpgrade_Material;
	public UILabel						label_FisheryUpgrade_Desc;

	public GameObject					object_FishButton;
	public GameObject					object_MaterialButton;

	public GameObject					object_SaleAllButton;

	public UIScrollView					scrollView_Fishery;
	public UIGrid						grid_Fishery_Fish;
	public UIGrid						grid_Fishery_Material;

	public GameObject					prefab_FisheryItem;
	public jFisheryItem[]				fisheryItem_Fish;
	public jFisheryItem[]				fisheryItem_Material;

	/// <summary>
	/// Material index and amount needed for the next upgrade, set by refreshFisheryData after the
	/// discount and spent by clickedButton_Upgrade_Material.
	/// </summary>
	private int 						currentMaterial_Index = new int();
	private int							currentMaterial_Count = new int();

	/// <summary>
	/// Stays 0 until a tab is first shown, then holds 1 for fish or 2 for materials;
	/// refreshFisheryTable only swaps the tab visuals when this differs from the requested tab.
	/// </summary>
	private int							currentFishery_TabIndex = new int();
	private List<FisheryItemData>		fishData_;
	private List<FisheryItemData> 		materialData_;
	/// <summary>
	/// Indexed by fishery level minus one for the current level, and by the level itself for the
	/// next one.
	/// </summary>
	private List<UpgradeData>			upgradeData_;

	/// <summary>
	/// 어장 화면 보여주기
	/// </summary>
	public void showFishery() {
		
		// The three tables are fetched only on the first call and reused afterwards.
		if( upgradeData_ == null ) {
			upgradeData_ = jUpgradeDataManager.getUpgradeData_Fishery();
		}

		if( fishData_ == null ) {
			fishData_ = MonoSingleton<jMainManager>.inst.getFishData();
		}

		if( materialData_ == null ) {
			materialData_ = MonoSingleton<jMainManager>.inst.getMaterialData();
		}
		
		object_FisheryCurrent.SetActive( true );
		object_FisheryUpgrade.SetActive( false );
		object_FisheryUpgrade_Sub1.SetActive( true );
		object_FisheryUpgrade_Sub2.SetActive( false );

		refreshFisheryData();		// 어장정보 갱신
		
		// Builds a sale multiplier from two percentage bonuses that compound: for example 20 and
		// 10 give 1.2, then 1.2 × 1.1 = 1.32. The result is stored in jUserDefine for other code
		// to read.
		int temp = MonoSingleton<jUserData>.inst.getGhostShopItemValue( 8 );
		Debug.Log( "유령상점 수산시장 : " + temp + "%증가" );
		jUserDefine.ghostShopItemValue_Fishery = ( 100 + temp ) / 100.0f;
		
		int temp2 = MonoSingleton<jUserData>.inst.getMastersItemValue( 1 );
		Debug.Log( "베리베리 마스터 : " + temp2 + "%증가" );
		jUserDefine.ghostShopItemValue_Fishery *= ( 100 + temp2 ) / 100.0f;
		
		// On the first showing the tab index is still 0, so the fish tab is opened; later showings
		// reopen the last tab.
		if( currentFishery_TabIndex == 0 ) {
			refreshFisheryTable( 1 );
		} else {
			refreshFisheryTable( currentFishery_TabIndex );
		}


		
		// Applies the stored prices after the grids exist, since it indexes every item slot.
		setMarketPrice();
	}



	/// <summary>
	/// 어장의 정보를 갱신한다.
	/// </summary>
	public void refreshFisheryData() {

		Debug.LogError( "어장 리프레쉬" );

		// For level L the current sprite and data come from entry L-1, and the next-level preview
		// comes from entry L.
		int temp = MonoSingleton<jUserData>.inst.getFisheryLevel();
		sprite_Fishery.spriteName = "fishery" + ( temp - 1 );
		label_FisheryName.text = "Lv." + temp + " " + upgradeData_[ temp - 1 ].name;

		// The desc field holds the maximum catch as an integer string; while item 4 is in use it
		// is tripled, so a desc of 500 shows 1,500.
		if( MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem( 4 ) ) {		// 도시어부 독
			
			label_FisheryMax.text = "최대 포획량 : " + ( int.Parse( upgradeData_[ temp - 1 ].desc ) * 3 ).ToString("N0");
			object_PosionUse.SetActive( true );

		} else {		// 일반 경우
			
			label_FisheryMax.text = "최대 포획량 : " + ( int.Parse( upgradeData_[ temp - 1 ].desc ) ).ToString("N0");
			object_PosionUse.SetActive( false );
		}

		label_FisheryCurrent.text = "현재 포획량 : " + MonoSingleton<jUserData>.inst.getCatchCount().ToString("N0");

		// At the top level there is no next entry to read, so only the upgrade button is hidden.
		if( temp < jUserData.Fishery_Level_Max ) {		// 어장업그레이드 상황이 최대값이 아니면.

			sprite_FisheryUpgrade_Fishery.spriteName = "fishery" + temp;
			label_FisheryUpgradeJewel.text = upgradeData_[ temp ].reuireJewel.ToString("N0");

			label_FisheryUpgrade_Name.text = "Lv." + ( temp + 1 ) + " " + upgradeData_[ temp ].name;
			label_FisheryUpgrade_Max.text = "최대 포획량 : " + int.Parse( upgradeData_[ temp ].desc ).ToString("N0");
			label_FisheryUpgrade_Desc.text = "필요재료:" + upgradeData_[ temp ].materialDesc;
			int material = MonoSingleton<jUserData>.inst.getMaterialCount( upgradeData_[ temp ].materialIndex );
			sprite_FisheryUpgrade_Material.spriteName = "material" + upgradeData_[ temp ].materialIndex;
			sprite_FisheryUpgrade_Material.MakePixelPerfect();

			object_FisheryUpgradeButton.SetActive( true );

			currentMaterial_Index = upgradeData_[ temp ].materialIndex;
			currentMaterial_Count = upgradeData_[ temp ].materialCount;
			
			{
				// The material cost is cut by a percentage and rounded: 7 needed with a 10% cut
				// gives 7 × 0.9 = 6.3, rounded to 6.
				int tempValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue( 11 );
				Debug.Log( "어장 업그레이드 재료 : " + tempValue + "%감소" );
				currentMaterial_Count = (int)Mathf.Round( currentMaterial_Count * ( 100 - tempValue ) / 100.0f );
			}

			// The gold cost uses integer division, so fractions are dropped: 1500 with a 15% cut
			// gives 1500 × 85 / 100 = 1275.
			long tempGold = upgradeData_[ temp ].requireGold;
			{
				int tempValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue( 10 );
				Debug.Log( "어장 업그레이드 골드 : " + tempValue + "%감소" );
				tempGold = tempGold * ( 100 - tempValue ) / 100;
			}

			label_FisheryUpgradeGold.text = tempGold.ToString("N0");
			// Shows owned over required, with owned capped at the requirement, so the two numbers
			// match only when enough is owned; clickedButton_Upgrade_Material relies on that
			// match.
			label_FisheryUpgrade_Material.text = Mathf.Min(currentMaterial_Count, material) + "/" + currentMaterial_Count;
		} else {		// 최대 업그레이드 상황이면.
			
			object_FisheryUpgradeButton.SetActive( false );
		}
	}



	/// <summary>
	/// 어장안의 테이블 갱신
	/// </summary>
	/// <param name="index">Index.</param>
	public void refreshFisheryTable( int index = 0 ) {

		// Index 0 means redraw whichever tab is current.
		if( index == 0 ) {
			refreshFisheryTable( currentFishery_TabIndex );
			return;
		}

		// The grids, the sale-all button and the tab sprites change only when the tab actually
		// switches; the item data below is refreshed on every call.
		if( currentFishery_TabIndex != index ) {

			if( index == 1 ) {
				object_SaleAllButton.SetActive( true );
				grid_Fishery_Fish.gameObject.SetActive( true );
				grid_Fishery_Material.gameObject.SetActive( false );
				object_FishButton.GetComponent<UISprite>().spriteName = "btn_p6_tab_1_sel";
				object_FishButton.GetComponent<UIButton>().normalSprite = "btn_p6_tab_1_sel";
				object_MaterialButton.GetComponent<UISprite>().spriteName = "btn_p6_tab_2_off"; 
				object_MaterialButton.GetComponent<UIButton>().normalSprite = "btn_p6_tab_2_off";
			} else {
				object_SaleAllButton.SetActive( false );
				grid_Fishery_Fish.gameObject.SetActive( false );
				grid_Fishery_Material.gameObject.SetActive( true );
				object_FishButton.GetComponent<UISprite>().spriteName = "btn_p6_tab_1_off"; 
				object_FishButton.GetComponent<UIButton>().normalSprite = "btn_p6_tab_1_off";
				object_MaterialButton.GetComponent<UISprite>().spriteName = "btn_p6_tab_2_sel";
				object_MaterialButton.GetComponent<UIButton>().normalSprite = "btn_p6_tab_2_sel";
			}
		}

		currentFishery_TabIndex = index;


		if( index == 1 ) {		//물고기 

			// Either grid being empty triggers createFisheryTable, which fills both grids at once.
			if( grid_Fishery_Fish.transform.childCount == 0 ) {
				createFisheryTable( 1 );
			}

			for( int a = 0; a < fisheryItem_Fish.Length; a++ ) {

				fisheryItem_Fish[ a ].refreshItemData_Fish( MonoSingleton<jUserData>.inst.getFishCount( fisheryItem_Fish[ a ].fisheryItemIndex ) );
				
				// The one fish matching the active request is marked as a quest item, which also
				// keeps it out of the bulk sale.
				if( MonoSingleton<jQuestManager>.inst.getRequestIndex() == fisheryItem_Fish[ a ].fisheryItemIndex ) {
					// 의뢰를 받고있는 하나의 물고기.
					fisheryItem_Fish[ a ].setQuestMark( true );
				} else {
					fisheryItem_Fish[ a ].setQuestMark( false );
				}
				
			}
			
		} else if( index == 2 ) {	//재료

			if( grid_Fishery_Material.transform.childCount == 0 ) {
				createFisheryTable( 2 );
			}

			for( int b = 0; b < fisheryItem_Material.Length; b++ ) {
				fisheryItem_Material[ b ].refreshItemData_Material( MonoSingleton<jUserData>.inst.getMaterialCount( fisheryItem_Material[ b ].fisheryItemIndex ) );
			}
		}
	}
	

	/// <summary>
	/// 어장내용물 테이블 생성
	/// </summary>
	/// <param name="index">Index.</param>
	private void createFisheryTable( int index = 1 ) {

		// Instantiates one item per fish and one per material into both grids, whatever index is
		// passed, and stores each script in the slot arrays sized in Start, so the data counts
		// must not exceed those sizes.
		Debug.LogError( "어장 테이블 생성" );

		{		// 물고기.
			for( int a = 0; a < fishData_.Count; a++ ) {
				GameObject tempObj = Instantiate( prefab_FisheryItem ) as GameObject;
				tempObj.transform.parent = grid_Fishery_Fish.transform;
				tempObj.transform.localScale = Vector3.one;
				tempObj.name = "Fishery_Fish_" + ( a + 1 ).ToString( "00" );
				
				jFisheryItem tempScript = tempObj.GetComponent<jFisheryItem>();
				tempScript.setItemData_Fish( fishData_[ a ] );
				// The last SpecialFish_Count fish get sale mark 1: with 30 fish and 3 special
				// ones, that is indices 27 to 29.
				if( a + 1 > fishData_.Count - jUserData.SpecialFish_Count ) {
					tempScript.setSaleMark( 1 );
				} else {
					tempScript.setSaleMark( 0 );
				}
				
				fisheryItem_Fish[ a ] = tempScript;
			}

			// Asks the grid to lay out its new children on its next update.
			grid_Fishery_Fish.repositionNow = true;
		}




		{		// 재료.
			for( int a = 0; a < materialData_.Count; a++ ) {
				GameObject tempObj = Instantiate( prefab_FisheryItem ) as GameObject;
				tempObj.transform.parent = grid_Fishery_Material.transform;
				tempObj.transform.localScale = Vector3.one;
				tempObj.name = "Fishery_Material_" + ( a + 1 ).ToString( "00" );
				
				jFisheryItem tempScript = tempObj.GetComponent<jFisheryItem>();
				tempScript.setItemData_Material( materialData_[ a ] );
				
				fisheryItem_Material[ a ] = tempScript;
			}

			grid_Fishery_Material.repositionNow = true;
		}

		// A positive remaining time means the stored prices are still current, so they are applied
		// and the next change is scheduled for when that time runs out; otherwise new prices are
		// rolled now.
		if( MonoSingleton<jUserData>.inst.getMarketPriceTime() > 0 ) {
			setMarketPrice();
			Invoke( "newMarketPrice", MonoSingleton<jUserData>.inst.getMarketPriceTime() );
		} else {
			newMarketPrice();
		}
	}


	/// <summary>
	/// 새로운 시세 책정
	/// </summary>
	private void newMarketPrice() {
		
		Debug.LogError( "새로운 시세 적용" );

		// Restarts the stored price timer, then replaces any pending invoke so that a single price
		// change is scheduled.
		MonoSingleton<jUserData>.inst.setMarketPriceTime();

		if( IsInvoking( "newMarketPrice" ) ) {		// 다음 시세 변통시간 체크
			CancelInvoke( "newMarketPrice" );
		}
		
		Invoke( "newMarketPrice", jUserData.Fishery_MarketPrice_Time );
		
		
		// In each getMarketPrice and setMarketPrice call, the first flag selects materials over
		// fish and the second selects the new set over the previous one.
		float[] fish_ = MonoSingleton<jUserData>.inst.getMarketPrice( false, true );
		float[] material_ = MonoSingleton<jUserData>.inst.getMarketPrice( true, true );

		MonoSingleton<jUserData>.inst.setMarketPrice( false, false, fish_ );		// 이전 시세를 현제 시세로 바꾼다
		MonoSingleton<jUserData>.inst.setMarketPrice( true, false, material_ );

		// Prices are stored as offsets between -0.3 and 0.3; the entries from index Length - 1 -
		// SpecialFish_Count onward are not rerolled and keep the values read above.
		for( int a = 0; a < fish_.Length - 1 - jUserData.SpecialFish_Count; a++ ) {
			fish_[ a ] = Random.Range( -0.3f, 0.3f );
		}
		
		for( int a = 0; a < material_.Length; a++ ) {
			material_[ a ] = Random.Range( -0.3f, 0.3f );
		}

		MonoSingleton<jUserData>.inst.setMarketPrice( false, true, fish_ );		// 새로운 시세를 저장한다.
		MonoSingleton<jUserData>.inst.setMarketPrice( true, true, material_ );
		
		setMarketPrice();
	}


	/// <summary>
	/// Pushes the stored new prices into every fish and material item, index for index, so the item
	/// arrays must be filled first.
	/// </summary>
	private void setMarketPrice() {
	
		float[] fish_ = MonoSingleton<jUserData>.inst.getMarketPrice( false, true );
		float[] material_ = MonoSingleton<jUserData>.inst.getMarketPrice( true, true );

		for( int a = 0; a < fisheryItem_Fish.Length; a++ ) {
			fisheryItem_Fish[ a ].setMarketPrice( fish_[ a ] );
		}

		for( int a = 0; a < fisheryItem_Material.Length; a++ ) {
			fisheryItem_Material[ a ].setMarketPrice( material_[ a ] );
		}
	}




	
	public void clickedButton_showFish() {

		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			return;
		}

		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		refreshFisheryTable( 1 );
		
		// Resets the panel's clip offset and position together, so the list starts from the same
		// place on each tab switch.
		scrollView_Fishery.GetComponent<UIPanel>().clipOffset = new Vector2( -16, 0 );
		scrollView_Fishery.transform.localPosition = new Vector3( 14, -90 );
	}
	

	public void clickedButton_showMaterial() {

		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			return;
		}

		MonoSingleton<jAudioManager>.inst.playButtonSfx();
			
		refreshFisheryTable( 2 );
		
		scrollView_Fishery.GetComponent<UIPanel>().clipOffset = new Vector2( -16, 0 );
		scrollView_Fishery.transform.localPosition = new Vector3( 14, -90 );
	}



	/// <summary>
	/// 일괄판매 버튼
	/// </summary>
	public void clickedButton_saleAll() {


		// During the tutorial this button works only at step 4, which it marks as cleared first.
		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			if (MonoSingleton<jTutorialManager>.inst.stepIndex == 4) {
				MonoSingleton<jTutorialManager>.inst.step4_clear();
			} else {
				return;
			}
		}


		// Only the fish tab sells; the material tab hides this button.
		if( currentFishery_TabIndex == 1 ) {	// 물고기 탭에서만.
			
			long price1 = 0;		// 물고기값
			int price2 = 0;			// 물고기 루비값
			
			foreach( Transform tempChild in grid_Fishery_Fish.transform ) {
				
				jFisheryItem tempScript = tempChild.GetComponent<jFisheryItem>();
				if( !tempScript.isQuestItem() ) {
					
					// Prices are read back from each item's formatted label; items of type 3 pay
					// in jewels and all others pay in gold. Every non-quest fish count is then set
					// to 0.
					if( tempScript.fisheryItemType == 3 ) {
						int count = int.Parse( tempScript.label_price.text, System.Globalization.NumberStyles.AllowThousands );
						price2 += count;
					} else {
						long count = long.Parse( tempScript.label_price.text, System.Globalization.NumberStyles.AllowThousands );
						price1 += count;
					}
					
					MonoSingleton<jUserData>.inst.setFishCount( 0, tempScript.fisheryItemIndex, false );
				}
			}
			
			
			MonoSingleton<jUserData>.inst.addGold( price1, false );
			MonoSingleton<jUserData>.inst.addJewel( price2, false );
			
			MonoSingleton<jMainManager>.inst.refreshData_Gold();
			MonoSingleton<jMainManager>.inst.refreshData_Jewel();
			
			// Redraws the catch count, the item counts and the main screen's fill percentage after
			// the counts were cleared.
			refreshFisheryData();
			refreshFisheryTable( currentFishery_TabIndex );

			MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
		}
	}


	



	/// <summary>
	/// 어장업그레이드
	/// </summary>
	public void clickedButton_Upgrade() {

		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			if (MonoSingleton<jTutorialManager>.inst.stepIndex == 5) {
				MonoSingleton<jTutorialManager>.inst.step5_clear();
			} else {
				return;
			}
		}

		// Opens the upgrade panel and hides the status panel, but only if the upgrade panel is not
		// already open.
		if( !object_FisheryUpgrade.activeSelf ) {		// 열려있지 않을때, 열리고있을때.
			MonoSingleton<jAudioManager>.inst.playButtonSfx();

			object_FisheryCurrent.SetActive( false );
			object_FisheryUpgrade.SetActive( true );
		}
	}
	
	
	/// <summary>
	/// 어장 업그레이드. 골드로 업그레이드.
	/// </summary>
	public void clickedButton_Upgrade_Gold() {

		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			if (MonoSingleton<jTutorialManager>.inst.stepIndex == 6) {
				MonoSingleton<jTutorialManager>.inst.step6_clear();
			} else {
				return;
			}
		}

		// The price is parsed back from the discounted label written by refreshFisheryData; this
		// step only checks the gold and moves on to the material confirmation, spending nothing.
		long temp = long.Parse( label_FisheryUpgradeGold.text, System.Globalization.NumberStyles.AllowThousands );
		long ownGold = MonoSingleton<jUserData>.inst.getGold();
		
		if( temp > ownGold ) {
			
			MonoSingleton<jAudioManager>.inst.playSfx( "lack" );
			return;
		}

		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		object_FisheryUpgrade_Sub1.SetActive( false );
		object_FisheryUpgrade_Sub2.SetActive( true );
	}


	/// <summary>
	/// Jewel purchase: checks the jewel price label against the balance, then asks for
	/// confirmation; purchasFishBoat does the spending.
	/// </summary>
	public void clickedButton_Upgrade_Jewel() {

		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			return;
		}

		int require = int.Parse( label_FisheryUpgradeJewel.text, System.Globalization.NumberStyles.AllowThousands );
		int ownJewel = MonoSingleton<jUserData>.inst.getJewel();
		
		if( require > ownJewel ) {		// 루비모자랄때
		
			MonoSingleton<jAudioManager>.inst.playSfx( "lack" );
			return;
		}
		
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		int current = MonoSingleton<jUserData>.inst.getFisheryLevel();
		// The name comes from the entry at the current level, which holds the next level's data.
		MonoSingleton<jCommonManager>.inst.showSimplePopup( upgradeData_[ current ].name + "을 구매하시겠습니까?", 2.0f, 
		                                                   jSimplePopupManager.PopupType.PopupType_Select, purchasFishBoat , string.Empty );
	}
	
	
	/// <summary>
	/// Runs when the popup confirms; the jewel price is read from the label again before spending.
	/// </summary>
	private void purchasFishBoat( string pram ) {
		
		int require = int.Parse( label_FisheryUpgradeJewel.text, System.Globalization.NumberStyles.AllowThousands );
		
		MonoSingleton<jUserData>.inst.addJewel( -1 * require, true );
		MonoSingleton<jUserData>.inst.addFisheryLevel();

		BecomeOfferwallAds.Instance.sendRetention(MonoSingleton<jUserData>.inst.getFisheryLevel()+"렙 어장구매");

		MonoSingleton<jAudioManager>.inst.playSfx( "upgrade" );
		
		MonoSingleton<jMainManager>.inst.refreshManagementData();

		MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
		
		refreshFisheryData();
		MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup( "어장을 업그레이드 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0.0f );

		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();

		// Returns to the status view; during the tutorial that method returns early and the panel
		// stays as it is.
		clickedButton_UpgradeCancel1();
	}
	
	
	/// <summary>
	/// upgrade1 취소
	/// </summary>
	public void clickedButton_UpgradeCancel1() {

		// Blocked during the tutorial, which also affects the calls made at the end of each
		// upgrade.
		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			return;
		}

		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		object_FisheryCurrent.SetActive( true );
		object_FisheryUpgrade.SetActive( false );
		object_FisheryUpgrade_Sub1.SetActive( true );
		object_FisheryUpgrade_Sub2.SetActive( false );
	}
	

	/// <summary>
	/// 어장업그레이드. 재료로 업그레이드.
	/// </summary>
	public void clickedButton_Upgrade_Material() {

		if (MonoSingleton<jTutorialManager>.inst.isTutorial) {
			if (MonoSingleton<jTutorialManager>.inst.stepIndex == 7) {
				MonoSingleton<jTutorialManager>.inst.step7_clear();
			} else {
				return;
			}
		}

		// Splits the owned/required label; equal halves mean there is enough material, so 4/6
		// fails and 6/6 passes.
		string[] temp = new string[]{ "/" };
		string[] temp2 = label_FisheryUpgrade_Material.text.Split( temp, System.StringSplitOptions.RemoveEmptyEntries );
		if( int.Parse( temp2[ 0 ] ) != int.Parse( temp2[ 1 ] ) ) {
			
			MonoSingleton<jAudioManager>.inst.playSfx( "lack" );
			return;
		}


		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		// Gold was checked on the previous step and is checked again here, since the balance may
		// have changed since.
		long require = long.Parse( label_FisheryUpgradeGold.text, System.Globalization.NumberStyles.AllowThousands );
		if( require > MonoSingleton<jUserData>.inst.getGold() ) {
			MonoSingleton<jAudioManager>.inst.playSfx( "lack" );
			return;
		}
		MonoSingleton<jUserData>.inst.addGold( -1 * require, true );

		MonoSingleton<jUserData>.inst.addMaterialCount( currentMaterial_Index, -1 * currentMaterial_Count, false );
		
		MonoSingleton<jUserData>.inst.addFisheryLevel();
		
		MonoSingleton<jAudioManager>.inst.playSfx( "upgrade" );
		
		MonoSingleton<jMainManager>.inst.refreshManagementData();

		MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
		
		refreshFisheryData();
		MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup( "어장을 업그레이드 하였습니다.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 0.0f );

		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();

		clickedButton_UpgradeCancel1();
	}

	
	
	/// <summary>
	/// upgrade2 취소
	/// </summary>
	public void clickedButton_UpgradeCancel2() {
		// Goes back from the material confirmation to the first upgrade step, with no tutorial
		// check.
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		
		object_FisheryUpgrade_Sub1.SetActive( true );
		object_FisheryUpgrade_Sub2.SetActive( false );
	}



	void Start() {

		// The slot arrays are sized to the maximum counts before any grid is built;
		// createFisheryTable fills them.
		fisheryItem_Fish = new jFisheryItem[ jUserData.Fish_Index_Max ];
		fisheryItem_Material = new jFisheryItem[ jUserData.Material_Index_Max ];
	}
}
