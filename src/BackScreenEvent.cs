/*
 * Turns Unity's focus and pause callbacks into two EventDelegate lists: losing focus or pausing
 * runs RunPauseEvent, and regaining focus or resuming runs RunFocusEvent. The shared isPause and
 * isFocus flags let each transition fire once even when Unity reports it through both callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 返回前景Event Callback
/// </summary>
public class BackScreenEvent : MonoBehaviour
{
    [Tooltip("暫停執行函式")]
    public List<EventDelegate> RunPauseEvent;

    [Tooltip("回到遊戲執行函式")]
    public List<EventDelegate> RunFocusEvent;

    /// <summary>
    /// 是否已被暫停
    /// </summary>
    private bool isPause;

    /// <summary>
    /// 焦點是否在該app上
    /// </summary>
    private bool isFocus;

    private void Awake()
    { }

    /// <summary>
    /// 獲得或失去 Focus 事件
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        if (focus) DoFocusEvent(); else DoPauseEvent();
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause) DoPauseEvent(); else DoFocusEvent();
    }

    /// <summary>
    /// 進入背景
    /// </summary>
    private void DoPauseEvent()
    {
        // 防禦
        if (isPause && !isFocus) return;

        // 狀態
        if(!isPause) isPause = true;
        // After a pause the flags read paused and unfocused, so a following
        // OnApplicationFocus(false) returns at the guard and the pause list runs once, not twice.
        if(isFocus) isFocus = false;

        // 執行函式
        if (RunPauseEvent != null && RunPauseEvent.Count > 0) EventDelegate.Execute(RunPauseEvent);
    }

    /// <summary>
    /// 回到前景
    /// </summary>
    private void DoFocusEvent()
    {
        // 防禦
        if (!isPause && isFocus) return;

        // 狀態
        if(isPause) isPause = false;
        // This mirrors the pause path: with focus set and pause cleared, an
        // OnApplicationPause(false) after OnApplicationFocus(true) returns at the guard.
        if(!isFocus) isFocus = true;

        // 執行函式
        if (RunFocusEvent != null && RunFocusEvent.Count > 0) EventDelegate.Execute(RunFocusEvent);
    }

    /// <summary>
	/// 設定暫停執行函式
	/// </summary>
	public void SetupPauseEvent(EventDelegate.Callback onPauseEvent)
    {
        if (RunPauseEvent == null)
        {
            // The list is created first so that a component with no list assigned can still take a
            // callback.
            RunPauseEvent = new List<EventDelegate>();
        }
        EventDelegate.Set(RunPauseEvent, onPauseEvent);
    }
}
