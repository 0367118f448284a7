/*
 * Each time the object is enabled, scrolls its NGUI panel back to the start: bar value 0, local
 * position zero and clip offset zero.
 */
using UnityEngine;

public class  ResetScrollPositionTool : MonoBehaviour
{

	private UIPanel panel;
	private UIScrollView scrollView;
	private UIProgressBar scrollBar;

	void OnEnable ()
	{
		if (panel == null) {
			panel = GetComponent<UIPanel> ();
		}
		// Without a UIPanel and a UIScrollView on the same object, nothing is reset.
		if (panel == null) {
			return;
		}
		if (scrollView == null) {
			scrollView = GetComponent<UIScrollView> ();
		}
		if (scrollView == null) {
			return;
		}
		if (scrollBar == null) {
			scrollBar = scrollView.movement == UIScrollView.Movement.Vertical ? scrollView.verticalScrollBar : scrollView.horizontalScrollBar;
		}
		// If no bar exists for the scroll direction, one is added and wired in. Any movement other
		// than vertical is treated as horizontal.
		if (scrollBar == null) {
			scrollBar = gameObject.AddComponent<UIProgressBar> ();
			if (scrollView.movement == UIScrollView.Movement.Vertical) {
				scrollView.verticalScrollBar = scrollBar;
				scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
			} else {
				scrollView.horizontalScrollBar = scrollBar;
				scrollBar.fillDirection = UIProgressBar.FillDirection.LeftToRight;
			}
		}
		scrollBar.value = 0;
		transform.localPosition = Vector3.zero;
		panel.clipOffset = Vector2.zero;
	}
}
