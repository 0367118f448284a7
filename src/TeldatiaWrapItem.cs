/*
 * Base for items that draw one data object through SetItem and expose a UIWidget.
 */
using UnityEngine;

public abstract class TeldatiaWrapItem : MonoBehaviour
{
	private object data;
	private UIWidget widget;

	protected abstract void SetItem (object _data);

	public void Init (object _data)
	{
		// Passing the same reference again skips SetItem.
		if (data == _data)
			return;

		data = _data;
		SetItem (_data);
	}

	public UIWidget Widget {
		get {
			if (widget == null) {
				widget = GetComponent<UIWidget> ();
			}
			// An added widget is sized to the absolute widget bounds under this transform,
			// truncated to whole units.
			if (widget == null) {
				widget = gameObject.AddComponent<UIWidget> ();
				Camera cam = NGUITools.FindCameraForLayer (gameObject.layer);
				Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds (transform);
				widget.SetDimensions ((int)bounds.size.x, (int)bounds.size.y);
			}
			return widget;
		}
	}
}
