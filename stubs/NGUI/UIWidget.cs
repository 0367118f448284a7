// Stands in for NGUI's UIWidget: a rectangle of the UI with colour, alpha, size, depth and pivot. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	/// <summary>Whether a box collider on the widget follows its size (no collider is resized here).</summary>
	public bool autoResizeBoxCollider = false;

	public virtual Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			mColor = c;
		}
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, 2); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, 2); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			// The widget keeps its place on screen: the transform moves by the change of the pivot's offset.
			Vector2 before = pivotOffset;
			mPivot = value;
			Vector2 after = pivotOffset;
			Transform t = transform;
			Vector3 pos = t.localPosition;
			pos.x += (after.x - before.x) * mWidth;
			pos.y += (after.y - before.y) * mHeight;
			t.localPosition = pos;
		}
	}

	Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>The corners (bottom-left, top-left, top-right, bottom-right) in the widget's own space.</summary>
	Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; ++i) corners[i] = t.TransformPoint(corners[i]);
			return corners;
		}
	}

	public virtual Texture mainTexture
	{
		get { return null; }
		set { }
	}

	public virtual Material material
	{
		get { return null; }
		set { }
	}

	/// <summary>Enabled, active, not faded out (with its panel's alpha) and inside its panel's clip region.</summary>
	public bool isVisible
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
			float a = p != null ? mColor.a * p.alpha : mColor.a;
			return a > 0.001f && (p == null || p.IsVisible(this));
		}
	}

	/// <summary>No geometry is built, so no draw call is ever made.</summary>
	public UIDrawCall drawCall { get { return null; } }

	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		t.localPosition = pos;
	}
}
