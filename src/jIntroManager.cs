/*
 * Drives the intro: music starts on Start, initIntro plays the intro animation, and endIntro plays
 * the closing clip, silences audio, then loads the start scene.
 */
using UnityEngine;
using System.Collections;

public class jIntroManager : MonoSingleton<jIntroManager>{

	public GameObject object_Intro;

	// Use this for initialization
	void  Start (){
		// Play Intro BGM
		jAudioManager.inst.playBgm("Intro_Main");
	}
	
	public void  initIntro (){
		object_Intro.GetComponent<Animation>().Play();
	}

	public void  endIntro (){
		StartCoroutine("closeIntro");
	}

	IEnumerator closeIntro () {
		object_Intro.GetComponent<Animation>().Play("CloseIntro");

		// All audio stops two seconds after the closing clip starts, and the scene changes 0.2 s
		// after that.
		yield return new WaitForSeconds(2 );
		jAudioManager.inst.stopAll();

		yield return new WaitForSeconds(0.2f);
		jUIManager.gotoScene(jUIManager.SCENELIST.scStart);
	}
}
