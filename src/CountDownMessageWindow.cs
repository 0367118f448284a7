/*
 * Shows a message with a confirm button and an optional countdown. OpenByScene stores the end time
 * when one is given. Update then recomputes the remaining time each frame from timeModule.Now,
 * writes it as hh:mm:ss and, once it reaches zero, hides the countdown and closes the window. The
 * static helpers change the live instance and do nothing when none is loaded.
 */
using System;
using UnityEngine;

public class CountDownMessageWindow : FrontView
{
    private static CountDownMessageWindow inst;

    private bool isCoolDown;

    private DateTime coolFinishTime;

    /// <summary>
    /// 主內容
    /// </summary>
    [Tooltip("主內容")]
    public UILabel message;

    /// <summary>
    /// 倒數
    /// </summary>
    [Tooltip("倒數")]
    public UILabel countDownText;

    /// <summary>
    /// yes按鈕
    /// </summary>
    [Tooltip("yes按鈕")]
    public UIButton yesButton;

    /// <summary>
    /// yes按鈕名稱
    /// </summary>
    [Tooltip("yes按鈕名稱")]
    public UILabel yesButtonName;

    private Action confirmEndFunc;

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// The static opener always passes its own default button name, so the instance method's
    /// default applies only to direct calls.
    /// </summary>
    public static void OpenByResources(string _message, DateTime? _coolFinishTime, Action _confirmEndFunc
        , string _confirmButtonName = "確定")
    {
        if (inst == null)
        {
            GetFrontView<CountDownMessageWindow>(countDownMessageWin =>
            {
                countDownMessageWin.OpenByScene(_message, _coolFinishTime, _confirmEndFunc, _confirmButtonName);
            });
        }
        else
        {
            inst.OpenByScene(_message, _coolFinishTime, _confirmEndFunc, _confirmButtonName);
        }
    }

    public void OpenByScene(string _message, DateTime? _coolFinishTime, Action _confirmEndFunc
        , string _confirmButtonName = "確  定")
    {
        confirmEndFunc = _confirmEndFunc;
        message.text = _message;
        yesButtonName.text = _confirmButtonName;
        // A null end time hides the countdown label and keeps Update idle.
        countDownText.enabled = isCoolDown = _coolFinishTime.HasValue;
        if (isCoolDown)
        {
            coolFinishTime = _coolFinishTime.Value;
        }
        Open();
    }

    private void Update()
    {
            if (isCoolDown)
            {
                var remainingTime = coolFinishTime.Subtract(TeldatiaModuleManager.timeModule.Now);
                if (remainingTime.Ticks > 0)
                {
                    // Hours is only the hour component, so whole days are dropped: 1 day 2 h 3 min
                    // 4 s shows as 02:03:04, and 5 min 9 s shows as 00:05:09.
                    var surpluesTime = string.Format("{0}:{1}:{2}",
                        remainingTime.Hours.ToString().PadLeft(2, '0'),
                        remainingTime.Minutes.ToString().PadLeft(2, '0'),
                        remainingTime.Seconds.ToString().PadLeft(2, '0'));
                    countDownText.text = surpluesTime;
                }
                else
                {
                    // Closing on expiry does not run confirmEndFunc.
                    isCoolDown = false;
                    countDownText.enabled = false;
                    OnClose();
                }
            }
    }

    /// <summary>
    /// 讓yes按鈕不能按
    /// </summary>
    public static void DisableConfirmButton()
    {
        if (inst == null)
        {
            return;
        }

        inst.yesButton.SetState(UIButtonColor.State.Disabled, true);
    }

    public void OnConfirmClick()
    {
        OnConfirm();
        if (confirmEndFunc != null)
            confirmEndFunc();
    }

    /// <summary>
    /// 重設提示內容
    /// </summary>
    /// <param name="_message"> 提示內容 </param>
    public static void ResetMessage(string _message)
    {
        if (inst == null)
        {
            return;
        }

        // Turns each backslash followed by n into a line break; OpenByScene does not do this
        // conversion.
        inst.message.text = _message.Replace("\\n", "\n");
    }

    public static void ResetTimeSurplus(DateTime dateTime)
    {
        if (inst == null)
        {
            return;
        }
        // Restarts the countdown even if the window was opened without one; Update uses the new
        // end time on its next frame.
        inst.countDownText.enabled = true;
        inst.coolFinishTime = dateTime;
        inst.isCoolDown = true;
    }

    public static void Close()
    {
        if (inst == null) return;

        inst.OnClose();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }
}
