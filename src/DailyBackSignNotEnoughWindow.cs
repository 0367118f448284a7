/*
 * Shows one two-button prompt. OpenByResources reuses the live window held in inst, or asks
 * FrontView.GetFrontView for one and fills it in its callback. OpenByScene sets the three labels
 * and stores both handlers before opening. A click reads its handler before OnClose clears both,
 * so the handler runs only after the window has closed.
 */
using System;
using UnityEngine;

/// <summary>
/// Message that the player lacks diamonds (for a back-sign or another purchase), with a cancel
/// button and a button to go and buy; each button closes the window and passes itself to its
/// handler.
/// </summary>
public class DailyBackSignNotEnoughWindow : FrontView
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this window, so
    /// destroying an older window does not wipe a newer one's reference.
    /// </summary>
    private static DailyBackSignNotEnoughWindow inst;

    [SerializeField] private UILabel titleText;
    [SerializeField] private UILabel cancelButtonText;
    [SerializeField] private UILabel goButtonText;

    private Action<GameObject> onCancelClick;
    private Action<GameObject> onGoClick;

    void Awake()
    {
        inst = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (inst == this)
        {
            inst = null;
        }
    }

    public static void OpenByResources(string _titleMessage, string _cancelMessage, string _goMessage, Action<GameObject> _onCancelClick, Action<GameObject> _onGoClick)
    {
        if (inst != null)
        {
            inst.OpenByScene(_titleMessage, _cancelMessage, _goMessage, _onCancelClick, _onGoClick);
        }
        else
        {
            // With no live window, it arrives through the callback; if that gives null, nothing
            // opens and neither handler ever runs.
            FrontView.GetFrontView<DailyBackSignNotEnoughWindow>(window =>
            {
                if (window != null)
                {
                    window.OpenByScene(_titleMessage, _cancelMessage, _goMessage, _onCancelClick, _onGoClick);
                }
            });
        }
    }

    public void OpenByScene(string _titleMessage, string _cancelMessage, string _goMessage, Action<GameObject> _onCancelClick, Action<GameObject> _onGoClick)
    {
        GUIModule.SetupText(titleText, _titleMessage);
        GUIModule.SetupText(cancelButtonText, _cancelMessage);
        GUIModule.SetupText(goButtonText, _goMessage);
        onCancelClick = _onCancelClick;
        onGoClick = _onGoClick;

        gameObject.SetActive(true);
        Open();
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnCancelButtonClick(GameObject button)
    {
        Action<GameObject> func = onCancelClick;
        OnClose();
        if (func != null)
        {
            func(button);
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnGoButtonClick(GameObject button)
    {
        Action<GameObject> func = onGoClick;
        OnClose();
        if (func != null)
        {
            func(button);
        }
    }

    public override void OnClose()
    {
        // Clearing here means each handler runs at most once per opening, and a close from
        // anywhere else drops both without calling them.
        onCancelClick = null;
        onGoClick = null;
        base.OnClose();
    }
}
