/*
 * Stretches the view's UIWidget to fill the NGUI UI root, once per component in play mode and on
 * every enable in the editor.
 */
using UnityEngine;

/// <summary>
/// 場景在生成時自動設置Anchor
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class ViewAnchor : MonoBehaviour
{
	private bool hasSetAnchor;

	void OnEnable()
	{
		if (Application.isPlaying)
		{
			if (hasSetAnchor)
			{
				return;
			}

			SetRootAnchor();
			hasSetAnchor = true;
		}
		else
		{
			SetRootAnchor();
		}
	}

	void SetRootAnchor()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null)
		{
			widget = gameObject.AddComponent<UIWidget>();
		}

		GameObject UI_ROOT = null;
		// In play mode the root comes from the GUI module; otherwise the object named "UI Root" is
		// looked up.
		if (Application.isPlaying && TeldatiaModuleManager.guiModule != null)
		{
			UI_ROOT = TeldatiaModuleManager.guiModule.UI_ROOT;
		}
		else
		{
			UI_ROOT = GameObject.Find("UI Root");
		}

		widget.SetAnchor(UI_ROOT);
		// Each edge is anchored to the same edge of the root with zero offset, so the widget fills
		// the root.
		widget.leftAnchor.Set(0, 0);
		widget.rightAnchor.Set(1, 0);
		widget.topAnchor.Set(1, 0);
		widget.bottomAnchor.Set(0, 0);
	}
}
