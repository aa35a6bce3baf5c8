/*
 * Plain data record with display title and text, a type, a magnification and a probability, all
 * defaulting to empty or zero.
 */
using UnityEngine;

public class NaturalDisasterData
{
    public string title = string.Empty;
    public string ment = string.Empty;
    public int type = 0;
    public int magnification = 0;
    public int probability = 0;
}
