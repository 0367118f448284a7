// Stands in for NGUI's UIButton: a clickable widget running its onClick list; its state picks the target sprite
// (normal, hover, pressed, disabled) and colour.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[SerializeField] string mHoverSprite;
	[SerializeField] string mPressedSprite;
	[SerializeField] string mDisabledSprite;

	bool mIsEnabled = true;

	public override bool isEnabled
	{
		get
		{
			if (!enabled || !mIsEnabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			mIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	public string hoverSprite
	{
		get { return mHoverSprite; }
		set
		{
			mHoverSprite = value;
			if (mState == State.Hover) SetSprite(value);
		}
	}

	public string pressedSprite
	{
		get { return mPressedSprite; }
		set
		{
			mPressedSprite = value;
			if (mState == State.Pressed) SetSprite(value);
		}
	}

	public string disabledSprite
	{
		get { return mDisabledSprite; }
		set
		{
			mDisabledSprite = value;
			if (mState == State.Disabled) SetSprite(value);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		var sprite = mWidget as UISprite;
		if (sprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = sprite.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Hover: SetSprite(mHoverSprite); break;
			case State.Pressed: SetSprite(mPressedSprite); break;
			case State.Disabled: SetSprite(mDisabledSprite); break;
			default: SetSprite(mNormalSprite); break;
		}
	}

	/// <summary>Shows the state's sprite, or the normal one when the state has none.</summary>
	protected void SetSprite(string sp)
	{
		var sprite = mWidget as UISprite;
		if (sprite == null) return;
		if (string.IsNullOrEmpty(sp)) sp = mNormalSprite;
		if (!string.IsNullOrEmpty(sp)) sprite.spriteName = sp;
	}

	/// <summary>Runs the onClick list, with <see cref="current"/> set to this button.</summary>
	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}
