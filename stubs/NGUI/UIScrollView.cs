// Stands in for NGUI's UIScrollView: content under a clipped panel, scrolled by moving the panel while its clip
// offset moves the other way. The position is plain state: reset, drag amount and moves; no dragging happens.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public bool smoothDragStart = true;
	public float momentumAmount = 35f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	protected UIPanel mPanel;
	protected bool mPressed = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool isDragging { get { return mPressed; } }

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	/// <summary>The bounds of the content, in the panel's space.</summary>
	public virtual Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>Scrolls back to the start: the content's top-left corner at the view's top-left corner.</summary>
	[ContextMenu("Reset Clipping Position")]
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
		UpdateScrollbars();
	}

	/// <summary>
	/// Scrolls to a share (0..1) of the scrollable range on each axis the view moves along: 0 shows the left or top
	/// end of the content, 1 the right or bottom end.
	/// </summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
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
	public virtual void MoveRelative(Vector3 relative)
	{
		Transform t = transform;
		t.localPosition += relative;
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
		Vector3 a = t.InverseTransformPoint(absolute);
		Vector3 b = t.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>Sets the scroll bars' values from the scroll position.</summary>
	public virtual void UpdateScrollbars()
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;

		if (horizontalScrollBar != null)
		{
			float range = (b.max.x - hx) - (b.min.x + hx);
			horizontalScrollBar.value = range > 0f ? Mathf.Clamp01((clip.x - (b.min.x + hx)) / range) : 0f;
			var sb = horizontalScrollBar as UIScrollBar;
			if (sb != null) sb.barSize = b.size.x > 0f ? Mathf.Clamp01(clip.z / b.size.x) : 1f;
		}
		if (verticalScrollBar != null)
		{
			float range = (b.max.y - hy) - (b.min.y + hy);
			verticalScrollBar.value = range > 0f ? Mathf.Clamp01(((b.max.y - hy) - clip.y) / range) : 0f;
			var sb = verticalScrollBar as UIScrollBar;
			if (sb != null) sb.barSize = b.size.y > 0f ? Mathf.Clamp01(clip.w / b.size.y) : 1f;
		}
	}

	/// <summary>Brings the content back inside the view when it has been moved past an end.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = panel;
		if (p == null) return false;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally)
		{
			if (b.size.x <= clip.z || clip.x - hx < b.min.x) move.x = clip.x - (b.min.x + hx);
			else if (clip.x + hx > b.max.x) move.x = clip.x - (b.max.x - hx);
		}
		if (canMoveVertically)
		{
			if (b.size.y <= clip.w || clip.y + hy > b.max.y) move.y = clip.y - (b.max.y - hy);
			else if (clip.y - hy < b.min.y) move.y = clip.y - (b.min.y + hy);
		}
		if (move.sqrMagnitude < 0.01f) return false;
		if (instant) MoveRelative(move);
		else SpringPanel.Begin(p.gameObject, transform.localPosition + move, 13f);
		return true;
	}

	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed)
		{
			DisableSpring();
			if (onDragStarted != null) onDragStarted();
		}
		else
		{
			if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
			if (onDragFinished != null) onDragFinished();
		}
	}

	/// <summary>Drags the content by the offset, along the axes the view moves on.</summary>
	public void Drag(Vector2 delta)
	{
		Vector3 move = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		if (movement == Movement.Custom) move = new Vector3(delta.x * customMovement.x, delta.y * customMovement.y, 0f);
		MoveRelative(move);
		UpdateScrollbars();
	}
}
