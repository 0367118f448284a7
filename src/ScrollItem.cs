/*
 * Base for items pooled by LoopScrollView. Each time LoopScrollView recycles an item, it calls
 * ShowItem to bind new data and the click callback, and it reads Widget for visibility.
 */
using UnityEngine;

[RequireComponent (typeof(UIDragScrollView), typeof(UIWidget), typeof(BoxCollider))]
public abstract class ScrollItem : MonoBehaviour
{
	protected LoopScrollView.OnItemClick onItemClick;

	private UIWidget widget;

	protected abstract void Show (object obj);

	public UIWidget Widget {
		get {
			if (widget == null) {
				widget = GetComponent<UIWidget> ();
				if (widget == null) {
					widget = gameObject.AddComponent<UIWidget> ();
				}
			}
			return widget;
		}
	}

	/// <summary>
	/// NGUI click message: the external callback runs before the subclass hook.
	/// </summary>
	void OnClick ()
	{
		if (onItemClick != null) {
			onItemClick (this);
		}
		OnItemClick ();
	}

	public void ShowItem (object obj, LoopScrollView.OnItemClick onItemClick)
	{
		this.onItemClick = onItemClick;
		Show (obj);
	}

	protected virtual void OnItemClick ()
	{
		
	}

	public virtual void LoopScrollViewSetUp()
	{

	}
}
