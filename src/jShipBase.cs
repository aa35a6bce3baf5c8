/*
 * Passes a background reset on to the jMainManager singleton.
 */
using UnityEngine;

public class jShipBase : MonoBehaviour {
	public void resetBg()
    {
		MonoSingleton<jMainManager>.inst.resetBg();
    }
}
