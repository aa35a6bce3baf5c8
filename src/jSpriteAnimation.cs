using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the UISprite on this object through named frames, framesPerSecond frames a second, over
/// and over. setSpriteNames gives the frames by name; namePrefix gives the prefix followed by 1 to
/// frameCount, as the office's radar sprites are numbered.
/// </summary>
public class jSpriteAnimation : MonoBehaviour
{
	public int				framesPerSecond	= 4;
	public int				frameCount		= 3;

	private UISprite		sprite;
	private List<string>	spriteNames		= new List<string>();
	private string			prefix			= string.Empty;
	private int				frameIndex		= 0;
	private float			frameTime		= 0f;

	public string namePrefix
	{
		get { return prefix; }
		set
		{
			prefix = value;

			List<string> names = new List<string>();
			for(int i=1; i<=frameCount; i++)
				names.Add(prefix + i);
			setSpriteNames(names);
		}
	}

	/// <summary>
	/// Starts again from the first frame, which is shown at once.
	/// </summary>
	public void setSpriteNames(List<string> names)
	{
		spriteNames	= names;
		frameIndex	= 0;
		frameTime	= 0f;

		showFrame();
	}

	void Update()
	{
		if(spriteNames.Count == 0 || framesPerSecond <= 0)
			return;

		frameTime += Time.deltaTime;
		while(frameTime >= 1f / framesPerSecond)
		{
			frameTime -= 1f / framesPerSecond;
			frameIndex = (frameIndex + 1) % spriteNames.Count;
		}

		showFrame();
	}

	private void showFrame()
	{
		if(spriteNames.Count == 0)
			return;

		// Looked up on first use, since the office may set the frames before this object wakes.
		if(sprite == null)
			sprite = GetComponent<UISprite>();

		sprite.spriteName = spriteNames[frameIndex];
	}
}
