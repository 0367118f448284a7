/*
 * Shows a short text as a floating view that closes itself two seconds after each open, and reuses
 * the one live instance when it exists.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 做一個浮空疊上去的提示，不想寫Cloud了，功能很砲灰
/// </summary>
public class FloatingMessage : FrontView
{
    /// <summary>
    /// Seconds from opening until the view closes itself.
    /// </summary>
    private const float AUTO_CLOSE_TIME = 2f;
    private static FloatingMessage inst;    //靜態實作
    [SerializeField]
    private UILabel floatingMessageText;

    private void Awake()
    {
        inst = this;
    }

    //外部呼叫Function
    public static void OpenByResources(string _floatingMessageText)
    {
        //如果生物件不存在
        if (inst == null)
            //實作生物件
            FrontView.GetFrontView<FloatingMessage>(floatingMes =>
            {
                floatingMes.OpenByScene(_floatingMessageText);
            });
        else
            //開啟
            inst.OpenByScene(_floatingMessageText);
    }

    //開啟方法
    private void OpenByScene(string _floatingMessageText)
    {
        //開啟介面
        Open();

        //開始自動關閉
        StartCoroutine(ShowFloatingMessage(_floatingMessageText));
    }

    //顯示文字，設定關閉時間
    IEnumerator ShowFloatingMessage(string _floatingMessageText)
    {
        //輸入文字
        floatingMessageText.text = _floatingMessageText;

        //動畫結束後直接關閉
        yield return new WaitForSeconds(AUTO_CLOSE_TIME);
        // Each open starts its own timer and none is stopped here, so an earlier timer may close
        // the view before a later message has had its full two seconds.
        OnClose();
    }

    //銷毀，設定實體inst為空
    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    //快速關閉
    public static void FastClose()
    {
        // Does nothing when no instance exists.
        if(inst != null)
        {
            inst.OnClose();
        }
    }
}
