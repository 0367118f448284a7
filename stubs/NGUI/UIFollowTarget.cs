// Stands in for the HUD Text add-on's UIFollowTarget: keeps a UI object over a 3D target, mapping the target's
// position through the game camera to the UI camera each frame, and hides it while the target is off screen.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	bool disableIfInvisible = true;
	bool destroyWithTarget = true;

	Transform mTrans;
	int mIsVisible = -1;

	protected virtual void Awake()
	{
		mTrans = transform;
	}

	protected virtual void Start()
	{
		if (target != null)
		{
			if (gameCamera == null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
			if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		else if (!destroyWithTarget) enabled = false;
	}

	/// <summary>Shows or hides the children.</summary>
	protected void SetVisible(bool val)
	{
		mIsVisible = val ? 1 : 0;
		for (int i = 0, imax = mTrans.childCount; i < imax; ++i)
			mTrans.GetChild(i).gameObject.SetActive(val);
	}

	protected virtual void Update()
	{
		if (target == null)
		{
			if (destroyWithTarget) Destroy(gameObject);
			return;
		}
		if (gameCamera == null || uiCamera == null) return;

		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		bool visible = (gameCamera.orthographic || pos.z > 0f) && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f;

		if (disableIfInvisible && (mIsVisible == -1 || (mIsVisible == 1) != visible))
			SetVisible(visible);

		if (visible)
		{
			mTrans.position = uiCamera.ViewportToWorldPoint(pos);
			pos = mTrans.localPosition;
			pos.x = Mathf.FloorToInt(pos.x);
			pos.y = Mathf.FloorToInt(pos.y);
			pos.z = 0f;
			mTrans.localPosition = pos;
		}
		OnUpdate(visible);
	}

	/// <summary>Called each frame after the object has been placed.</summary>
	protected virtual void OnUpdate(bool isVisible) { }
}
