using UnityEngine;

public class jLetterItem : MonoBehaviour {

  /// <summary>
  /// Letter number shown by this entry; jLetterManager sets it, and 0 means the prologue.
  /// </summary>
  public int index = 0;

  public UILabel label_Title;
}
