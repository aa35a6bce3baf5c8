/*
 * Sets the fishing character's body, head and hand sprites from the fisherman level.
 */
using UnityEngine;

public class jFishingFisherman : MonoBehaviour {

	public UISprite			sprite_Body;
	public UISprite			sprite_Head;
	public UISprite			sprite_Hand;

	public void setCharacterLook() {

		// Level minus 7, clamped to 0..8: level 10 gives look 3, and levels up to 7 give 0.
		int temp = Mathf.Max( 0, Mathf.Min( 8, MonoSingleton<jUserData>.inst.getFisherManLevel() - 7 ) );
		sprite_Body.spriteName = "fm" + temp+ "_body";
		sprite_Head.spriteName = "fm" + temp+ "_head";
		sprite_Hand.spriteName = "fm" + temp+ "_fishing";

		sprite_Body.MakePixelPerfect();
		sprite_Head.MakePixelPerfect();
		sprite_Hand.MakePixelPerfect();
	}
}
