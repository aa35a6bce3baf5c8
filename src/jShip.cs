/*
 * Sets up the ship's look for the fishing boat currently in use, read from jUserData as a 1-based
 * number that indexes the 15-entry color and engine tables. refreshShip runs the engine, sail and
 * oar refreshes, each of which reads the boat number again, and then picks the body, flag and
 * floor sprites. Each refresh first hides every object in its group and then turns on only the
 * ones for the current boat, so nothing from a previous boat stays visible.
 */
using UnityEngine;

public class jShip : MonoBehaviour {
    public UISprite sprite_Body;
	public UISprite sprite_Engine;
	public UISprite sprite_Oar;
	public UISprite sprite_Oar_Bg;
    public UISprite sprite_Pillar;
	public UISprite sprite_Flag;
	public UISprite sprite_Floor;

	public GameObject[] object_Engine;
	public GameObject[] object_Sail;
	public GameObject[] object_Oar;

	/// <summary>
	/// Flag tint per boat, indexed by boat number minus one; the first three boats share one color.
	/// </summary>
	private Color[] color_Flag = new Color[]
	{
		new Color(231/256f, 213/256f, 176/256f),
		new Color(231/256f, 213/256f, 176/256f),
		new Color(231/256f, 213/256f, 176/256f),
		new Color(233/256f, 96/256f, 2/256f),
		new Color(116/256f, 131/256f, 240/256f),
		new Color(187/256f, 247/256f, 42/256f),
		new Color(227/256f, 81/256f, 0/256f),
		new Color(240/256f, 198/256f, 0/256f),
		new Color(205/256f, 97/256f, 0/256f),
		new Color(80/256f, 80/256f, 80/256f),
		new Color(52/256f, 91/256f, 190/256f),
		new Color(27/256f, 49/256f, 142/256f),
		new Color(197/256f, 254/256f, 0/256f),
		new Color(221/256f, 0/256f, 254/256f),
		new Color(10/256f, 170/256f, 254/256f)
	};

	/// <summary>
	/// Local position of the engine sprite per boat, indexed by boat number minus one, so boats 1
	/// to 15 are covered.
	/// </summary>
	private Vector3[] position_Engine = new Vector3[]
	{
		new Vector3(-231,-2),
		new Vector3(-231,-2),
		new Vector3(-231,-2),
		new Vector3(-231,-2),
		new Vector3(-259,-2),
		new Vector3(-248,-4),
		new Vector3(-270,2),
		new Vector3(-266,8),
		new Vector3(-276,25),
		new Vector3(-287,10),
		new Vector3(-294,14),
		new Vector3(-299,-12),
		new Vector3(-264,-14),
		new Vector3(-322,11),
        new Vector3(-266,8),
    };

    public void refreshShip()
    {
		refreshEngine();
		refreshSail();
		refreshOar();
		int idx = MonoSingleton<jUserData>.inst.getUsedFishBoat();
		// Body and flag come in four tiers of four boats: boat 6 gives 5/4 + 1 = 2, so boat_body2,
		// and boats 13 to 15 all give tier 4; the Min keeps any higher number at tier 4.
		sprite_Body.spriteName = "boat_body"+Mathf.Min((idx-1)/4 + 1, 4);
		// MakePixelPerfect resizes the widget to the new sprite's native size, so it has to follow
		// each spriteName change.
		sprite_Body.MakePixelPerfect();
		sprite_Flag.spriteName = "flag"+Mathf.Min((idx-1)/4 + 1,4);
		sprite_Flag.MakePixelPerfect();
		sprite_Flag.color = color_Flag[idx-1];
		// Floor tiers: boats 1 to 4 use basic1, 5 to 12 basic2, 13 s1, 14 s2, and 15 or above s3.
		if(idx < 5)
        {
			sprite_Floor.spriteName = "2nd_floor_basic1";
        }
		else if(idx < 13)
        {
			sprite_Floor.spriteName = "2nd_floor_basic2";
        }
		else if(idx < 14)
        {
			sprite_Floor.spriteName = "2nd_floor_s1";
		}
		else if(idx < 15)
        {
			sprite_Floor.spriteName = "2nd_floor_s2";
		}
		else
        {
			sprite_Floor.spriteName = "2nd_floor_s3";
		}
		sprite_Floor.MakePixelPerfect();

	}

	void refreshEngine()
    {
		int idx = MonoSingleton<jUserData>.inst.getUsedFishBoat();
		sprite_Engine.spriteName = "engine" + idx;
		sprite_Engine.MakePixelPerfect();
		// Sprite name and position both come from the boat number, e.g. boat 5 uses engine5 at
		// (-259, -2).
		sprite_Engine.transform.localPosition = position_Engine[idx - 1];
		for (int i=0; i<object_Engine.Length; i++)
        {
			object_Engine[i].SetActive(false);
        }
        // Only boats 10, 11, 13, 14 and 15 get an extra engine object; 10 and 11 share the first
        // one.
        if(idx == 10)
        {
			object_Engine[0].SetActive(true);
		}
		else if(idx == 11)
        {
			object_Engine[0].SetActive(true);
		}
		else if(idx == 13)
        {
			object_Engine[1].SetActive(true);
		}
		else if(idx == 14)
        {
			object_Engine[2].SetActive(true);
		}
		else if(idx == 15)
        {
			object_Engine[3].SetActive(true);
		}
    }

	void refreshSail()
    {
		int idx = MonoSingleton<jUserData>.inst.getUsedFishBoat();
		for (int i = 0; i < object_Sail.Length; i++)
		{
			object_Sail[i].SetActive(false);
		}
		// Boats 1 to 5 combine the first five sail objects (boat 3 shows sails 0 to 2, boat 4
		// shows 1 to 3); from boat 6 on, each boat shows the single sail at index boat minus one.
		// Any number outside 1 to 15 leaves every sail hidden.
		switch(idx)
        {
			case 1:
				object_Sail[0].SetActive(true);
				break;
			case 2:
				object_Sail[0].SetActive(true);
				object_Sail[1].SetActive(true);
				break;
			case 3:
				object_Sail[0].SetActive(true);
				object_Sail[1].SetActive(true);
				object_Sail[2].SetActive(true);
				break;
			case 4:
				object_Sail[1].SetActive(true);
				object_Sail[2].SetActive(true);
				object_Sail[3].SetActive(true);
				break;
			case 5:
				object_Sail[3].SetActive(true);
				object_Sail[4].SetActive(true);
				break;
			case 6:
				object_Sail[5].SetActive(true);
				break;
			case 7:
				object_Sail[6].SetActive(true);
				break;
			case 8:
				object_Sail[7].SetActive(true);
				break;
			case 9:
				object_Sail[8].SetActive(true);
				break;
			case 10:
				object_Sail[9].SetActive(true);
				break;
			case 11:
				object_Sail[10].SetActive(true);
				break;
			case 12:
				object_Sail[11].SetActive(true);
				break;
			case 13:
				object_Sail[12].SetActive(true);
				break;
			case 14:
				object_Sail[13].SetActive(true);
				break;
			case 15:
				object_Sail[14].SetActive(true);
				break;
		}
		
	}

	void refreshOar()
    {
		int idx = MonoSingleton<jUserData>.inst.getUsedFishBoat();
		for (int i = 0; i < object_Oar.Length; i++)
		{
			object_Oar[i].SetActive(false);
		}
		// Boats below 13 share the first oar object with a per-boat oar sprite; boats 13 and 14
		// use the second and third objects and anything higher uses the fourth.
		if (idx < 13)
		{
			object_Oar[0].SetActive(true);
			sprite_Oar.spriteName = "oar" + idx;
			sprite_Oar.MakePixelPerfect();
			// The oar's parent sits at y 12 for boat 1, 10 for boats 2 to 5 and 8 above that; the
			// background widens from 188 to 224 (boats 6 to 9) and 280 (boats 10 to 12).
			if(idx < 6)
            {
				if(idx == 1)
					sprite_Oar.transform.parent.localPosition = new Vector3(0,12);
				else
					sprite_Oar.transform.parent.localPosition = new Vector3(0,10);
				sprite_Oar_Bg.SetDimensions(188, 30);

            }
			else if(idx < 10)
            {
				sprite_Oar.transform.parent.localPosition = new Vector3(0, 8);
				sprite_Oar_Bg.SetDimensions(224, 30);
			}
			else
            {
				sprite_Oar.transform.parent.localPosition = new Vector3(0, 8);
				sprite_Oar_Bg.SetDimensions(280, 30);
			}
		}
		else if(idx == 13)
        {
			object_Oar[1].SetActive(true);
        }
		else if(idx == 14)
        {
			object_Oar[2].SetActive(true);
		}
		else
        {
			object_Oar[3].SetActive(true);
		}
    }
}
