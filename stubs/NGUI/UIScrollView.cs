// Stands in for NGUI's UIScrollView: content under a clipped panel, scrolled by moving the panel while its clip
// offset moves the other way. The position is plain state set by reset, drag amount, moves and the scroll bars'
// values; no dragging happens.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public Movement movement = Movement.Horizontal;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	UIPanel mPanel;
	bool mIgnoreCallbacks = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>Nothing drags the view here.</summary>
	public bool isDragging { get { return false; } }

	internal bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	internal bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	/// <summary>The bounds of the content, in the panel's space.</summary>
	Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	/// <summary>Setting a scroll bar's value scrolls the view.</summary>
	protected virtual void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}

	void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		mIgnoreCallbacks = true;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>Scrolls back to the start: the content's top-left corner at the view's top-left corner.</summary>
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, true);
	}

	/// <summary>
	/// Scrolls to a share (0..1) of the scrollable range on each axis the view moves along: 0 shows the left or top
	/// end of the content, 1 the right or bottom end.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;

		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = Mathf.Max(left, b.max.x - hx);
		float top = b.max.y - hy, bottom = Mathf.Min(top, b.min.y + hy);

		float cx = canMoveHorizontally ? Mathf.Lerp(left, right, x) : clip.x;
		float cy = canMoveVertically ? Mathf.Lerp(top, bottom, y) : clip.y;

		MoveRelative(new Vector3(clip.x - cx, clip.y - cy, 0f));
		if (updateScrollbars) UpdateScrollbars();
	}

	/// <summary>Moves the content by the offset, in the panel's parent space.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
	}

	/// <summary>Moves the content by the offset, in world space.</summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		Transform t = transform;
		MoveRelative(t.InverseTransformPoint(absolute) - t.InverseTransformPoint(Vector3.zero));
	}

	/// <summary>Sets the scroll bars' values from the scroll position.</summary>
	void UpdateScrollbars()
	{
		UIPanel p = panel;
		if (p == null || mIgnoreCallbacks) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null)
		{
			float range = (b.max.x - hx) - (b.min.x + hx);
			horizontalScrollBar.value = range > 0f ? Mathf.Clamp01((clip.x - (b.min.x + hx)) / range) : 0f;
		}
		if (verticalScrollBar != null)
		{
			float range = (b.max.y - hy) - (b.min.y + hy);
			verticalScrollBar.value = range > 0f ? Mathf.Clamp01(((b.max.y - hy) - clip.y) / range) : 0f;
		}
		mIgnoreCallbacks = false;
	}
}
