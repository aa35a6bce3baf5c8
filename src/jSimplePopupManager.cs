/*
 * Shows a one-off message popup in one of two layouts and destroys itself when done. The normal
 * layout closes on its own after closeDelay seconds. The select layout stays until OK or Cancel,
 * and OK first calls the stored callback with the stored string.
 */
using UnityEngine;

public class jSimplePopupManager : MonoBehaviour
{
    public GameObject object_Normal;
    public UILabel label_Ment_Normal;

    public GameObject object_Select;
    public UILabel label_Ment_Select;

    public delegate void POPUP_CALLBACK(string packet);

    POPUP_CALLBACK popupCallBack;
    string popupCallBackPram;


    public enum PopupType
    {
        PopupType_Normal,
        PopupType_Select,
    };


    public void showSimplePopup(string ment, float closeDelay = 2, PopupType type = PopupType.PopupType_Normal, POPUP_CALLBACK callback = null, string pram = "")
    {
        // Every message is also written to the log at error level.
        Debug.LogError("simple popup : " + ment);
        if (type == PopupType.PopupType_Normal)
        {
            label_Ment_Normal.text = ment;

            object_Normal.SetActive(true);
            object_Select.SetActive(false);

            // Invoke by method name schedules the self-destroy; the default delay is 2 seconds.
            Invoke("hideSimplePopup", closeDelay);
        }
        else if (type == PopupType.PopupType_Select)
        {
            label_Ment_Select.text = ment;

            object_Normal.SetActive(false);
            object_Select.SetActive(true);

            // The callback and its parameter are kept only for the select layout; the normal
            // layout ignores them.
            this.popupCallBack = callback;
            this.popupCallBackPram = pram;
        }

    }

    public void hideSimplePopup()
    {
        Destroy(gameObject);
    }


    public void clickedButton_Ok()
    {
        // A null callback is skipped, so OK then just closes the popup.
        if (popupCallBack != null)
            popupCallBack(popupCallBackPram);

        hideSimplePopup();
    }

    public void clickedButton_Cancel()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        hideSimplePopup();
    }
}
