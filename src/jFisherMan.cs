/*
 * Runs one fisherman on screen as a timed loop: after a random delay it rolls a catch from
 * weighted odds, shows it in a bubble, and awards it when the bubble is tapped or its timer runs
 * out, then schedules the next roll. startFishing enters the loop. showBubble picks the item and
 * schedules clickedButton_Bubble, which grants the reward, hides the bubble and calls
 * showBubble_Delayed to repeat. stopFishing cancels both pending calls. The rolled type and index
 * live in fields that showBubble or showBubbleWith write and clickedButton_Bubble reads; both
 * steps are scheduled by method name through Invoke, so renaming either method breaks the loop.
 */
using UnityEngine;

public class jFisherMan : MonoBehaviour {

	public FisherMan_Type		fisherManType;
	public FisherMan_State		fisherManState;
	
	public GameObject			object_Bubble;
	public UISprite				sprite_BubbleItem;
	
	public GameObject			object_Reward;
	public UISprite				sprite_Reward;
	public UILabel				label_Reward;
	public GameObject			object_Reward2;
	public UISprite				sprite_Reward2;
	public UILabel				label_Reward2;
	
	/// <summary>
	/// Written by showBubble or showBubbleWith and read by clickedButton_Bubble, so a bubble must
	/// be shown before it is resolved; bubbleItemSpecialMaterialType changes only when a white or
	/// deep sea special material is rolled.
	/// </summary>
	private Item_Type			bubbleItemType;
	private int					bubbleItemIndex;
	private int					bubbleItemSpecialMaterialType;
	
	/// <summary>
	/// Minimum (x) and maximum (y) seconds before the next bubble; the potion and fever calls swap
	/// in shorter ranges, and their end calls restore this 1 to 5 second default.
	/// </summary>
	private Vector2				fishingDelayRange	= new Vector2( 1.0f, 5.0f );
	
	/// <summary>
	/// Prepended to every animation clip name played here, so one component can drive different
	/// clip sets.
	/// </summary>
	public string AnimationPrefix = string.Empty;
	
	public UISprite				sprite_Body;
	public UISprite				sprite_Head;
	public UISprite				sprite_Acc;
	public UISprite				sprite_Face1;
	public UISprite				sprite_Face2;
	public UISprite				sprite_Hand1;
	public UISprite				sprite_Hand2;
	//--------------------------------------------------------------//
	// Function
	//--------------------------------------------------------------//
	public void 			setBasicCharacterLook( int index ){		
		// Builds each sprite name from the look index, e.g. index 3 gives "fm3_body"; captains get
		// the "_head_s" head plus a "_head_ss" accessory, while others change only the head.
		if( fisherManType == FisherMan_Type.FisherMan_Type_Captain )
		{
			sprite_Head.spriteName = "fm" + index + "_head_s";	
            sprite_Acc.spriteName = "fm" + index + "_head_ss";
		}
		else
		{
			sprite_Head.spriteName = "fm" + index + "_head";
		}
		sprite_Body.spriteName = "fm" + index + "_body";
		// The face sprites take crossed names: sprite_Face1 shows "_face2" and sprite_Face2 shows
		// "_face1".
		sprite_Face1.spriteName = "fm" + index + "_face2";
		sprite_Face2.spriteName = "fm" + index + "_face1";
		sprite_Hand1.spriteName = "fm" + index + "_fishing";
		sprite_Hand2.spriteName = "fm" + index + "_netting";
		
		// set
		sprite_Body.MakePixelPerfect();
		// MakePixelPerfect resizes each widget to its new sprite's native size; sprite_Acc is not
		// resized here.
		sprite_Head.MakePixelPerfect();
		sprite_Face1.MakePixelPerfect();
		sprite_Face2.MakePixelPerfect();
		sprite_Hand1.MakePixelPerfect();
		sprite_Hand2.MakePixelPerfect();

	}
	
	void Start(){
	}

	/// <summary>
	/// Shortens the wait to 0.5 to 2.5 s, and only calls already pending are rescheduled: a waiting
	/// showBubble gets a fresh delay in the new range, and a waiting timeout restarts at
	/// fishingSpeed without ratio_Speed, whatever item the bubble holds.
	/// </summary>
	public void setWithPosion(){
		fishingDelayRange	= new Vector2( 0.5f, 2.5f );
		
		if( IsInvoking( "showBubble" ) ){
			CancelInvoke( "showBubble" );
			Invoke( "showBubble", Random.Range(fishingDelayRange.x, fishingDelayRange.y));
		}
		if( IsInvoking( "clickedButton_Bubble" ) ){
			CancelInvoke( "clickedButton_Bubble" );
			Invoke( "clickedButton_Bubble", MonoSingleton<jMainManager>.inst.fisherManManager.fishingSpeed );
		}
	}
	
	/// <summary>
	/// Restores only the default range; calls already scheduled keep their times, and the next
	/// showBubble_Delayed draws from 1 to 5 s again.
	/// </summary>
	public void endWithPosion(){
		fishingDelayRange	= new Vector2( 1.0f, 5.0f );
	}

	/// <summary>
	/// Same rescheduling as setWithPosion but with a 0.1 to 0.5 s range, so bubbles appear almost
	/// back to back.
	/// </summary>
	public void setFishingFever(){
		fishingDelayRange	= new Vector2( 0.1f, 0.5f );

		if( IsInvoking( "showBubble" ) ){
			CancelInvoke( "showBubble" );
			Invoke( "showBubble", Random.Range(fishingDelayRange.x, fishingDelayRange.y));
		}
		if( IsInvoking( "clickedButton_Bubble" ) ){
			CancelInvoke( "clickedButton_Bubble" );
			Invoke( "clickedButton_Bubble", MonoSingleton<jMainManager>.inst.fisherManManager.fishingSpeed );
		}
	}

	// Fish Fever에서 생성한 fisherman을 기존의 fisherman으로 복귀 시키기
	public void endFishingFever(){
		fishingDelayRange	= new Vector2( 1.0f, 5.0f );
	}

	/// <summary>
	/// Acts only from Waiting, so repeated calls do not stack bubbles; an ad character shows its
	/// first bubble at once instead of after a random delay.
	/// </summary>
	public void startFishing(){
		if( fisherManState == FisherMan_State.FisherMan_State_Waiting ){
			fisherManState = FisherMan_State.FisherMan_State_Fishing;
			if( isAdCharacter ){
				showBubble();
			}else{
				showBubble_Delayed();	
			}
		}
	}

	/// <summary>
	/// The bubble is hidden in every state, but pending calls are cancelled, and the state returned
	/// to Waiting, only while Fishing.
	/// </summary>
	public void stopFishing(){
		hideBubble();
		if( fisherManState == FisherMan_State.FisherMan_State_Fishing ){
			fisherManState = FisherMan_State.FisherMan_State_Waiting;
			if( IsInvoking( "showBubble" ) ){
				CancelInvoke( "showBubble" );
			}
			if( IsInvoking( "clickedButton_Bubble" ) ){
				CancelInvoke( "clickedButton_Bubble" );
			}
		}
	}
	
	void showBubble_Delayed(){
		// The guard keeps a second showBubble from being scheduled on top of a pending one.
		if( !IsInvoking( "showBubble" ) ){
			Invoke( "showBubble", Random.Range(fishingDelayRange.x, fishingDelayRange.y));
		}
	}
	
	/// <summary>
	/// Draws one number in [0, ratio_max) and walks cumulative thresholds: tuna, treasure, special
	/// fish, material, then special material or normal fish. With ghostShopItemValue_Treasure at 1
	/// and ghostShopItemValue_Material at 0, draws below 130 give tuna, below 250 treasure, below
	/// 255 special fish, below 15255 material, and the rest fall through.
	/// </summary>
	void showBubble(){
		
		int itemRandom = 0;
		
		if( jUserDefine.isFeverTime ){
            // During fever the draw starts at the special fish threshold, so tuna, treasure and
            // special fish cannot come up; with a multiplier of 1 the draw lies in [255, 100000).
            itemRandom = Random.Range( (int)((ratio_tuna + ratio_treasure + ratio_specialfish)*jUserDefine.ghostShopItemValue_Treasure), ratio_max );
		}else{
			itemRandom = Random.Range( 0, ratio_max );
		}
		// Reset so the special material check below sees only a type set during this call.
		bubbleItemType = Item_Type.Item_Type_None;
		if( itemRandom < (int)(ratio_tuna*jUserDefine.ghostShopItemValue_Treasure) ){
			
			bubbleItemType = Item_Type.Item_Type_Tuna;
			bubbleItemIndex = 22;
			sprite_BubbleItem.spriteName = "fish22";
			object_Bubble.GetComponent<UISprite>().color = new Color( 1, 1, 0.5f );
		}else if( itemRandom < (int)((ratio_tuna+ratio_treasure)*jUserDefine.ghostShopItemValue_Treasure) ){
			
			bubbleItemType = Item_Type.Item_Type_Treasure;
			sprite_BubbleItem.spriteName = "treasure";
			object_Bubble.GetComponent<UISprite>().color = new Color( 1, 1, 0.5f );
		}else if( itemRandom < (int)((ratio_tuna+ratio_treasure+ratio_specialfish)*jUserDefine.ghostShopItemValue_Treasure) ){
			
			bubbleItemType = Item_Type.Item_Type_SpecialFish;
			// Integer Random.Range excludes its upper bound, so special fish use indices 23 to 25.
			bubbleItemIndex = 22+Random.Range(1,4);
			sprite_BubbleItem.spriteName = "fish"+bubbleItemIndex;
			object_Bubble.GetComponent<UISprite>().color = new Color( 1, 0.5f, 0.5f );
		}else if( itemRandom < (int)((ratio_tuna+ratio_treasure+ratio_specialfish)*jUserDefine.ghostShopItemValue_Treasure) + (ratio_material + jUserDefine.ghostShopItemValue_Material) ){
			
			// The material band adds ghostShopItemValue_Material to ratio_material directly
			// instead of scaling it like the bands above.
			bubbleItemType = Item_Type.Item_Type_Material;
			// Weighted pick: the draw is reduced by each entry's weight until it lands inside one,
			// giving index i+2; e.g. weights 5 and 10 with a draw of 7 skip entry 0 (7-5=2) and
			// pick entry 1, index 3. A draw that passes every weight leaves the index at 1.
			int materialRaito = Random.Range( 0, jUserData.MaterialRatioMax );
			
			bubbleItemIndex = 1;
			for( int i = 0; i < jUserData.Material_Ratio.Length; i++ ){
				int eachMaterialRatio = jUserData.Material_Ratio[i];
				
				// 사무실 보너스
				if( i == 4 ){
					// Higher levels of office item 9 add weight to entries 4 through 8 in turn;
					// the draw range stays MaterialRatioMax, so the bonus shifts odds toward those
					// entries and away from later ones and the fall-through index.
					if( jUserDefine.OfficeItemLevel[9] > 0 ){
						eachMaterialRatio += 1500;
					}
				}else if( i == 5 ){
					if( jUserDefine.OfficeItemLevel[9] > 1 ){
						eachMaterialRatio += 1500;
					}
				}else if( i == 6 ){
					if( jUserDefine.OfficeItemLevel[9] > 2 ){
						eachMaterialRatio += 1000;
					}
				}else if( i == 7 ){
					if( jUserDefine.OfficeItemLevel[9] > 3 ){
						eachMaterialRatio += 1000;
					}
				}else if( i == 8 ){
					if( jUserDefine.OfficeItemLevel[9] > 4 ){
						eachMaterialRatio += 1000;
					}
				}

				if( materialRaito < eachMaterialRatio ){
					bubbleItemIndex = i+2;
					break;
				}else{
					materialRaito -= eachMaterialRatio;
				}
			}			
			sprite_BubbleItem.spriteName = "material"+bubbleItemIndex;
			object_Bubble.GetComponent<UISprite>().color = Color.white;
		}else{
			
			// Special materials are rolled only outside fever and outside the Blue sea, with a
			// second, independent draw out of ratio_max.
			if( !jUserDefine.isFeverTime && jUserDefine.currentSeaState != jUserDefine.SeaState.SeaState_Blue ){
				int isSpecialMaterial = Random.Range(0,ratio_max);
				int userLevel = MonoSingleton<jUserData>.inst.getLevel();
				// The chance grows with player level and office item 0; e.g. level 10 gives
				// 180+20=200, and office level 2 scales that by 1.6 to 320, a 0.32% chance.
				int specialmaterialRatio = ratio_specialmaterial + (userLevel*2);
					
					
					
				if( jUserDefine.OfficeItemLevel[0] > 0 ){
					float[] officeRatio = new float[] {1.3f, 1.6f, 2.0f};
					specialmaterialRatio = (int)(specialmaterialRatio * officeRatio[jUserDefine.OfficeItemLevel[0]-1]);
				}
				
			
				if( isSpecialMaterial < specialmaterialRatio ){
					bubbleItemType = Item_Type.Item_Type_SpecialMaterial;
				
				}
			}

		    if( bubbleItemType == Item_Type.Item_Type_SpecialMaterial ){
				// Both seas use the same cumulative cutoffs 20, 39, 57, 73 and 87 for indices 1 to
				// 6; bubbleItemSpecialMaterialType records which sea's stock the reward goes to.
				if( jUserDefine.currentSeaState == jUserDefine.SeaState.SeaState_White ){		// white
					bubbleItemSpecialMaterialType = 1;
					int itemIndex = Random.Range(0,100);
					
					if( itemIndex < 20 ){		//20%
						bubbleItemIndex = 1; //1
					}else if( itemIndex < 39 ){	//19%
						bubbleItemIndex = 2; //2
					}else if( itemIndex < 57 ){	//18%
						bubbleItemIndex = 3; //3
					}else if( itemIndex < 73 ){	//16%
						bubbleItemIndex = 4;
					}else if( itemIndex < 87 ){	//14%
                        bubbleItemIndex = 5;
					}else{	//13%
                        bubbleItemIndex = 6;
					}
										
					sprite_BubbleItem.spriteName = "white_material"+bubbleItemIndex;
				}else if( jUserDefine.currentSeaState == jUserDefine.SeaState.SeaState_Deep ){	// deep
					bubbleItemSpecialMaterialType = 2;
					int itemIndex = Random.Range(0,100);
					
					if( itemIndex < 20 ){
						bubbleItemIndex = 1;
					}else if( itemIndex < 39 ){
						bubbleItemIndex = 2;
					}else if( itemIndex < 57 ){
						bubbleItemIndex = 3;
					}else if( itemIndex < 73 ){
						bubbleItemIndex = 4;
					}else if( itemIndex < 87 ){ 
                        bubbleItemIndex = 5;
					}else{ 
                        bubbleItemIndex = 6;
					}
					
					sprite_BubbleItem.spriteName = "deep_material"+bubbleItemIndex;
				}
				
				object_Bubble.GetComponent<UISprite>().color = Color.red;
			}else{
				// Normal Fish
				bubbleItemType = Item_Type.Item_Type_NormalFish;
				// Range's exclusive top makes the pool 1 to net level + 3, capped at
				// Fish_Index_Max; e.g. net level 2 allows fish 1 to 5.
				int limitFish = MonoSingleton<jUserData>.inst.getFishNetLevel();
				
				bubbleItemIndex = Mathf.Min(Random.Range(1, limitFish+4), jUserData.Fish_Index_Max );
				sprite_BubbleItem.spriteName = "fish"+bubbleItemIndex;
				object_Bubble.GetComponent<UISprite>().color = Color.white;
			}
		}
		
		object_Bubble.SetActive( true );
		
		// Tuna, treasure and special materials play the catch sound and give a fixed 5 s to tap;
		// other items wait fishingSpeed scaled by ratio_Speed.
		if( bubbleItemType == Item_Type.Item_Type_Tuna || bubbleItemType == Item_Type.Item_Type_Treasure || bubbleItemType == Item_Type.Item_Type_SpecialMaterial ){
			MonoSingleton<jAudioManager>.inst.playSfx("catch");
			Invoke( "clickedButton_Bubble", 5 );
		}else{
			Invoke( "clickedButton_Bubble", MonoSingleton<jMainManager>.inst.fisherManManager.fishingSpeed*ratio_Speed );
		}
	}
	
	/// <summary>
	/// Shows a chosen item with no roll and no timeout, so only a tap resolves it; the sprite is
	/// set only for normal fish and materials, and count is kept for the tutorial branch of
	/// clickedButton_Bubble.
	/// </summary>
	public void showBubbleWith( Item_Type type, int index, int count ){
		bubbleItemType = type;
		bubbleItemIndex = index;
		
		if( type == Item_Type.Item_Type_NormalFish ){
			sprite_BubbleItem.spriteName = "fish"+index;
		}else if( type == Item_Type.Item_Type_Material ){
			sprite_BubbleItem.spriteName = "material"+index;
		}
		
		object_Bubble.GetComponent<UISprite>().color = Color.white;
		object_Bubble.SetActive( true );
		
		tutorialCount = count;
	}
	
	/// <summary>
	/// Amount granted by the tutorial tap; set only by showBubbleWith.
	/// </summary>
	private int tutorialCount;
	
	void hideBubble(){
		object_Bubble.SetActive( false );
	}
	
	//--------------------------------------------------------------//
	// Interface
	//--------------------------------------------------------------//
	int 	ratio_tuna				= 130;
	/// <summary>
	/// These weights, like ratio_tuna, are out of ratio_max; e.g. 120 is a 0.12% treasure band
	/// before the ghost shop multiplier.
	/// </summary>
	int 	ratio_treasure			= 120;
	int 	ratio_specialfish		= 5;
	int 	ratio_specialmaterial	= 180;
	int 	ratio_material			= 15000;
	int 	ratio_max				= 100000;
	
	/// <summary>
	/// Multiplies fishingSpeed for the timeout of ordinary catches and for the retry when the catch
	/// limit is full.
	/// </summary>
	public float ratio_Speed		= 1.0f;
	
	// 광고 배너용 캐릭터 판별
	public bool isAdCharacter;
	
	/// <summary>
	/// Called through Invoke one second after an ad character's catch.
	/// </summary>
	void showEvent2(){
		MonoSingleton<jCommonManager>.inst.showEventShop( 2, 1 );
	}
	
	/// <summary>
	/// Runs on a tap and also when the scheduled timeout fires; the code tells these apart with
	/// IsInvoking, which is true only while the timeout is still pending.
	/// </summary>
	public void clickedButton_Bubble(){
		
		// Tutorial bubbles grant tutorialCount and advance the tutorial step, but do not queue
		// another bubble.
		if( MonoSingleton<jTutorialManager>.inst.isTutorial )
		{
			if( !jUserDefine.isPlayingEvent ){
				MonoSingleton<jAudioManager>.inst.playSfx("bubble");
			}
			label_Reward.text = "+" + tutorialCount;
						
			hideBubble();
			
			GetComponent<Animation>().Play(AnimationPrefix + "Taltal");
			
			GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default");
			
			if( bubbleItemType == Item_Type.Item_Type_NormalFish )
			{
				sprite_Reward.spriteName = "fish"+bubbleItemIndex;
				MonoSingleton<jUserData>.inst.addFishCount( bubbleItemIndex, tutorialCount );	
				MonoSingleton<jTutorialManager>.inst.step1_clear();
			}
			else if( bubbleItemType == Item_Type.Item_Type_Material )
			{
				sprite_Reward.spriteName = "material"+bubbleItemIndex;
				MonoSingleton<jUserData>.inst.addMaterialCount( bubbleItemIndex, tutorialCount, true );	
				MonoSingleton<jTutorialManager>.inst.step2_clear();
			}
			
		}else{
			
			// Counts every resolved bubble, tap or timeout; on the third it shows the gold turtle
			// once and then turns the counter off.
			if( jUserDefine.showTutorial ){
				jUserDefine.checkFishCount++;
				
				if( jUserDefine.checkFishCount == 3 ){
					MonoSingleton<jMainManager>.inst.showGoldTurtle(1);
					jUserDefine.showTutorial = false;
				}
			}
			
			switch( bubbleItemType ){
			case Item_Type.Item_Type_Tuna :
				// On a tap, the tuna auction opens and the timeout is cancelled. On a timeout, the
				// catch is lost and the Miss animation plays.
				if( IsInvoking( "clickedButton_Bubble" ) ){
					CancelInvoke( "clickedButton_Bubble" );
					MonoSingleton<jMainManager>.inst.showTunaAuction();

					if( !jUserDefine.isPlayingEvent ){
						MonoSingleton<jAudioManager>.inst.playSfx("bubble");
					}
				}else{
					
					GetComponent<Animation>().Play(AnimationPrefix + "Miss");
					
					GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default").speed = MonoSingleton<jMainManager>.inst.fisherManManager.animationSpeed;
				}
				
				break;
			case Item_Type.Item_Type_Treasure :
				// Treasure follows the tuna rule: a tap opens the treasure box, and a timeout
				// plays Miss and loses it.
				if( IsInvoking( "clickedButton_Bubble" ) ){
					CancelInvoke( "clickedButton_Bubble" );
					MonoSingleton<jMainManager>.inst.showTreasure( jTreasureManager.TreasureMode.TreasureMode_TreasureBox, 0 );
					
					if( !jUserDefine.isPlayingEvent ){
						MonoSingleton<jAudioManager>.inst.playSfx("bubble");
					}
				}else{
					
					GetComponent<Animation>().Play(AnimationPrefix + "Miss");
					
					GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default").speed = MonoSingleton<jMainManager>.inst.fisherManManager.animationSpeed;
				}
				break;
			case Item_Type.Item_Type_NormalFish :
			case Item_Type.Item_Type_Material :
			case Item_Type.Item_Type_SpecialFish :
				
				// catch count
				int maxCatchCount = MonoSingleton<jUserData>.inst.getMaxCatchCount();
				// The catch limit is tripled while bag item 4 is in use.
				if( MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(4) ){
					maxCatchCount *= 3;
				}
				int catchCount = MonoSingleton<jUserData>.inst.getCatchCount();
				
				bool isDoubleGood = false;
				
				// With the limit reached outside fever, a tap only bounces the fishery and a
				// timeout re-arms itself, so the bubble stays up and nothing is granted until
				// space frees; the return also skips queuing a new bubble.
				if( !jUserDefine.isFeverTime && maxCatchCount <= catchCount ){
					
					// 화살표만 없을 뿐. Fever Time 에서는 catch 할 수 있음.
					
					if( IsInvoking( "clickedButton_Bubble" ) ){
						MonoSingleton<jMainManager>.inst.playFisheryBounceAnimation(true);
					}else{
						Invoke( "clickedButton_Bubble", MonoSingleton<jMainManager>.inst.fisherManManager.fishingSpeed*ratio_Speed);
					}
					return;
				}
				
				// Past the limit check the catch is granted on tap and timeout alike; cancelling
				// here stops a tap from being followed by a second grant.
				if( IsInvoking( "clickedButton_Bubble" ) ){
					CancelInvoke( "clickedButton_Bubble" );
				}
				
				if( bubbleItemType == Item_Type.Item_Type_NormalFish ){
					sprite_Reward.spriteName = "fish"+bubbleItemIndex;
					
					int count = 1;
					// Special fishermen draw from fixed ranges with an exclusive top, e.g.
					// Special1 gets 2 to 20; others use the manager's min to max inclusive.
					switch( fisherManType ){
					case FisherMan_Type.FisherMan_Type_Special1 :	// 7
						count = Random.Range( 2, 21 );
						break;
					case FisherMan_Type.FisherMan_Type_Special2 :	// 9
						count = Random.Range( 3, 31 );
						break;
					case FisherMan_Type.FisherMan_Type_Special3 :	// 11
						count = Random.Range( 4, 41 );
						break;
					case FisherMan_Type.FisherMan_Type_Special4 :	// 13
						count = Random.Range( 5, 51 );
						break;
					case FisherMan_Type.FisherMan_Type_Special5 :	// 15
						count = Random.Range( 6, 61 );
						break;
					default:
						count = Random.Range( MonoSingleton<jMainManager>.inst.fisherManManager.fishingMinCount, MonoSingleton<jMainManager>.inst.fisherManManager.fishingMaxCount+1);
						break;
					}
					
					// 사무실 보너스
					if( jUserDefine.OfficeItemLevel[6] > 0 ){
						float[] officeRatio = new float[] {1.3f, 1.6f, 2.0f};
						count = (int)(count * officeRatio[ jUserDefine.OfficeItemLevel[6]-1] );
					}
					
					if( jUserDefine.isPurchasedCaptain3 )
					{
						count *= 2;
					}
					
					// The label shows the amount before the bag item 1 doubling, and the second
					// label repeats it, so "+18" shown twice means 36 added.
					label_Reward.text = "+" + count;
					
					if( MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(1) ){
						
						sprite_Reward2.spriteName = "fish"+bubbleItemIndex;
						label_Reward2.text = "+" + count;
						
						count *= 2;
						
						isDoubleGood = true;
					}
					
					MonoSingleton<jUserData>.inst.addFishCount( bubbleItemIndex, count );
					
					// During fever each catch also adds its final amount to the fever manager's
					// count, when one is found in the scene.
					if( jUserDefine.isFeverTime ){
						jFeverTimeManager feverTimeManager = (jFeverTimeManager)FindObjectOfType(typeof(jFeverTimeManager));
						if( feverTimeManager != null ){
							feverTimeManager.addCount(count);
						}
					}
					
					if( !jUserDefine.isPlayingEvent ){
						MonoSingleton<jAudioManager>.inst.playSfx("bubble");
					}
				}else if( bubbleItemType == Item_Type.Item_Type_Material ){
					sprite_Reward.spriteName = "material"+bubbleItemIndex;
					
					int count = 1;
					// Special fishermen get a base of 5, 7, 9, 12 or 15 scaled by
					// materialCount_Special and rounded up; others take materialMaxCount as is.
					switch( fisherManType ){
					case FisherMan_Type.FisherMan_Type_Special1 :	// 7
						count = 5;
						count = Mathf.CeilToInt( count*MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special );
						break;
					case FisherMan_Type.FisherMan_Type_Special2 :	// 9
						count = 7;
						count = Mathf.CeilToInt( count*MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special );
						break;
					case FisherMan_Type.FisherMan_Type_Special3 :	// 11
						count = 9;
						count = Mathf.CeilToInt( count*MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special );
						break;
					case FisherMan_Type.FisherMan_Type_Special4 :	// 13
						count = 12;
						count = Mathf.CeilToInt( count*MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special );
						break;
					case FisherMan_Type.FisherMan_Type_Special5 :	// 15
						count = 15;
						count = Mathf.CeilToInt( count*MonoSingleton<jMainManager>.inst.fisherManManager.materialCount_Special );
						break;
					default:
						count = MonoSingleton<jMainManager>.inst.fisherManManager.materialMaxCount;
						break;
					}

					// 사무실 보너스
					if( jUserDefine.OfficeItemLevel[11] > 0 ){
						float[] officeRatio = new float[] {1.3f, 1.5f, 1.7f, 2.0f};
						count = (int)(count * officeRatio[ jUserDefine.OfficeItemLevel[11]-1] );
					}
					
					if( jUserDefine.isPurchasedCaptain1 )
					{
						count *= 2;
						
					}
					
					label_Reward.text = "+" + count;
					
					if( MonoSingleton<jMainManager>.inst.itemBagManager.isUsingItem(2) ){
						
						sprite_Reward2.spriteName = "material"+bubbleItemIndex;
						label_Reward2.text = "+" + count;
						
						count *= 2;
						
						isDoubleGood = true;
					}
					
					MonoSingleton<jUserData>.inst.addMaterialCount( bubbleItemIndex, count, true );
					
					if( jUserDefine.isFeverTime ){
						jFeverTimeManager feverTimeManager = (jFeverTimeManager)FindObjectOfType(typeof(jFeverTimeManager));
						if( feverTimeManager != null ){
							feverTimeManager.addCount(count);
						}
					}
					
					// Materials above index 4 are saved right away.
					if( bubbleItemIndex > 4 ){
						jUserData_Material.saveMaterial();
					}
					
					if( !jUserDefine.isPlayingEvent ){
						MonoSingleton<jAudioManager>.inst.playSfx("bubble");
					}
					
				}else if( bubbleItemType == Item_Type.Item_Type_SpecialFish ){
					sprite_Reward.spriteName = "fish"+bubbleItemIndex;
					// Special fish always give one and are saved at once.
					label_Reward.text = "+1";
					MonoSingleton<jUserData>.inst.addFishCount( bubbleItemIndex, 1 );
					jUserData_Fish.saveFish();
					
					if( jUserDefine.isFeverTime ){
						jFeverTimeManager feverTimeManager = (jFeverTimeManager)FindObjectOfType(typeof(jFeverTimeManager));
						if( feverTimeManager != null ){
							feverTimeManager.addCount(1);
						}
					}
					
					if( !jUserDefine.isPlayingEvent ){
						MonoSingleton<jAudioManager>.inst.playSfx("bubblespecial");
					}
				}				
				
				if( isDoubleGood ){
					
					GetComponent<Animation>().Play(AnimationPrefix + "TaltalDouble");
				}else{
					
					GetComponent<Animation>().Play(AnimationPrefix + "Taltal");
				}
				
				GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default").speed = MonoSingleton<jMainManager>.inst.fisherManManager.animationSpeed;
				
				break;
			// Granted on tap and timeout alike. With office item 1 the base of 1 becomes a draw
			// from 1 to level+1 (level 3 gives 1 to 4), and captain 2 raises it by half rounded
			// up, so 3 becomes 5.
			case Item_Type.Item_Type_SpecialMaterial : {
				if( IsInvoking( "clickedButton_Bubble" ) ){
					CancelInvoke( "clickedButton_Bubble" );
				}
				int count = 1;
				if( jUserDefine.OfficeItemLevel[1] > 0 ){
					int[] officeRatio = new int[]{ 2, 3, 4, 5 };
					count = Random.Range(1, officeRatio[ jUserDefine.OfficeItemLevel[1]-1]+1 );
				}
				
				if( jUserDefine.isPurchasedCaptain2 )
				{
					Debug.LogError("Before : " + count);
					count = Mathf.CeilToInt(count * 1.5f) ;
					Debug.LogError("After : " + count);
				}
				
				// Type 1 adds to the white sea stock; any other value adds to the deep sea stock.
				if( bubbleItemSpecialMaterialType == 1 ){ //white
					jUserData_SpecialMaterial.addSpecialMaterial_WhiteSea( bubbleItemIndex, count );
					sprite_Reward.spriteName = "white_material"+bubbleItemIndex;
				}else{
					jUserData_SpecialMaterial.addSpecialMaterial_DeepSea( bubbleItemIndex, count );
					sprite_Reward.spriteName = "deep_material"+bubbleItemIndex;
				}
				label_Reward.text = "+" + count;
				}
				
				if( !jUserDefine.isPlayingEvent ){
					MonoSingleton<jAudioManager>.inst.playSfx("bubblespecial");
				}
				
				GetComponent<Animation>().Play(AnimationPrefix + "Taltal");
				
				GetComponent<Animation>().PlayQueued(AnimationPrefix + "Default").speed = MonoSingleton<jMainManager>.inst.fisherManManager.animationSpeed;
				
				break;
			}
			
			// Each non-tutorial path that reaches here hides the bubble and queues the next one.
			hideBubble();
			
			showBubble_Delayed();
			
			// An ad character catches once: stopFishing cancels the bubble just queued, and the
			// event shop opens a second later.
			if( isAdCharacter ){
				stopFishing();
				Invoke( "showEvent2", 1.0f );
			}
		}
	}
	
	/// <summary>
	/// Waiting lets startFishing begin the loop; Fishing lets stopFishing cancel the pending calls.
	/// </summary>
	public enum FisherMan_State {
		FisherMan_State_Waiting	,
		FisherMan_State_Fishing	,
	}
	
	/// <summary>
	/// Selects the catch amount rules in clickedButton_Bubble and the head sprites in
	/// setBasicCharacterLook.
	/// </summary>
	public enum FisherMan_Type {
		FisherMan_Type_Normal		,
		FisherMan_Type_Captain		,
		FisherMan_Type_Special1		,	// 7
		FisherMan_Type_Special2		,   // 9
		FisherMan_Type_Special3		,   // 11
		FisherMan_Type_Special4		,     // 13
		FisherMan_Type_Special5		,    // 15
	}
	
	/// <summary>
	/// None marks a roll not yet decided; the other values choose the sprite, the timeout and the
	/// reward path.
	/// </summary>
	public enum Item_Type {
		Item_Type_None					,
		
		Item_Type_NormalFish			,
		Item_Type_Tuna					,
		Item_Type_Material				,
		Item_Type_Treasure				,
		Item_Type_SpecialFish			,
		Item_Type_SpecialMaterial		,
	}
}
