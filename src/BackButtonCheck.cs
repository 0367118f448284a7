using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Android back key (Escape) for a button: while the object is active, the back key clicks it. When
/// several are active, the one enabled last (the topmost screen) takes the key. Subclasses change
/// what the key does by overriding ExecuteClickEvent.
/// </summary>
public class BackButtonCheck : MonoBehaviour
{
    private static List<BackButtonCheck> actives = new List<BackButtonCheck>();

    protected virtual void OnEnable()
    {
        actives.Remove(this);
        actives.Add(this);
    }

    protected virtual void OnDisable()
    {
        actives.Remove(this);
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && actives.Count > 0 && actives[actives.Count - 1] == this)
        {
            ExecuteClickEvent();
        }
    }

    /// <summary>Clicks the UIButton on this object, or sends OnClick when there is none.</summary>
    protected virtual void ExecuteClickEvent()
    {
        UIButton button = GetComponent<UIButton>();
        if (button != null)
        {
            if (button.isEnabled)
            {
                EventDelegate.Execute(button.onClick);
            }
            return;
        }
        SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
