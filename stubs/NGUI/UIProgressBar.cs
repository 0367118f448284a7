// Stands in for NGUI's UIProgressBar: a value 0..1 shown by its foreground widget (fill amount of a filled sprite,
// else its size); changes run onChange with <c>current</c> set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	/// <summary>The bar whose onChange list is running.</summary>
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
	[SerializeField] protected float mValue = 1f;

	int mFullSize = -1;

	public FillDirection fillDirection
	{
		get { return mFill; }
		set
		{
			if (mFill == value) return;
			mFill = value;
			ForceUpdate();
		}
	}

	bool isHorizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			ForceUpdate();
			// Only an active bar reports its changes.
			if (current == null && enabled && gameObject.activeInHierarchy)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}

	/// <summary>Shows the value on the foreground widget.</summary>
	protected virtual void ForceUpdate()
	{
		if (foregroundWidget == null) return;
		var sprite = foregroundWidget as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
		{
			sprite.fillDirection = isHorizontal ? UIBasicSprite.FillDirection.Horizontal : UIBasicSprite.FillDirection.Vertical;
			sprite.invert = mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom;
			sprite.fillAmount = mValue;
			return;
		}
		if (mFullSize < 0) mFullSize = isHorizontal ? foregroundWidget.width : foregroundWidget.height;
		int size = Mathf.RoundToInt(mFullSize * mValue);
		if (isHorizontal) foregroundWidget.width = size;
		else foregroundWidget.height = size;
	}
}
