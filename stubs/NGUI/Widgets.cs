// Stand-in for NGUI's widgets UIWidget, UILabel, UISprite, UI2DSprite and UIProgressBar: components
// that hold what the game sets on them (text, sprite name, colour, alpha, size, depth, value) so the
// game's logic and the console player's `show` can read it back. Nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	/// <summary>Width over height, kept up to date while the ratio is Free and used when it is not.</summary>
	public float aspectRatio = 1f;

	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int width {
		get { return mWidth; }
		set {
			if (value < 2) value = 2;
			if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight);
		}
	}

	public int height {
		get { return mHeight; }
		set {
			if (value < 2) value = 2;
			if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value);
		}
	}

	/// <summary>Sets the size; with a kept aspect ratio the other side follows the given one.</summary>
	public void SetDimensions(int w, int h) {
		if (mWidth == w && mHeight == h) return;
		mWidth = w;
		mHeight = h;
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = (int)Math.Round(mWidth / aspectRatio);
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = (int)Math.Round(mHeight * aspectRatio);
		else aspectRatio = mWidth / (float)mHeight;
	}

	/// <summary>Snaps the position to whole pixels and the scale to 1, as NGUI does; there is no
	/// texture here, so the size stays as it is.</summary>
	public virtual void MakePixelPerfect() {
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(ls.x < 0f ? -1f : 1f, ls.y < 0f ? -1f : 1f, 1f);
		if (keepAspectRatio == AspectRatioSource.Free && mHeight != 0) aspectRatio = mWidth / (float)mHeight;
	}
}

public class UILabel : UIWidget {
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget {
	string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

public class UI2DSprite : UIWidget {
	Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public class UIProgressBar : MonoBehaviour {
	float mValue = 1f;

	/// <summary>The fill, clamped to 0..1.</summary>
	public float value { get { return mValue; } set { mValue = value < 0f ? 0f : value > 1f ? 1f : value; } }
}
