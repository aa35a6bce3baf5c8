/*
 * Fades the screen out, switches scene and fades back in. showFadeInOutWithScene starts one
 * coroutine that plays the out animation, calls jUIManager.gotoScene after one second, and then
 * polls isSceneChange until the switch finishes before playing the in animation.
 */
using UnityEngine;
using System.Collections;

public class jFadeIOManager : MonoSingleton<jFadeIOManager>
{
	//-----------------------------------------------------//
	// Public Variables
	//-----------------------------------------------------//
	public GameObject object_FadeInOut;

	//-----------------------------------------------------//
	// Private Functions
	//-----------------------------------------------------//
	IEnumerator showFadeInOut( jUIManager.SCENELIST sceneName )
	{
		object_FadeInOut.SetActive( true );
		object_FadeInOut.GetComponent<Animation>().Play( "IntroFO" );
		
		yield return new WaitForSeconds( 1.0f );
		
		jUIManager.gotoScene( sceneName );
		
		yield return new WaitForSeconds( 0.5f);
		
		// The loop waits in 0.2 second steps until jUIManager reports that the scene change is
		// over.
		while( MonoSingleton<jUIManager>.inst.isSceneChange )
		{
			yield return new WaitForSeconds( 0.2f );
		}
		
		object_FadeInOut.GetComponent<Animation>().Play( "IntroFI" );
		yield return new WaitForSeconds( 1.0f );
		
		object_FadeInOut.SetActive( false );
	}
	
	//-----------------------------------------------------//
	// Public Functions
	//-----------------------------------------------------//
	public void showFadeInOutWithScene( jUIManager.SCENELIST sceneName )
	{
		// A request made during a scene change is ignored.
		if( MonoSingleton<jUIManager>.inst.isSceneChange )
		{
			return;
		}
		
		StopCoroutine( "showFadeInOut" );
		// The coroutine is started by name so the string StopCoroutine above can stop an earlier
		// run.
		StartCoroutine( "showFadeInOut", sceneName );
	}
}
