// Stand-in for NGUI's UIPanel, UIScrollView, UIGrid and UIWrapContent: the panel's clip offset,
// scrolling by MoveRelative / ResetPosition, a grid that lays out its children in a row, and a
// wrapped vertical list that hands its pooled rows to onInitializeItem with their row indices.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour {
	Vector2 mClipOffset;

	/// <summary>Raised when the clip offset changes, i.e. when the panel scrolls.</summary>
	internal event Action onClipMove;

	public Vector2 clipOffset {
		get { return mClipOffset; }
		set {
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove();
		}
	}
}

public class UIScrollView : MonoBehaviour {
	Vector3 mMoved;

	/// <summary>The panel on the scroll view's object (NGUI requires one; added when missing).</summary>
	public UIPanel panel {
		get {
			UIPanel[] ps = GetComponents<UIPanel>();
			return ps.Length > 0 ? ps[0] : gameObject.AddComponent<UIPanel>();
		}
	}

	/// <summary>Moves the contents by the given amount: the panel object moves, its clip offset the opposite way.</summary>
	public void MoveRelative(Vector3 relative) {
		mMoved = mMoved + relative;
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	/// <summary>Scrolls back to where the contents started, undoing every MoveRelative.</summary>
	public void ResetPosition() {
		MoveRelative(-mMoved);
	}
}

public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	/// <summary>Set to lay the children out again at the next Update.</summary>
	public bool repositionNow = false;

	protected void Start() { Reposition(); }

	protected void Update() {
		if (repositionNow) Reposition();
	}

	/// <summary>Places the children in one row, cellWidth apart, in their order under the grid.</summary>
	public void Reposition() {
		repositionNow = false;
		int i = 0;
		foreach (Transform t in transform) {
			t.localPosition = new Vector3(cellWidth * i, 0f, t.localPosition.z);
			i++;
		}
	}
}

public class UIWrapContent : MonoBehaviour {
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	/// <summary>The range of row indices the rows may take; no limit while minIndex == maxIndex.</summary>
	public int minIndex = 0;
	public int maxIndex = 0;
	public OnInitializeItem onInitializeItem;

	List<Transform> mChildren = new List<Transform>();
	UIPanel mPanel;
	float mTop;
	bool mFirstTime;

	/// <summary>As NGUI does once at its start: lay the rows out and hand each to onInitializeItem.</summary>
	protected void Start() {
		mFirstTime = true;
		SortBasedOnScrollMovement();
		WrapContent();
		mFirstTime = false;
	}

	/// <summary>Takes the children top to bottom as the rows, puts row i at y = -i * itemSize
	/// (row index -i) and calls onInitializeItem(row, i, -i) for each.</summary>
	public void SortBasedOnScrollMovement() {
		HookPanel();
		mChildren.Clear();
		foreach (Transform t in transform) mChildren.Add(t);
		mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; i++) {
			mChildren[i].localPosition = new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(mChildren[i], i);
		}
	}

	/// <summary>Moves rows that scrolled more than half the rows' span away from the view's centre to
	/// the other end (only to row indices within minIndex..maxIndex) and calls onInitializeItem for
	/// each row moved. The view's centre starts at the middle of the rows as first laid out and
	/// follows the panel's clip offset as the scroll view moves.</summary>
	public void WrapContent() {
		HookPanel();
		int count = mChildren.Count;
		if (count == 0) return;
		float extents = itemSize * count * 0.5f;
		float center = -(count - 1) * itemSize * 0.5f;
		if (mPanel != null) center += mPanel.clipOffset.y - mTop;
		for (int i = 0; i < count; i++) {
			Transform t = mChildren[i];
			if (t == null) continue;
			bool moved = false;
			for (;;) {
				Vector3 pos = t.localPosition;
				float distance = pos.y - center;
				if (distance < -extents) pos.y += extents * 2f;
				else if (distance > extents) pos.y -= extents * 2f;
				else break;
				int realIndex = (int)Math.Round(pos.y / itemSize);
				if (minIndex != maxIndex && (realIndex < minIndex || realIndex > maxIndex)) break;
				t.localPosition = pos;
				moved = true;
			}
			if (moved || mFirstTime) UpdateItem(t, i);
		}
	}

	void UpdateItem(Transform item, int index) {
		if (onInitializeItem == null) return;
		int realIndex = (int)Math.Round(item.localPosition.y / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}

	/// <summary>Finds the panel above the rows (that of a scroll view, if any) and wraps again whenever it scrolls.</summary>
	void HookPanel() {
		for (Transform t = transform; t != null && mPanel == null; t = t.parent) {
			UIPanel[] ps = t.GetComponents<UIPanel>();
			UIScrollView[] svs = t.GetComponents<UIScrollView>();
			if (ps.Length > 0) mPanel = ps[0];
			else if (svs.Length > 0) mPanel = svs[0].panel;
			else continue;
			mTop = mPanel.clipOffset.y;
			mPanel.onClipMove += () => { if (this != null) WrapContent(); };
		}
	}
}
