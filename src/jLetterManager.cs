/*
 * Builds a scrolling list of letters, one for the prologue plus one per puzzle reported by
 * jUserData, and opens the chosen letter's story text in a panel. showLetterBox must run first,
 * because it hooks onInitializeItem into the wrap list. Story data is loaded from XML on the first
 * letter click and kept for later clicks.
 */
using UnityEngine;
using System.Collections.Generic;


public class jLetterManager : MonoBehaviour {
    private List<StoryData> Data_Story = null;

    public GameObject object_Story;
    public TweenWidth tw_Story;
    public UILabel label_Story;
    public UILabel label_Title;

    public UIWrapContent wrapContent_List;

    public GameObject[] object_Items;

    string prologue_ = "프롤로그";
    string epilogue_ = "마지막 편지";
	
    /// <summary>
    /// The wrap list counts real indices downward from 0, so negating gives the letter number; for
    /// example, realIndex -3 becomes letter 3.
    /// </summary>
    void onInitializeItem(GameObject go, int wrapIndex, int realIndex) {
        if(realIndex == 0) {
            go.GetComponent<jLetterItem>().label_Title.text = prologue_;            
        } else if(realIndex * -1 == jUserData.Spot_Index_Max ) {
            go.GetComponent<jLetterItem>().label_Title.text = epilogue_;
        } else {
            go.GetComponent<jLetterItem>().label_Title.text = ( realIndex * -1 ).ToString() + "번째 편지";
        }
        go.GetComponent<jLetterItem>().index = realIndex * -1;
    }
    public void showLetterBox()
    {
        wrapContent_List.onInitializeItem = onInitializeItem;
        
        // With few puzzles, wrapping is turned off and the first nMaxPuzzle_ + 1 pooled items are
        // shown directly. For example, 3 puzzles and 5 items shows items 0 to 3 and hides item 4.
        int nMaxPuzzle_ = MonoSingleton<jUserData>.inst.getPuzzle();
        
        if(nMaxPuzzle_ < object_Items.Length ) {
            wrapContent_List.enabled = false;
            for(int i = 0; i< object_Items.Length; i++) {
                if(i < nMaxPuzzle_ + 1) {
                    object_Items[i].SetActive(true);
                    onInitializeItem(object_Items[i], 0, i * -1);
                } else {
                    object_Items[i].SetActive(false);
                }
            }
        } else {
            // Lets the list scroll from index 0 down to minus the puzzle count.
            wrapContent_List.minIndex = nMaxPuzzle_ * -1;
        }
    }

    public void hideLetterBox()
    {
        Destroy(this.gameObject);
    }

    public void clickedButton_HideBox()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        hideLetterBox();
    }

    public void clickedButton_Letter( jLetterItem button ) {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        // Letter 0 is the prologue, so it returns to the intro scene instead of showing text.
        if(button.index == 0) {
            hideLetterBox();
            jUIManager.gotoScene( jUIManager.SCENELIST.scIntro );
        } else {
            if(Data_Story == null)
                Data_Story = XmlParser.Read<StoryData>("StoryData", false, false);

            // Story entries start at letter 1, so letter 1 reads entry 0.
            label_Story.text = Data_Story[button.index - 1].storyMent;
            label_Title.text = button.index.ToString() + "번째 편지";

            tw_Story.to = 720;
            // Rewinds the width tween so each opening animates again from its start.
            tw_Story.ResetToBeginning();
            tw_Story.PlayForward();
            object_Story.SetActive(true);
        }        
    }

    public void clickedButton_HideLetter() {
        object_Story.SetActive(false);
    }
    
}
