/*
 * Places the ship on the sea map by the player's travelled distance and lights the map points
 * reached so far. Each appellation entry is a location of five legs, so refreshMap finds the
 * location and leg and turns them into an object_Points index (five per location) and a fraction
 * of that leg. Puzzle-cleared markers come from the reward state, and special points open a
 * puzzle.
 */
using UnityEngine;
using System.Collections.Generic;

public class jFishMapManager : MonoBehaviour 
{
	public GameObject			object_Ship;
	public GameObject[]			object_Points;
	public GameObject[]			object_SpecialPoints;
	public GameObject[]			object_SpecialPointsClear;

	private List<AppellationData> 	Data_Appellation;

	public void refreshMap()
	{
		// Read from XML on the first call, then kept.
		if(Data_Appellation == null)
			Data_Appellation    = XmlParser.Read<AppellationData>("AppellationData");

		float	distance		= MonoSingleton<jUserData>.inst.getDistance();
		// Past the last leg the ship rests on the last point.
		int		locationCount	= Data_Appellation.Count - 1;
		int		pointCount		= 5;
		float	moveRatio		= 1.0f;

		int		level			= MonoSingleton<jUserData>.inst.getLevel();
		// Lower locations are skipped by level: level 12 gives (11)/5+1 = 3, so the scan starts at
		// location 2.
		int		lowestIndex		= (level - 1) / 5 + 1;

		for(int i=lowestIndex-1; i<Data_Appellation.Count; i++)
		{
			// totalDistance counts from the start, so the first location past the distance holds
			// the ship; taking off the previous total leaves the distance within it.
			if(distance < Data_Appellation[i].totalDistance)
			{
				locationCount = i;

				if(i > 0)
					distance -= Data_Appellation[i-1].totalDistance;

				if(distance < Data_Appellation[i].distance1)
				{
					// The fraction of the current leg covered: 30 into a 120 leg gives 0.25.
					moveRatio  = (float)distance/Data_Appellation[i].distance1;
					pointCount = 1;
					break;
				}
				else
				{
					distance -= Data_Appellation[i].distance1;

					if(distance < Data_Appellation[i].distance2)
					{
						moveRatio  = (float)distance/Data_Appellation[i].distance2;
						pointCount = 2;
						break;
					}
					else
					{
						distance -= Data_Appellation[i].distance2;

						if(distance < Data_Appellation[i].distance3)
						{
							moveRatio  = (float)distance/Data_Appellation[i].distance3;
							pointCount = 3;
							break;
						}
						else
						{
							distance -= Data_Appellation[i].distance3;

							if(distance < Data_Appellation[i].distance4)
							{
								moveRatio  = (float)distance/Data_Appellation[i].distance4;
								pointCount = 4;
								break;
							}
							else
							{
								distance -= Data_Appellation[i].distance4;

								if(distance < Data_Appellation[i].distance5)
								{
									moveRatio  = (float)distance/Data_Appellation[i].distance5;
									pointCount = 5;
									break;
								}
							}
						}
					}
				}
			}
		}

		// Location 2, leg 3 lights points 0 to 12; points are only switched on here.
		for(int i=0; i<locationCount*5+pointCount; i++)
		{
			if(!object_Points[i].activeSelf)
				object_Points[i].SetActive(true);
		}

		for(int i=0; i<object_SpecialPointsClear.Length; i++)
		{
			object_SpecialPointsClear[i].SetActive(MonoSingleton<jUserData>.inst.getPuzzleRewardState(i+1));
		}

		// The ship sits between the last reached point and the next one.
		Vector3	pos1 = object_Points[locationCount*5+pointCount-1].transform.localPosition;
		Vector3	pos2 = object_Points[locationCount*5+pointCount].transform.localPosition;
		object_Ship.transform.localPosition = pos1 + (pos2 - pos1)*moveRatio;
	}

	public void clickedButton_SpecialPoint(GameObject button)
	{
		MonoSingleton<jAudioManager>.inst.playButtonSfx();
		// Only the last character of the name is read, so the puzzle index is one digit.
		int index = int.Parse(button.name.Substring(button.name.Length-1, 1));

		MonoSingleton<jMainManager>.inst.popupMenuManager.clickedButton_ClosePopupMenu();
		MonoSingleton<jMainManager>.inst.showPuzzle(index);
	}
}
