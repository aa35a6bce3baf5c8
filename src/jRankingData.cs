/*
 * Plain holder for one ranking row; every field is a string that defaults to empty.
 */
using UnityEngine;


public class jRankingData
{
    public string rank = string.Empty;
    public string nick = string.Empty;
	public string value = string.Empty;
}
