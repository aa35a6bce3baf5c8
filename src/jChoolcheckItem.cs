/*
 * Picks this item's day sprite in Start from the number at the end of its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class jChoolcheckItem : MonoBehaviour
{
    public UISprite sprite_day;
    public UISprite sprite_reward;

    public UILabel label_reward;

    public GameObject object_check;

    private int index;

    // Use this for initialization
    void Start()
    {
        // The name must end in two digits, e.g. "item07" gives index 7 and sprite day_image_7; a
        // shorter name or a non-numeric suffix throws.
        index = int.Parse(this.gameObject.name.Substring(this.gameObject.name.Length - 2, 2));

        sprite_day.spriteName = "day_image_" + index.ToString();

        sprite_day.MakePixelPerfect();
    }
}
