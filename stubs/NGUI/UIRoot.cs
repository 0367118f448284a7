// Stands in for NGUI's UIRoot: the top of a UI hierarchy, laid out for a fixed virtual height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualHeight = 720;

	/// <summary>The virtual height the UI is laid out for.</summary>
	public int activeHeight { get { return manualHeight; } }

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}
