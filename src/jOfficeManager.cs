/*
 * Shows an office screen in which each of twelve items has a saved level, stored as one int array
 * under a single ES2 key and read or written through the static helpers. showOffice draws the room
 * from those levels with refreshOfficeInside. An item button stores its 1-based number in
 * currentItemIndex and opens the upgrade panel through refreshUpgrade, which reads that item's
 * per-level XML data. The Upgrade and Manufacture handlers spend jewels or special materials,
 * raise the level, refresh the main effect and redraw the panel. Manufacture relies on the
 * isSatisfied flags that the last refreshUpgrade left on the material boxes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class jOfficeManager : MonoBehaviour {

	/// <summary>
	/// ES2 key holding the whole int array of item levels; slot k holds the level of item k+1.
	/// </summary>
	public static string OFFICE_ITEM_KEY = "OFFICE_ITEM_KEY";
	/// <summary>
	/// Takes a 1-based item number and returns the stored level, or 0 when the number is past the
	/// array's end. For example, index 12 on a 12-slot array reads slot 11, and index 13 returns 0.
	/// </summary>
	public static int getOfficeItemLevel(int index) {
		int[] itemsLevel = getOfficeItemsLevel ();
		if (itemsLevel.Length >= index) {
			return itemsLevel [index - 1];
		}
		return 0;
	}

	/// <summary>
	/// Returns the saved array, or twelve zeros when nothing is saved yet. The fresh array is not
	/// written back, so reading never creates the save entry.
	/// </summary>
	public static int[] getOfficeItemsLevel() {
		int[] itemsLevel;
		if (!ES2.Exists (OFFICE_ITEM_KEY)) {
			itemsLevel = new int[12];
		} else {
			itemsLevel = ES2.LoadArray<int> (OFFICE_ITEM_KEY);
		}
		return itemsLevel;
	}

	/// <summary>
	/// Loads the array (or twelve zeros), adds one to slot index-1 and saves the whole array, so
	/// the first upgrade of any item creates the save entry. It does not check a maximum;
	/// refreshUpgrade compares the level with the XML list length to decide what the panel offers.
	/// </summary>
	public static void addOfficeItemLevel(int index) {
		int[] itemsLevel;
		if (!ES2.Exists (OFFICE_ITEM_KEY)) {
			itemsLevel = new int[12];
		} else {
			itemsLevel = ES2.LoadArray<int> (OFFICE_ITEM_KEY);
		}
		itemsLevel [index - 1] += 1;
		ES2.Save<int> (itemsLevel, OFFICE_ITEM_KEY);
	}

	/// <summary>
	/// Element i shows the level of item i+1; refreshOfficeInside only fills as many labels as both
	/// this array and the saved levels allow.
	/// </summary>
	public UILabel[] label_ItemLevel;					// 오피스에 있는 아이템 레벨 표시 레이블들
	public UISprite sprite_FishingRoom;				// 피팅 룸 이미지
	/// <summary>
	/// Rod j is shown only while j is less than the fishing rod level, so level 2 shows rods 0 and
	/// 1 and hides the rest. The trophy and knife arrays follow the same rule.
	/// </summary>
	public GameObject[] object_FishingRod;			// 낚시대 이미지
	public UISprite sprite_Harp;						// 인어 합창단 이미지
	public GameObject[] object_Trophy;				// 상아탑 이미지
	public UISprite sprite_Turtle;					// 생존왕의 옥좌 이미지
	public UISprite sprite_Marble;					// 휴게실 이미지
	public GameObject object_PetMaster;				// 펫 마스터 이미지
	public GameObject[] object_Knife;					// 강화한 칼 이미지
	public UISprite sprite_WhiteSea;					// 옴팰리 해변 상태 이미지
	public UISprite sprite_DeepSea;					// 심해 학술 상태 이미지
	public GameObject sprite_Shark;					// 상어 조각상 이미지
	public jSpriteAnimation spriteAnimation_Radar;	// 레이더 이미지

	// 개별 오피스 아이템 버튼 클릭시의 처리
	public GameObject object_Upgrade;					// 오피스 업그레이드 창
	public UISprite object_UpgradeBg;					// 아이템 개조 배경

	// 개조 전후를 보여주는 정보
	public UILabel label_Name;						// 지우지 말 것
	public GameObject object_Prev;					// 개조 전 요소
	public UILabel label_Name_Prev;
	public UILabel label_Desc_Prev;
	public UISprite sprite_Item_Prev;
	public GameObject object_Arrow;					// 화살표 요소
	public GameObject object_Next;					// 개조 후 요소
	public UILabel label_Name_Next;
	public UILabel label_Desc_Next;
	public UISprite sprite_Item_Next;

	public GameObject object_UpgradeType1;			// 쥬얼 사용 업그레이드
	public GameObject object_UpgradeType2;			// 본토 유물 사용 업그레이드
	public GameObject object_UpgradeTypeMax;			// 더 이상 업그레이드 불가

	public UILabel label_Jewel;						// 현재 소지 쥬얼
	public UILabel label_UpgradeJewel;				// 업그레이드에 필요한 쥬얼

	public UILabel label_SpecialMaterialDesc;			// 몇인지
	public UIGrid grid_SpecialMaterial;
	public jOfficeMaterialBox[] object_MaterialBox;

	public GameObject object_Info;					// 오피스 자동설명 말풍선
	public GameObject object_InfoBox;					// 오피스 인포메이션 다이얼로그 창

	/// <summary>
	/// 1-based number of the item whose upgrade panel is open; refreshUpgrade and both spend
	/// handlers read it.
	/// </summary>
	int currentItemIndex;
	int currentItemLevel;

	/// <summary>
	/// Walks the saved levels and maps each item number to its scene art. Sprite names are a prefix
	/// plus the level; for example, fitting room level 3 becomes "office_fittingroom3". The fitting
	/// room is never hidden, so level 0 uses the "0" sprite. Most other items are hidden at level
	/// 0.
	/// </summary>
	void refreshOfficeInside() {
		int[] itemlevels = getOfficeItemsLevel ();
		// Bounded by the shorter array, so a label array with fewer than twelve entries leaves the
		// later items undrawn.
		for (int i = 0; i < Mathf.Min ( label_ItemLevel.Length, itemlevels.Length ); i++) {
			label_ItemLevel [i].text = "Lv." + itemlevels [i];
			// The switch uses the 1-based item number, matching the XML file suffix and the button
			// names.
			int index = i + 1;
			switch (index) {
			case 1:			// 피팅룸
				sprite_FishingRoom.spriteName = "office_fittingroom" + itemlevels [i];
				break;
			case 2:			// 낚시대
				for (int j = 0; j < object_FishingRod.Length; j++) {
					if (j < itemlevels [i]) object_FishingRod [j].SetActive (true);
					else object_FishingRod [j].SetActive (false);
				}
				break;
			case 3:			// 인어 합창단
				if (itemlevels [i] > 0) {
					sprite_Harp.gameObject.SetActive (true);
					sprite_Harp.spriteName = "office_mermaid" + itemlevels [i];
					sprite_Harp.MakePixelPerfect ();
				} else {
					sprite_Harp.gameObject.SetActive (false);
				}
				break;
			case 4:			// 상아탑
				for (int j = 0; j < object_Trophy.Length; j++) {
					if (j < itemlevels [i]) object_Trophy [j].SetActive (true);
					else object_Trophy [j].SetActive (false);
				}
				break;					
			case 5:			// 생존왕인 옥좌
				if (itemlevels [i] > 0) {
					sprite_Turtle.gameObject.SetActive (true);
					sprite_Turtle.spriteName = "office_golden_turtle" + itemlevels [i];
					sprite_Turtle.MakePixelPerfect ();
				} else {
					sprite_Turtle.gameObject.SetActive (false);
				}
				break;
			case 6:			// 휴게실
				if (itemlevels [i] > 0) {
					sprite_Marble.gameObject.SetActive (true);
					sprite_Marble.spriteName = "office_marble" + itemlevels [i];
					sprite_Marble.MakePixelPerfect ();
					// The scale is set after the native-size step, so the marble is shown at 64%
					// of its pixel-perfect size.
					sprite_Marble.transform.localScale = Vector3.one * 0.64f;
				} else {
					sprite_Marble.gameObject.SetActive (false);
				}
				break;
			case 7:			// 펫 마스터
				if (itemlevels [i] > 0) {
					object_PetMaster.SetActive (true);
				} else {
					object_PetMaster.SetActive (false);
				}
				break;
			case 8:			// 강화한 칼
				for (int j = 0; j < object_Knife.Length; j++) {
					if (j < itemlevels [i]) object_Knife [j].SetActive (true);
					else object_Knife [j].SetActive (false);
				}
				break;
			// The white sea and deep sea items have only two looks: sprite "0" at level 0 and
			// sprite "1" at any higher level.
			case 9:			// 옴팰리 해변
				if (itemlevels [i] > 0) {
					sprite_WhiteSea.spriteName = "office_whitesea1";
				} else {
					sprite_WhiteSea.spriteName = "office_whitesea0";
				}
				sprite_WhiteSea.MakePixelPerfect ();
				break;
			case 10:		// 심해 학술연구실
				if (itemlevels [i] > 0) {
					sprite_DeepSea.spriteName = "office_deepsea1";
				} else {
					sprite_DeepSea.spriteName = "office_deepsea0";
				}
				sprite_DeepSea.MakePixelPerfect ();
				break;
			case 11:		// 상어 조각상
				if (itemlevels [i] > 0) {
					sprite_Shark.SetActive (true);
				} else {
					sprite_Shark.SetActive (false);
				}
				break;
			// Radar level 0 and level 4 use a name prefix. Levels 1 to 3 give explicit frame lists
			// in which run frames replace error frames as the level rises: level 1 has 8 error and
			// 3 run frames, level 2 has 6 and 6, and level 3 has 2 and 12. Any other level leaves
			// the radar unchanged.
			case 12:		// 레이더
				if (itemlevels[i] == 0)
				{
					spriteAnimation_Radar.namePrefix = "office_radar_error";
				} 
				else if (itemlevels[i] == 1)
				{
					List<string> spriteList = new List<string>();
					spriteList.Add("office_radar_error1");
					spriteList.Add("office_radar_error2");
					spriteList.Add("office_radar_error1");
					spriteList.Add("office_radar_error2");
					spriteList.Add("office_radar_error1");
					spriteList.Add("office_radar_error2");
					spriteList.Add("office_radar_error1");
					spriteList.Add("office_radar_error2");
					spriteList.Add("office_radar_run1");
					spriteList.Add("office_radar_run2");
					spriteList.Add("office_radar_run3");
					spriteAnimation_Radar.setSpriteNames (spriteList);
				}
				else if (itemlevels[i] == 2)
				{
					List<string> spriteList = new List<string>();
					spriteList.Add("office_radar_error1");
					spriteList.Add("office_radar_error2");
					spriteList.Add("office_radar_error1");
					spriteList.Add("office_radar_error2");
					spriteList.Add("office_radar_error1");
					spriteList.Add("office_radar_error2");
					spriteList.Add("office_radar_run1");
					spriteList.Add("office_radar_run2");
					spriteList.Add("office_radar_run3");
					spriteList.Add("office_radar_run1");
					spriteList.Add("office_radar_run2");
					spriteList.Add("office_radar_run3");
					spriteAnimation_Radar.setSpriteNames (spriteList);
				}
				else if (itemlevels[i] == 3)
				{
					List<string> spriteList = new List<string>();
					spriteList.Add("office_radar_error1");
					spriteList.Add("office_radar_error2");
					spriteList.Add("office_radar_run1");
					spriteList.Add("office_radar_run2");
					spriteList.Add("office_radar_run3");
					spriteList.Add("office_radar_run1");
					spriteList.Add("office_radar_run2");
					spriteList.Add("office_radar_run3");
					spriteList.Add("office_radar_run1");
					spriteList.Add("office_radar_run2");
					spriteList.Add("office_radar_run3");
					spriteList.Add("office_radar_run1");
					spriteList.Add("office_radar_run2");
					spriteList.Add("office_radar_run3");
					spriteAnimation_Radar.setSpriteNames (spriteList);
				}
				else if (itemlevels[i] == 4)
				{
					spriteAnimation_Radar.namePrefix = "office_radar_run";
				}
				break;
			}
		}
	}

	/// <summary>
	/// Redraws the room each time it opens. The flag is saved before the coroutine starts, so the
	/// tip bubble is scheduled at most once, even if the office is closed before it appears.
	/// </summary>
	public void showOffice() {
		refreshOfficeInside ();
		if (!jUserData.inst.getShownOffice ()) {
			jUserData.inst.setShownOffice (true);
			StartCoroutine ("showOfficeInfo");
		}
	}

	/// <summary>
	/// Same load-or-create step as addOfficeItemLevel, but it writes an absolute level into slot
	/// index-1 instead of adding one.
	/// </summary>
	public static void setOfficeItemLevel(int index, int level) {
		int[] itemsLevel;
		if (!ES2.Exists (OFFICE_ITEM_KEY)) {
			itemsLevel = new int[12];
		} else {
			itemsLevel = ES2.LoadArray<int> (OFFICE_ITEM_KEY);
		}
		itemsLevel [index - 1] = level;
		ES2.Save<int> (itemsLevel, OFFICE_ITEM_KEY);
	}

	/// <summary>
	/// Waits 3.5 seconds, then shows and plays the auto tip bubble. If the office object is
	/// destroyed first, Unity stops the coroutine with it.
	/// </summary>
	IEnumerator showOfficeInfo() {
		yield return new WaitForSeconds (3.5f);
		object_Info.SetActive (true);
		object_Info.GetComponent<Animation> ().Play ();
	}

	/// <summary>
	/// Destroys the whole office object, so all panel state, including currentItemIndex, is gone;
	/// reopening needs a new instance.
	/// </summary>
	public void closeOffice() {
		Destroy (gameObject);
	}

	/// <summary>
	/// Acts as a back button: it closes the upgrade panel if it is open, and the office only when
	/// no panel is open.
	/// </summary>
	public void clickedButton_Close() {
		jAudioManager.inst.playButtonSfx ();
		if (object_Upgrade.activeSelf) {
			hideUpgrade ();
		} else {
			closeOffice ();
		}
	}

	// Office 포인트 표시된 버튼을 눌렀을 때 처리. Button_Office04 의 경우
	public void clickedButton_OfficeItem(GameObject button) {
		jAudioManager.inst.playButtonSfx ();
		// Takes the last two characters of the button name as the item number; for example,
		// "Button_Office04" gives "04", which becomes 4. A name that does not end in two digits
		// makes int.Parse throw.
		int itemIndex = int.Parse (button.name.Substring (button.name.Length - 2, 2));
		showUpgrde (itemIndex);
	}

	public void refreshJewel() {
		int Jewel = jUserData.inst.getJewel ();
		// "N0" adds group separators for the current culture and no decimals; for example, 12345
		// becomes "12,345".
		label_Jewel.text = Jewel.ToString ("N0");
	}

	// 현재 상태를 가지고 업그레이드 UI 항목 갱신
	void refreshUpgrade() {
		// Loads the data list for the current item, e.g. "OfficeItemData/OfficeItemData4". Entry k
		// describes level k+1, so the list length is that item's top level.
		List<OfficeItemData> itemdata_list = XmlParser.Read<OfficeItemData> ("OfficeItemData/OfficeItemData" + currentItemIndex);
		int level = getOfficeItemLevel (currentItemIndex);

		// 그 아이템이 만랩인지 여부
		bool isMaxLevel = false;
		// For example, with 5 entries, levels 5 and above count as max.
		if (itemdata_list.Count <= level) {							// 리스트의 요소가 레벨에 비해 적으면 만랩
			isMaxLevel = true;
		}

		object_Upgrade.SetActive (true);

		// The layout has three cases. At level 0 only the next card is shown, at x 0. At max level
		// only the next card is shown, at x -180, and it holds the current level. In between, the
		// previous card, the arrow and the next card at x 168 are all shown.
		if (level == 0) {								// 0레벨 -> 1레벨 개조
			// 갱신 전 UI
			object_Prev.SetActive (false);
			object_Arrow.SetActive (false);
			object_Next.transform.localPosition = new Vector3 (0, 64, 0);
		} else if (isMaxLevel) {						// 최대레벨 상태
			// 갱신 전 UI
			object_Prev.SetActive (false);
			object_Arrow.SetActive (false);
			object_Next.transform.localPosition = new Vector3 (-180, 64, 0);
		} else {										// 중간 레벨 개조
			// 갱신 전 UI
			object_Prev.SetActive (true);
			object_Arrow.SetActive (true);
			object_Next.transform.localPosition = new Vector3 (168, 64, 0);

			// Entry level-1 is the item's current level, shown on the left card; for example,
			// level 2 reads entry 1 and shows "Lv2".
			OfficeItemData prev_data = itemdata_list [level - 1];
			label_Name_Prev.text = string.Format ("Lv{0}. {1}", level, prev_data.Name);
			label_Desc_Prev.text = prev_data.Desc;
			// The sprite for the left card is chosen per item. Items 9 to 12 use fixed names
			// instead of a level suffix.
			switch (currentItemIndex) {
			case 1:
				sprite_Item_Prev.spriteName = "cloth" + level;
				break;
			case 2:
				sprite_Item_Prev.spriteName = "fishing" + level;
				break;
			case 3:
				sprite_Item_Prev.spriteName = "office_mermaid" + level;
				break;
			case 4:
				sprite_Item_Prev.spriteName = "trophy" + level;
				break;
			case 5:
				sprite_Item_Prev.spriteName = "office_golden_turtle" + level;
				break;
			case 6:
				sprite_Item_Prev.spriteName = "office_marble" + level;
				break;
			case 7:
				sprite_Item_Prev.spriteName = "pet_feed" + level;
				break;
			case 8:
				sprite_Item_Prev.spriteName = "knife" + level;
				break;
			case 9:
				sprite_Item_Prev.spriteName = "office_whitesea0";
				break;
			case 10:
				sprite_Item_Prev.spriteName = "office_deepsea0";
				break;
			case 11:
				sprite_Item_Prev.spriteName = "office_statue_shark";
				break;
			case 12:
				sprite_Item_Prev.spriteName = "office_radar_error1";
				break;
			}
			sprite_Item_Prev.MakePixelPerfect ();
			// 아이템에 따라 크기 조절 필요한 곳
			if (currentItemIndex == 9) {
				sprite_Item_Prev.SetDimensions ((int)(sprite_Item_Prev.width * 0.9f), (int)(sprite_Item_Prev.height * 0.9f));
			} else if (currentItemIndex == 10) {
				sprite_Item_Prev.SetDimensions ((int)(sprite_Item_Prev.width * 0.7f), (int)(sprite_Item_Prev.height * 0.7f));
			}
			// 아이템에 따라 위치 조절 필요한 곳
			if (currentItemIndex == 12) {
				sprite_Item_Prev.SetDimensions ((int)(sprite_Item_Prev.width * 0.7f), (int)(sprite_Item_Prev.height * 0.7f));
				sprite_Item_Prev.transform.localPosition = new Vector3 (-30, -12);
			} else {
				sprite_Item_Prev.transform.localPosition = new Vector3 (0f, -8f);
			}
		}

		// Picks the entry for the right card. Below max it is the next level, so level 2 uses
		// entry 2, shown as "Lv3". At max it repeats the current level's entry, so level 5 of 5
		// uses entry 4, shown as "Lv5".
		int nextLevel;
		if (isMaxLevel) {
			nextLevel = level - 1;
		} else {
			nextLevel = level;
		}
		OfficeItemData next_data = itemdata_list [nextLevel];
		// label_Name always takes the right card's name, including at level 0 when the left card
		// is hidden.
		label_Name.text = next_data.Name;
		label_Name_Next.text = string.Format ("Lv{0}. {1}", nextLevel + 1, next_data.Name);
		label_Desc_Next.text = next_data.Desc;
		switch (currentItemIndex) {
		case 1:
			sprite_Item_Next.spriteName = "cloth" + (nextLevel + 1);
			break;
		case 2:
			sprite_Item_Next.spriteName = "fishing" + (nextLevel + 1);
			break;
		case 3:
			sprite_Item_Next.spriteName = "office_mermaid" + (nextLevel + 1);
			break;
		case 4:
			sprite_Item_Next.spriteName = "trophy" + (nextLevel + 1);
			break;
		case 5:
			sprite_Item_Next.spriteName = "office_golden_turtle" + (nextLevel + 1);
			break;
		case 6:
			sprite_Item_Next.spriteName = "office_marble" + (nextLevel + 1);
			break;
		case 7:
			sprite_Item_Next.spriteName = "pet_feed" + (nextLevel + 1);
			break;
		case 8:
			sprite_Item_Next.spriteName = "knife" + (nextLevel + 1);
			break;
		case 9:
			sprite_Item_Next.spriteName = "office_whitesea1";
			break;
		case 10:
			sprite_Item_Next.spriteName = "office_deepsea1";
			break;
		case 11:
			sprite_Item_Next.spriteName = "office_statue_shark";
			break;
		case 12:
			sprite_Item_Next.spriteName = "office_radar_run1";
			break;
		}
		sprite_Item_Next.MakePixelPerfect ();
		// 아이템에 따라 크기 조절 필요한 곳
		if (currentItemIndex == 9) {
			sprite_Item_Next.SetDimensions ((int)(sprite_Item_Next.width * 0.9f), (int)(sprite_Item_Next.height * 0.9f));
		} else if (currentItemIndex == 10) {
			sprite_Item_Next.SetDimensions ((int)(sprite_Item_Next.width * 0.7f), (int)(sprite_Item_Next.height * 0.7f));
		}
		// 아이템에 따라 위치 조절 필요한 곳
		if (currentItemIndex == 12) {
			sprite_Item_Next.SetDimensions ((int)(sprite_Item_Next.width * 0.7f), (int)(sprite_Item_Next.height * 0.7f));
			sprite_Item_Next.transform.localPosition = new Vector3 (-30, -12);
		} else {
			sprite_Item_Next.transform.localPosition = new Vector3 (0, -8);
		}

		// Only one of the three cost views is active at a time. The materials view uses a taller
		// background, 460 instead of 420, to fit the material grid.
		if (isMaxLevel) { //현재 표시 중인 아이템이 최고 레벨
			object_UpgradeType1.SetActive (false);
			object_UpgradeType2.SetActive (false);
			object_UpgradeTypeMax.SetActive (true);
			object_UpgradeBg.SetDimensions (772, 420);
		} else if (itemdata_list [nextLevel].Type == 1) {		// 쥬얼 사용 업그레이드
			object_UpgradeType1.SetActive (true);
			object_UpgradeType2.SetActive (false);
			object_UpgradeTypeMax.SetActive (false);
			object_UpgradeBg.SetDimensions (772, 420);
			refreshJewel ();
			// Shows the jewel cost of the next level, the same entry that clickedButton_Upgrade
			// later charges.
			label_UpgradeJewel.text = itemdata_list [nextLevel].Jewel.ToString ();
		} else {
			object_UpgradeType1.SetActive (false);
			object_UpgradeType2.SetActive (true);
			object_UpgradeTypeMax.SetActive (false);
			object_UpgradeBg.SetDimensions (772, 460);
			// The title shows the next level's number and name, e.g. "Lv.3 ..." when moving from
			// level 2.
			label_SpecialMaterialDesc.text = string.Format ("Lv.{0} {1} 제작 필요 재료", nextLevel+1, next_data.Name);
			// 옴팰리 해변 재료 부족한 갯수 표시
			int index = 0;
			if (next_data.Material_WhiteSea_1 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea (1);
				string desc = string.Empty;
				if (count < next_data.Material_WhiteSea_1) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_WhiteSea_1);
				} else {
					// The owned count is wrapped in an NGUI colour tag only when it meets the
					// requirement; for example, owning 3 of 5 shows "3/5", and owning 6 of 5 shows
					// "[fb5f37]6[-]/5".
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_WhiteSea_1);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				// The first argument is 1 for the white sea group and 2 for the deep sea group, as
				// in the calls below; the second is the material number within the group.
				object_MaterialBox [index].setMaterial (1, 1, desc);
				if (count >= next_data.Material_WhiteSea_1) {
					// clickedButton_Manufacture reads these flags, so they must reflect the counts
					// at the time the panel was drawn.
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_WhiteSea_2 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea (2);
				string desc = string.Empty;
				if (count < next_data.Material_WhiteSea_2) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_WhiteSea_2);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_WhiteSea_2);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (1, 2, desc);
				if (count >= next_data.Material_WhiteSea_2) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_WhiteSea_3 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea (3);
				string desc = string.Empty;
				if (count < next_data.Material_WhiteSea_3) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_WhiteSea_3);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_WhiteSea_3);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (1, 3, desc);
				if (count >= next_data.Material_WhiteSea_3) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_WhiteSea_4 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea (4);
				string desc = string.Empty;
				if (count < next_data.Material_WhiteSea_4) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_WhiteSea_4);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_WhiteSea_4);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (1, 4, desc);
				if (count >= next_data.Material_WhiteSea_4) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_WhiteSea_5 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea (5);
				string desc = string.Empty;
				if (count < next_data.Material_WhiteSea_5) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_WhiteSea_5);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_WhiteSea_5);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (1, 5, desc);
				if (count >= next_data.Material_WhiteSea_5) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_WhiteSea_6 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_WhiteSea (6);
				string desc = string.Empty;
				if (count < next_data.Material_WhiteSea_6) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_WhiteSea_6);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_WhiteSea_6);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (1, 6, desc);
				if (count >= next_data.Material_WhiteSea_6) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}

			// 심해 학술연구실 재료 부족한 갯수 표시
			if (next_data.Material_DeepSea_1 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea (1);
				string desc = string.Empty;
				if (count < next_data.Material_DeepSea_1) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_DeepSea_1);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_DeepSea_1);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (2, 1, desc);
				if (count >= next_data.Material_DeepSea_1) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_DeepSea_2 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea (2);
				string desc = string.Empty;
				if (count < next_data.Material_DeepSea_2) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_DeepSea_2);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_DeepSea_2);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (2, 2, desc);
				if (count >= next_data.Material_DeepSea_2) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_DeepSea_3 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea (3);
				string desc = string.Empty;
				if (count < next_data.Material_DeepSea_3) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_DeepSea_3);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_DeepSea_3);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (2, 3, desc);
				if (count >= next_data.Material_DeepSea_3) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_DeepSea_4 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea (4);
				string desc = string.Empty;
				if (count < next_data.Material_DeepSea_4) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_DeepSea_4);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_DeepSea_4);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (2, 4, desc);
				if (count >= next_data.Material_DeepSea_4) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_DeepSea_5 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea (5);
				string desc = string.Empty;
				if (count < next_data.Material_DeepSea_5) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_DeepSea_5);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_DeepSea_5);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (2, 5, desc);
				if (count >= next_data.Material_DeepSea_5) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}
			if (next_data.Material_DeepSea_6 > 0) {
				int count = jUserData_SpecialMaterial.getSpecialMaterialCount_DeepSea (6);
				string desc = string.Empty;
				if (count < next_data.Material_DeepSea_6) {
					desc = string.Format ("{0}/{1}", count, next_data.Material_DeepSea_6);
				} else {
					desc = string.Format ("[fb5f37]{0}[-]/{1}", count, next_data.Material_DeepSea_6);
				}
				object_MaterialBox [index].gameObject.SetActive (true);
				object_MaterialBox [index].setMaterial (2, 6, desc);
				if (count >= next_data.Material_DeepSea_6) {
					object_MaterialBox [index].isSatisfied = true;
				} else {
					object_MaterialBox [index].isSatisfied = false;
				}
				index++;
			}

			// Unused boxes are hidden and marked satisfied, because clickedButton_Manufacture
			// scans every box, including hidden ones.
			if(index < object_MaterialBox.Length) {
				for (int i = index; i < object_MaterialBox.Length; i++) {
					object_MaterialBox [i].gameObject.SetActive (false);
					object_MaterialBox [i].isSatisfied = true;
				}
			}

			// Asks the NGUI grid to lay out the remaining visible boxes again, closing the gaps
			// left by hidden ones.
			grid_SpecialMaterial.repositionNow = true;
		}
	}

	/// <summary>
	/// Sets the item before refreshUpgrade, which reads currentItemIndex to choose the XML file and
	/// the saved level.
	/// </summary>
	void showUpgrde(int index) {
		currentItemIndex = index;

		refreshUpgrade ();
	}

	/// <summary>
	/// Redraws the room first, so levels bought in the panel show when it closes. Clearing both
	/// cost views also leaves no stale view when the panel reopens.
	/// </summary>
	void hideUpgrade() {
		refreshOfficeInside ();

		object_UpgradeType1.SetActive (false);
		object_UpgradeType2.SetActive (false);
		object_Upgrade.SetActive (false);
	}

	/// <summary>
	/// Opens the event shop with the arguments (7, 1), then destroys the office; returning needs a
	/// new office instance.
	/// </summary>
	public void clickedButton_Jewel() {
		jAudioManager.inst.playButtonSfx ();
		jCommonManager.inst.showEventShop (7, 1);
		closeOffice ();
	}

	/// <summary>
	/// Charges the jewel cost of the entry at the current level, which is the next level's data,
	/// e.g. entry 2 when moving from level 2 to 3. A short balance plays the "lack" sound and
	/// changes nothing.
	/// </summary>
	public void clickedButton_Upgrade() {
		jAudioManager.inst.playButtonSfx ();
		int Jewel = jUserData.inst.getJewel ();
		List<OfficeItemData> itemdata_list = XmlParser.Read<OfficeItemData> ("OfficeItemData/OfficeItemData" + currentItemIndex);

		OfficeItemData data = itemdata_list [getOfficeItemLevel(currentItemIndex)];
		if (Jewel < data.Jewel) {
			jAudioManager.inst.playSfx ("lack");
			return;
		}

		// Jewels are removed before the level is saved. refreshUpgrade runs last, so the panel
		// shows the new level and may switch to the max view.
		jUserData.inst.addJewel (-1 * data.Jewel, true);
		addOfficeItemLevel(currentItemIndex);

		jMainManager.inst.refreshOfficeEffect ();

		// 갱신
		refreshUpgrade ();
	}

	/// <summary>
	/// Uses the isSatisfied flags from the last refreshUpgrade instead of recounting materials. Any
	/// unmet box plays the "lack" sound and stops before anything is spent.
	/// </summary>
	public void clickedButton_Manufacture() {
		jAudioManager.inst.playButtonSfx ();
		bool fill = true;
		int count = 0;
		while (count < object_MaterialBox.Length) {
			if (!object_MaterialBox [count].isSatisfied) {
				fill = false;
				break;
			}
			count++;
		}
		if (!fill) { // 조건이 맞지 않으면
			jAudioManager.inst.playSfx ("lack");
			return;
		}

		List<OfficeItemData> itemdata_list = XmlParser.Read<OfficeItemData> ("OfficeItemData/OfficeItemData" + currentItemIndex);
		int level = getOfficeItemLevel (currentItemIndex);

		// The entry at the current level lists the materials for the next level, the same entry
		// refreshUpgrade used to fill the boxes.
		OfficeItemData data = itemdata_list [level];

		// 재료 내 보유 재료에서 차감
		if (data.Material_WhiteSea_1 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_WhiteSea (1, data.Material_WhiteSea_1);
		}
		if (data.Material_WhiteSea_2 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_WhiteSea (2, data.Material_WhiteSea_2);
		}
		if (data.Material_WhiteSea_3 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_WhiteSea (3, data.Material_WhiteSea_3);
		}
		if (data.Material_WhiteSea_4 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_WhiteSea (4, data.Material_WhiteSea_4);
		}
		if (data.Material_WhiteSea_5 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_WhiteSea (5, data.Material_WhiteSea_5);
		}
		if (data.Material_WhiteSea_6 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_WhiteSea (6, data.Material_WhiteSea_6);
		}

		if (data.Material_DeepSea_1 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_DeepSea (1, data.Material_DeepSea_1);
		}
		if (data.Material_DeepSea_2 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_DeepSea (2, data.Material_DeepSea_2);
		}
		if (data.Material_DeepSea_3 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_DeepSea (3, data.Material_DeepSea_3);
		}
		if (data.Material_DeepSea_4 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_DeepSea (4, data.Material_DeepSea_4);
		}
		if (data.Material_DeepSea_5 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_DeepSea (5, data.Material_DeepSea_5);
		}
		if (data.Material_DeepSea_6 > 0) {
			jUserData_SpecialMaterial.minusSpecialMaterial_DeepSea (6, data.Material_DeepSea_6);
		}

		// The level is raised after the materials are taken. The final refreshUpgrade then
		// rebuilds the boxes and their flags for the following level.
		addOfficeItemLevel(currentItemIndex);

		jMainManager.inst.refreshOfficeEffect ();

		// 갱신
		refreshUpgrade ();
	}

	/// <summary>
	/// Toggles based on the info box alone: when it is open, both it and the tip bubble are hidden;
	/// otherwise both are shown and the bubble's animation is replayed.
	/// </summary>
	public void clickedButton_Info() {
		jAudioManager.inst.playButtonSfx ();

		if (object_InfoBox.activeSelf) {
			object_InfoBox.SetActive (false);
			object_Info.SetActive (false);
		} else {
			object_InfoBox.SetActive (true);
			object_Info.SetActive (true);
			object_Info.GetComponent<Animation> ().Play ();
		}
	}

	/// <summary>
	/// Closes only the upgrade panel, as clickedButton_Close does while the panel is open, and
	/// leaves the office open.
	/// </summary>
	public void clickedButton_Cancel() {
		jAudioManager.inst.playButtonSfx ();

		hideUpgrade ();
	}
}
