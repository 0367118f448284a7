/*
 * Relays a tap gesture on this object first to onClick, given this GameObject, then to any NGUI
 * delegates in onObjectClick.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FingerTapEvent : MonoBehaviour
{
    public Action<GameObject> onClick;

    [Tooltip("使用FingerGesture套件觸發的點擊事件處理")]
    public List<EventDelegate> onObjectClick = new List<EventDelegate>();

    void OnTap(TapGesture gesture)
    {
        if (onClick != null)
            onClick(gameObject);

        if (onObjectClick.Count > 0)
            EventDelegate.Execute(onObjectClick);
    }
}
