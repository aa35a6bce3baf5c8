/*
 * Records in PlayerPrefs that the popup was dismissed, then hides it.
 */
using UnityEngine;

public class DeletePopup : MonoBehaviour
{
    void Start () 
    {
    
    }
    
    public void OnClick()
    {
        PlayerPrefs.SetInt( "DeletePop", 1 );
        gameObject.SetActive( false );
    }
}
