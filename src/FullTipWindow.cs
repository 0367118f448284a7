/*
 * Shows a tip with two actions: one button runs confirmToScene and the other runs confirmToDo.
 * Each handler runs its action, clears it so a repeat press does nothing, and closes the window. A
 * button whose action is null leaves the window open.
 */
using System;
using UnityEngine;

public class FullTipWindow : FrontView
{
    private static FullTipWindow inst;

    [SerializeField]
    private UILabel message;

    [SerializeField]
    private UILabel toSceneButtonText;

    /// <summary>
    /// Set anew by each OpenByScene, so reopening the window makes both buttons work again.
    /// </summary>
    private Action confirmToScene;

    private Action confirmToDo;

    private void Awake()
    {
        inst = this;
    }

    public static void OpenByResources(string _tipMessage, string _toSceneButtonText, Action _confirmToScene, Action _confirmToDo)
    {
        if (inst == null)
        {
            GetFrontView<FullTipWindow>(fullTipWin =>
            {
                fullTipWin.OpenByScene(_tipMessage, _toSceneButtonText, _confirmToScene, _confirmToDo);
            });
        }
        else
        {
            inst.OpenByScene(_tipMessage, _toSceneButtonText, _confirmToScene, _confirmToDo);
        }
    }

    public void OpenByScene(string _tipMessage, string _toSceneButtonText, Action _confirmToScene, Action _confirmToDo)
    {
        message.text = _tipMessage;
        toSceneButtonText.text = _toSceneButtonText;
        confirmToScene = _confirmToScene;
        confirmToDo = _confirmToDo;
        Open();
    }

    public void OnConfirmToSceneClick()
    {
        if (confirmToScene == null)
            return;
        confirmToScene();
        confirmToScene = null;
        OnClose();
    }

    public void OnConfirmToKachaClick()
    {
        if (confirmToDo == null)
            return;
        confirmToDo();
        confirmToDo = null;
        OnClose();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }
}
