// Stands in for NGUI's UIScrollBar: a progress bar whose value is the scroll position, with the bar's size showing
// the visible part.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}

	/// <summary>The foreground is the handle: it is not resized by the value.</summary>
	public override void ForceUpdate() { }
}
