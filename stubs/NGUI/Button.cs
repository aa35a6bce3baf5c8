// Stand-in for NGUI's UIButtonColor and UIButton: the button's state and its colours and normal
// sprite, applied to the widget and sprite on the same object, and the onClick delegates that the
// console player runs for `tap objectName`.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour {
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	protected State mState = State.Normal;
	bool mInitDone;
	Color mDefaultColor = Color.white;

	/// <summary>The colour of the Normal state; until set, the widget's own colour.</summary>
	public Color defaultColor {
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; SetState(mState, true); }
	}

	void Init() {
		if (mInitDone) return;
		mInitDone = true;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) mDefaultColor = w.color;
	}

	/// <summary>Sets the state and gives the widget that state's colour (at once: no colour tween here).</summary>
	public virtual void SetState(State state, bool instant) {
		Init();
		mState = state;
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		if (state == State.Hover) w.color = hover;
		else if (state == State.Pressed) w.color = pressed;
		else if (state == State.Disabled) w.color = disabledColor;
		else w.color = mDefaultColor;
	}
}

public class UIButton : UIButtonColor {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	/// <summary>A disabled button ignores clicks.</summary>
	public bool isEnabled { get { return enabled; } }

	/// <summary>The sprite shown in every state (the game sets no hover, pressed or disabled
	/// sprite); until set, the sprite's own name. Setting it also shows it when the sprite shows
	/// the old one or the button is Normal.</summary>
	public string normalSprite {
		get {
			if (mNormalSprite == null) {
				UISprite s = GetComponent<UISprite>();
				mNormalSprite = s != null ? s.spriteName : "";
			}
			return mNormalSprite;
		}
		set {
			string old = normalSprite;
			mNormalSprite = value;
			UISprite s = GetComponent<UISprite>();
			if (s != null && !string.IsNullOrEmpty(value) && (mState == State.Normal || (old != "" && s.spriteName == old))) s.spriteName = value;
		}
	}

	public override void SetState(State state, bool instant) {
		base.SetState(state, instant);
		string sp = normalSprite;
		UISprite s = GetComponent<UISprite>();
		if (s != null && !string.IsNullOrEmpty(sp)) s.spriteName = sp;
	}

	/// <summary>NGUI's touch handler: runs onClick when the button is enabled.</summary>
	protected virtual void OnClick() {
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
