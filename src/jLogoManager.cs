/*
 * Plays a water-drop sound 0.2 s after the scene starts, then begins loading "scBase"
 * asynchronously 1.2 s later.
 */
using UnityEngine;
using System.Collections;

public class jLogoManager : MonoBehaviour {

	public AudioSource warterDrop;
	
	IEnumerator Start () {
		yield return new WaitForSeconds(0.2f);
		warterDrop.Play();
		yield return new WaitForSeconds(1.2f);
		Application.LoadLevelAsync ("scBase");
	}

}
