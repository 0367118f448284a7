/*
 * A single-instance popup that shows a message, plays an alpha tween from its start, and closes
 * itself when the tween finishes. Repeated calls reuse the live instance, so the text is replaced
 * and the fade restarts.
 */
using UnityEngine;

public class TextEffectWindow : FrontView
{
    private static TextEffectWindow inst = null;

    [SerializeField]
    private TweenAlpha tweenAlpha;//表示slp文字閃爍的Tween

    [SerializeField]
    private UILabel showText;
    private void Awake()
    {
        TextEffectWindow.inst = this;
    }
    public static void OpenByResources(string message)
    {
        if (TextEffectWindow.inst == null)
        {
            GetFrontView<TextEffectWindow>((textEffectWin) =>
           {
               textEffectWin.OpenByScene(message);
           });
        }
        else
        {
            TextEffectWindow.inst.OpenByScene(message);
        }
    }

    public void OpenByScene(string message)
    {
        Open();
        showText.text = message;
        // The finish handler is added on each opening. Resetting the tween before playing it makes
        // it restart from full start, even if a previous fade was still running.
        EventDelegate.Add(tweenAlpha.onFinished, OnTweenAlphaFinishToDo);
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }
    /// <summary>
    /// 鬱閃動完成後執行
    /// </summary>
    void OnTweenAlphaFinishToDo()
    {
        // Calls the base close directly when the fade ends, so the window needs no user action to
        // dismiss.
        base.OnClose();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        TextEffectWindow.inst = null;
    }
}
