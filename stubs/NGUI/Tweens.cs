// Stand-in for NGUI's UITweener and the tweens the game uses (TweenPosition, TweenRotation,
// TweenScale, TweenColor, TweenWidth): while enabled, each Update moves the factor on by
// Time.deltaTime / duration and sets the value between from and to (linear); at the end it sets
// the end value, disables itself and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mFactor;

	protected void Update() {
		if (!mStarted) {
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) return;
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		// A hair of slack so that float sums of whole frames end on the frame the duration passes.
		if (mFactor >= 1f - 1e-5f) {
			mFactor = 1f;
			OnUpdate(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		} else {
			OnUpdate(mFactor);
		}
	}

	/// <summary>Plays from the current factor towards the end.</summary>
	public void PlayForward() {
		enabled = true;
	}

	/// <summary>Goes back to the start value; the delay counts again from the next Update.</summary>
	public void ResetToBeginning() {
		mStarted = false;
		mFactor = 0f;
		OnUpdate(mFactor);
	}

	/// <summary>Sets the tweened value for the factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor);

	/// <summary>Gets or adds the tween on the object and plays it forward from the start over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	protected void EndAtOnce() {
		if (duration > 0f) return;
		OnUpdate(1f);
		enabled = false;
	}

	protected static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f)); }
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		comp.EndAtOnce();
		return comp;
	}
}

public class TweenRotation : UITweener {
	/// <summary>Euler angles, interpolated one by one.</summary>
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Lerp(from, to, factor)); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot) {
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		comp.EndAtOnce();
		return comp;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Lerp(from, to, factor); }
}

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}

public class TweenWidth : UITweener {
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.width = (int)Math.Round(Lerp(from, to, factor));
	}
}
