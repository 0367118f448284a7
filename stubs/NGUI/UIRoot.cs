// Stands in for NGUI's UIRoot: the top of a UI hierarchy, scaling it to a fixed virtual height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Constrained;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth = false;
	public bool fitHeight = true;

	/// <summary>The virtual height the UI is laid out for: the manual height, widened when the screen is narrower than the manual aspect.</summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.Flexible)
				return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
			float screenW = Screen.width, screenH = Screen.height;
			if (fitWidth && screenW > 0f && screenH > 0f)
			{
				float aspect = screenW / screenH;
				float manualAspect = manualWidth / (float)manualHeight;
				if (aspect < manualAspect)
					return Mathf.RoundToInt(manualWidth / aspect);
			}
			return manualHeight;
		}
	}

	public float pixelSizeAdjustment
	{
		get
		{
			int h = Screen.height;
			return h > 0 ? activeHeight / (float)h : 1f;
		}
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}
