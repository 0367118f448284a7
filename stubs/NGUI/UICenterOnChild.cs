// Stands in for NGUI's UICenterOnChild: scrolls the scroll view so that one of this object's children is at the
// centre of the view (by a SpringPanel), and reports the centred child.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	protected virtual void Start()
	{
		Recenter();
	}

	/// <summary>Centres the active child nearest to the centre of the view.</summary>
	[ContextMenu("Execute")]
	public void Recenter()
	{
		UIPanel panel = FindPanel();
		if (panel == null) return;
		Vector3 center = ViewCenter(panel);
		Transform closest = null;
		float best = float.MaxValue;
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = t;
			}
		}
		CenterOn(closest, panel);
	}

	/// <summary>Scrolls so that the target is at the centre of the view.</summary>
	public void CenterOn(Transform target)
	{
		UIPanel panel = FindPanel();
		if (panel != null) CenterOn(target, panel);
	}

	UIPanel FindPanel()
	{
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return mScrollView != null ? mScrollView.panel : NGUITools.FindInParents<UIPanel>(gameObject);
	}

	static Vector3 ViewCenter(UIPanel panel)
	{
		Vector4 r = panel.finalClipRegion;
		return panel.transform.TransformPoint(new Vector3(r.x, r.y, 0f));
	}

	void CenterOn(Transform target, UIPanel panel)
	{
		if (target == null)
		{
			mCenteredObject = null;
			return;
		}
		Transform panelTrans = panel.transform;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(ViewCenter(panel));
		if (mScrollView != null)
		{
			if (!mScrollView.canMoveHorizontally) offset.x = 0f;
			if (!mScrollView.canMoveVertically) offset.y = 0f;
		}
		offset.z = 0f;

		mCenteredObject = target.gameObject;
		SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, springStrength);
		if (onCenter != null) onCenter(mCenteredObject);
	}
}
