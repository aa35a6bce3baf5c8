/*
 * Runs the reward screens for arriving at an island. showAppellationReward grants one lottery
 * ticket and, when the level is ahead of the stored puzzle count, a puzzle piece. It fills the
 * reward and story letter labels for the current level, then starts the arrival sequence, or only
 * flags it while an event plays. The player opens either the story bottle (animation, timed
 * sounds, then the letter) or the treasure box (puzzle and lottery view). clickedButton_Confirm
 * closes whichever view is up; closing the reward view opens the puzzle screen only if the last
 * reward call set isGivenPuzzle, then refreshes the main screen and resumes map travel.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppellationData {
	public int number = 0;
	public float partDistance = 0;
	public float totalDistance = 0;
	public float distance1 = 0;
	public float distance2 = 0;
	public float distance3 = 0;
	public float distance4 = 0;
	public float distance5 = 0;
	public int reward = 0;
	public string title = string.Empty;
}

public class StoryData {
	public int index = 0;
	public string storyMent = string.Empty;
}

public class jAppellationManager : MonoBehaviour {
	public enum AppellationType {
		AppellationType_None,
		AppellationType_Single,
		AppellationType_Dual,
	}

	public GameObject object_Appellation;
	public GameObject object_Treasure;
	public GameObject object_StoryBottle;
	public GameObject object_PuzzleAndLottery;
	
	public UISprite sprite_Puzzle;
	public UILabel label_Desc1;
	
	public GameObject object_Story;
	public TweenWidth tw_Story;
	public UILabel label_Story;
	public UILabel label_Title;
	
	List<StoryData> Data_Story = null;
	// Whether this arrival gave a puzzle, for the puzzle screen after the reward.
	bool isGivenPuzzle = false;

	/// <summary>
	/// The story lookup indexes Data_Story by currentLevel - 2, so the level must be at least 2 and
	/// the story list must hold that many entries.
	/// </summary>
	public void showAppellationReward(AppellationType type, AppellationData data = null) {
		int currentLevel = jUserData.inst.getLevel();
		// 퍼즐지급
		isGivenPuzzle = currentLevel - 1 > jUserData.inst.getPuzzle();
		// A puzzle is given only when the stored puzzle count is below currentLevel - 1. For
		// example, level 5 with 3 puzzles gives one (4 > 3), and level 5 with 4 puzzles gives
		// none.
		if(isGivenPuzzle) {
			// 해당 어선을 처음 타는 경우에만
			jUserData.inst.addPuzzle();
			
			string[] types = new string[] {
				"동쪽 바다의",
				"서쪽 바다의",
				"남쪽 바다의",
				"북쪽 바다의",
				"위대한 항로의"
			};
			string[] ranks = new string[] {
				"첫 번째",
				"두 번째",
				"세 번째",
				"네 번째",
				"다섯 번째",
				"여섯 번째",
				"일곱 번째",
				"여덟 번째",
				"아홉 번째",
				"마지막"
			};
			
			// Level 2 maps to the first sea and the first rank, and each ten levels move to the
			// next sea. For example, level 13 gives 11 / 10 + 1 = 2 and 11 % 10 + 1 = 2: the
			// second sea's second treasure and sprite puzzle2_2. types has five entries, so this
			// covers levels 2 to 51.
			int typeIndex = (currentLevel-2) / 10 + 1;
			int rankIndex = (currentLevel-2) % 10 + 1;
			
			label_Desc1.text = types[typeIndex - 1] + ranks[rankIndex - 1] + " 보물과\n복권 1장을 획득하였습니다!";
			sprite_Puzzle.spriteName = "puzzle" + typeIndex + "_" + rankIndex;
			sprite_Puzzle.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			sprite_Puzzle.MakePixelPerfect();
			
			// Scales the pixel-perfect sprite so its longer side is 114 with aspect kept; smaller
			// sprites keep their native size.
			if(Mathf.Max(sprite_Puzzle.width, sprite_Puzzle.height) > 114) {
				if(sprite_Puzzle.width > sprite_Puzzle.height) {
					sprite_Puzzle.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
					sprite_Puzzle.SetDimensions(114, 0);
				} else {
					sprite_Puzzle.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
					sprite_Puzzle.SetDimensions(0, 114);
				}
			}
			
			// Clip 1 plays for the puzzle case and clip 2 for the lottery-only case. The story
			// bottle appears only when a puzzle was given; otherwise the treasure box does.
			object_PuzzleAndLottery.GetComponent<Animation>().clip = object_PuzzleAndLottery.GetComponent<Animation>().GetClip("ShowPuzzleAndLottery1");
			
			object_StoryBottle.SetActive(true);
			object_Treasure.SetActive(false);
		} else {
			// 해당 어선을 처음 타지 않는 경우
			label_Desc1.text = "복권 1장을 획득하였습니다!";
			object_PuzzleAndLottery.GetComponent<Animation>().clip = object_PuzzleAndLottery.GetComponent<Animation>().GetClip("ShowPuzzleAndLottery2");
			
			object_StoryBottle.SetActive(false);
			object_Treasure.SetActive(true);
		}
		
		// 복권지급
		jUserData.inst.addLottery(1, false);
		
		if(Data_Story == null) {
			Data_Story = XmlParser.Read<StoryData>("StoryData");
		}
		
		// Letters count from level 2, so the title number is currentLevel - 1. For example, level
		// 2 shows entry 0 as letter 1.
		label_Story.text = Data_Story[(currentLevel - 2)].storyMent;
		label_Title.text = (currentLevel - 1) + "번째 편지";
		
		showAppellation();
	}

	// 칭호 보여주기
	public void showAppellation() {
		// While an event plays, only the waiting flag is set and the arrival coroutine is not
		// started here.
		if(jUserDefine.isPlayingEvent) {
			jUserDefine.isWatingArriveIsland = true;
		} else {
			jMainManager.inst.hideSideButtons();
			// The coroutine runs on jMainManager, so it is started by name on that object rather
			// than on this one.
			jMainManager.inst.StartCoroutine("showArriveIsland");
		}
	}
	
	public void clickedButton_StoryBottle() {
		// Taps are ignored while the bottle animation plays, so the timed sound and showStory are
		// scheduled once per opening.
		if(object_StoryBottle.GetComponent<Animation>().isPlaying) {
			return;
		}
		
		jAudioManager.inst.playSfx("glasstouch");
		
		object_StoryBottle.GetComponent<Animation>().Play();
		
		// The letter sound comes at one fifth of the clip and the story at its end. For example, a
		// 2.5 s clip gives 0.5 s and 2.5 s.
		Invoke("playLetterSound", object_StoryBottle.GetComponent<Animation>().clip.length / 5f);
		Invoke("showStory", object_StoryBottle.GetComponent<Animation>().clip.length);
	}
	
	private void playLetterSound() {
		jAudioManager.inst.playSfx("glassletter");
	}
	
	public void showStory() {
		jAudioManager.inst.playSfx("glassletter2");
		
		object_StoryBottle.SetActive(false);
		
		// Each time, the width tween is reset to its start and played toward 720, so the letter
		// always opens from the same width.
		tw_Story.to = 720;
		tw_Story.ResetToBeginning();
		tw_Story.PlayForward();
		
		object_Appellation.SetActive(true);
		object_PuzzleAndLottery.SetActive(false);
		object_Story.SetActive(true);
	}
	
	public void clickedButton_RewardBox() {
		jAudioManager.inst.playSfx("reward");
		
		object_Appellation.SetActive(true);
		object_PuzzleAndLottery.SetActive(true);
		object_Story.SetActive(false);
	}

	public void clickedButton_Confirm() {
		// Open Close Story Bottle
		if(object_Story.activeSelf) {
			object_Story.SetActive(false);
			object_Appellation.SetActive(false);
			object_StoryBottle.SetActive(false);
			// After the letter, the treasure box takes the bottle's place so the reward view can
			// still be opened.
			object_Treasure.SetActive(true);
		}
		// Detail Telling About PuzzleAndLottery
		else if(object_PuzzleAndLottery.activeSelf) {
			object_PuzzleAndLottery.SetActive(false);
			object_Appellation.SetActive(false);
			
			int currentLevel = jUserData.inst.getLevel();
			
			// The puzzle screen follows only when this arrival gave a puzzle in
			// showAppellationReward.
			if(isGivenPuzzle) {
				// Uses the same sea and rank as showAppellationReward. At level 1 or below, it
				// opens the first puzzle page with false and rank 0.
				if(currentLevel > 1) {
					int typeIndex = (currentLevel-2) / 10 + 1;
					int rankIndex = (currentLevel-2) % 10 + 1;
						
					jMainManager.inst.showPuzzle(typeIndex, true, rankIndex);
				} else {
					jMainManager.inst.showPuzzle(1, false, 0);
				}
			}
			
			jMainManager.inst.setAppellationData();
			
			jMainManager.inst.showSideButtons();
			jMainManager.inst.showLeaveIsland();
			jMainManager.inst.StartCoroutine("addMapDistance");
			// 복권 갱신
			jMainManager.inst.refreshData_Lottery();
		}
		// Others Close
		else {
			object_Appellation.SetActive(false);
		}
	}
}
