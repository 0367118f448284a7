// Stands in for NGUI's UICamera: the camera component that turns touches into UI events. No input device exists
// here, so nothing is hovered or hit unless the game sets it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	internal static List<UICamera> list = new List<UICamera>();

	public static GameObject hoveredObject;
	public static GameObject selectedObject;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// <summary>The camera of the first enabled UICamera.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in list)
				if (c != null && c.enabled) return c.cachedCamera;
			return null;
		}
	}

	/// <summary>Looks for a UI collider under the screen point; with no physics here, nothing is hit.</summary>
	public static bool Raycast(Vector3 inPos)
	{
		hoveredObject = null;
		return false;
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
