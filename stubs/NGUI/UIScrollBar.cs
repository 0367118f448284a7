// Stands in for NGUI's UIScrollBar: a slider whose value is a scroll view's position.
public class UIScrollBar : UISlider
{
	/// <summary>The foreground is the handle: the value does not resize it.</summary>
	protected override void ForceUpdate() { }
}
