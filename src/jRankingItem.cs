/*
 * Fills one ranking row's three labels and picks its box sprites and medal by position. The top
 * three rows use tab-specific sprites and show the medal; lower rows alternate between two plain
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class jRankingItem : MonoBehaviour
{
    public const int RANKING_INDEX_DISTANCE = 1;
    public const int RANKING_INDEX_BLACKPEARL = 2;
    public const int RANKING_INDEX_SHIPSELL = 3;

    public int itemIndex;

    public UISprite sprite_Box1;
    public UISprite sprite_Box2;
    public UISprite sprite_Box3;

    public UILabel label_Box1;
    public UILabel label_Box2;
    public UILabel label_Box3;

    public GameObject object_Medal;

    public void setItem(int tabIndex, int index, string nick, string content)
    {
        itemIndex = index;

        label_Box1.text = itemIndex.ToString();
        label_Box2.text = nick;
        label_Box3.text = content;

        // E.g. index 4 gets rank_list1 and index 5 gets rank_list2. Indexes 3 and below, including
        // 0 or negatives, take the medal branch, so tab 2 gives rank_tab2_list.
        if(itemIndex > 3) {
            object_Medal.SetActive(false);
			
			if(itemIndex % 2 == 0) {
				sprite_Box1.spriteName = "rank_list1";
				sprite_Box2.spriteName = "rank_list1";
				sprite_Box3.spriteName = "rank_list1";
			} else {
				sprite_Box1.spriteName = "rank_list2";
				sprite_Box2.spriteName = "rank_list2";
				sprite_Box3.spriteName = "rank_list2";
			}
        } else {
            object_Medal.SetActive(true);

			sprite_Box1.spriteName = "rank_tab" + tabIndex + "_list";
			sprite_Box2.spriteName = "rank_tab" + tabIndex + "_list";
			sprite_Box3.spriteName = "rank_tab" + tabIndex + "_list";
		}
    }
}
