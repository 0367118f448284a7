// Stands in for NGUI's UIWrapContent: a few children reused as an endless (or index-bounded) list; children that
// scroll out at one end are moved to the other, and onInitializeItem fills each with the data of its index.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public int minIndex = 0;
	public int maxIndex = 0;
	public OnInitializeItem onInitializeItem;

	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal = false;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();
	Vector2 mLastClipOffset;

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		mFirstTime = false;
	}

	protected virtual void Update()
	{
		// Wraps whenever the view has scrolled.
		if (mPanel != null && mPanel.clipOffset != mLastClipOffset) WrapContent();
	}

	protected bool CacheScrollView()
	{
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		if (mScroll == null) return false;
		if (mScroll.movement == UIScrollView.Movement.Horizontal) mHorizontal = true;
		else if (mScroll.movement == UIScrollView.Movement.Vertical) mHorizontal = false;
		else return false;
		return true;
	}

	/// <summary>Orders the children along the scroll axis and lays them out one item size apart.</summary>
	public virtual void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		CollectChildren();
		if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
		else mChildren.Sort(UIGrid.SortVertical);
		ResetChildPositions();
	}

	void CollectChildren()
	{
		mChildren.Clear();
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform t = trans.GetChild(i);
			if (t.gameObject.activeInHierarchy) mChildren.Add(t);
		}
	}

	protected virtual void ResetChildPositions()
	{
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	/// <summary>Moves the children that have left the view by more than half the list's length to its other end.</summary>
	public virtual void WrapContent()
	{
		if (mPanel == null && !CacheScrollView()) return;
		mLastClipOffset = mPanel.clipOffset;
		if (mChildren.Count == 0) return;

		float extents = itemSize * mChildren.Count * 0.5f;
		Vector4 clip = mPanel.finalClipRegion;
		Vector3 center = transform.InverseTransformPoint(mPanel.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
		bool bounded = minIndex != maxIndex;

		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			float move = 0f;
			if (distance < -extents) move = extents * 2f;
			else if (distance > extents) move = -extents * 2f;

			if (move != 0f)
			{
				Vector3 next = pos;
				if (mHorizontal) next.x += move;
				else next.y += move;
				int realIndex = RealIndex(next);
				if (!bounded || (realIndex >= minIndex && realIndex <= maxIndex))
				{
					t.localPosition = next;
					UpdateItem(t, i);
				}
			}
		}
	}

	int RealIndex(Vector3 pos)
	{
		return mHorizontal ? Mathf.RoundToInt(pos.x / itemSize) : Mathf.RoundToInt(-pos.y / itemSize);
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null) onInitializeItem(item.gameObject, index, RealIndex(item.localPosition));
	}
}
