/*
 * Shows a material count with group separators and no decimals, e.g. 12345 as 12,345 under an
 * English culture.
 */
using UnityEngine;

public class jSpecialMaterialItem : MonoBehaviour
{
    public UILabel label_ItemCount;
    
    public void setItemCount (int count)
    {
        label_ItemCount.text = count.ToString("N0");
    }

}
