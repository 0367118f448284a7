using System;

using UnityEngine;

public class NewMessageWindow
{
    #region public method
    /// <summary>
    /// 讀取並開啟標題內容迄按鈕的視窗
    /// </summary>
    /// <param name="title">title內容</param>
    /// <param name="message">顯示內容</param>
    /// <param name="showClose">顯示關閉畫面按鈕</param>
    /// <param name="confirmAction">confirm事後執行</param>
    /// <param name="confirmButtonName">確認按鈕文字</param>
    /// <param name="isCountDown">回覆倒數</param>
    public static void Basic(string title, string message, bool showClose = true, Action confirmAction = null, string confirmButtonName = "", bool isCountDown = false)
    {
        // A single space for the cancel name skips the localized cancel default; -1 means no error
        // code.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.Basic, title, message, confirmAction, null, confirmButtonName, null, isCountDown, " ", " ", -1, showClose);
    }

    /// <summary>
    /// 讀取並開啟錯誤代號視窗
    /// </summary>
    /// <param name="title">title內容</param>
    /// <param name="error">錯誤代碼</param>
    /// <param name="showClose">顯示關閉畫面按鈕</param>
    /// <param name="confirmAction">confirm事後執行</param>
    /// <param name="confirmButtonName">確認按鈕文字</param>
    /// <param name="isCountDown">回覆倒數</param>
    public static void ErrorCode(string title, long error, bool showClose = false, Action confirmAction = null, string confirmButtonName = "", bool isCountDown = false)
    {
        // showClose is accepted but false is always passed on, so error windows never show a close
        // button; the message is a placeholder because the text comes from the code.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.ErrorCode, title, " ", confirmAction, null, confirmButtonName, null, isCountDown, " ", " ", error, false);
    }

    /// <summary>
    /// 讀取並開啟標題內容含雙按鈕的視窗
    /// </summary>
    /// <param name="title">title內容</param>
    /// <param name="message">顯示內容</param>
    /// <param name="showClose">顯示關閉畫面按鈕</param>
    /// <param name="confirmAction">confirm按鈕事後執行</param>
    /// <param name="cancelAction">cancel按鈕事後執行</param>
    /// <param name="confirmButtonName">確認按鈕文字</param>
    /// <param name="cancelButtonName">取消按鈕文字</param>
    /// <param name="isCountDown">回覆倒數</param>
    public static void TwoButton(string title, string message, bool showClose = true, Action confirmAction = null, Action cancelAction = null, string confirmButtonName = "", string cancelButtonName = "", bool isCountDown = false)
    {
        // string.Empty for the subtitle is harmless in the short layout, which has no subtitle
        // label.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.TwoButton, title, message, confirmAction, null, confirmButtonName, cancelAction, isCountDown, cancelButtonName, string.Empty, -1, showClose);
    }

    /// <summary>
    /// 讀取並開啟標題內容含雙按鈕的視窗
    /// </summary>
    /// <param name="title">title內容</param>
    /// <param name="message">顯示內容</param>
    /// <param name="showClose">顯示關閉畫面按鈕</param>
    /// <param name="confirmAction">confirm按鈕事後執行</param>
    /// <param name="cancelAction">cancel按鈕事後執行</param>
    /// <param name="confirmButtonName">確認按鈕文字</param>
    /// <param name="cancelButtonName">取消按鈕文字</param>
    /// <param name="isCountDown">回覆倒數</param>
    /// <param name="parent">父物件</param>
    public static void TwoButtonHaveParent(string title, string message, bool showClose = true, Action confirmAction = null, Action cancelAction = null, string confirmButtonName = "", string cancelButtonName = "", bool isCountDown = false, Transform parent = null)
    {
        MessageWindow.OpenByResources(MessageWindowTypeEnum.TwoButton, title, message, confirmAction, parent, confirmButtonName, cancelAction, isCountDown, cancelButtonName, string.Empty, -1, showClose);
    }

    /// <summary>
    /// 讀取並開啟副標題內容含雙按鈕的視窗
    /// </summary>
    /// <param name="title">title內容</param>
    /// <param name="message">顯示內容</param>
    /// <param name="subMessage">副標內容</param>
    /// <param name="showClose">顯示關閉畫面按鈕</param>
    /// <param name="confirmAction">confirm按鈕事後執行</param>
    /// <param name="cancelAction">cancel按鈕事後執行</param>
    /// <param name="confirmButtonName">確認按鈕文字</param>
    /// <param name="cancelButtonName">取消按鈕文字</param>
    /// <param name="isCountDown">回復倒數</param>
    public static void Subtitle(string title, string message, string subMessage, bool showClose = true, Action confirmAction = null, Action cancelAction = null, string confirmButtonName = "", string cancelButtonName = "", bool isCountDown = false)
    {
        MessageWindow.OpenByResources(MessageWindowTypeEnum.Subtitle, title, message, confirmAction, null, confirmButtonName, cancelAction, isCountDown, cancelButtonName, subMessage, -1, showClose);
    }

    /// <summary>
    /// 讀取並開啟副標題內容含單按鈕的視窗
    /// </summary>
    /// <param name="title">title內容</param>
    /// <param name="message">顯示內容</param>
    /// <param name="subMessage">副標內容</param>
    /// <param name="showClose">顯示關閉畫面按鈕</param>
    /// <param name="confirmAction">confirm按鈕事後執行</param>
    /// <param name="confirmButtonName">確認按鈕文字</param>
    /// <param name="isCountDown">回復倒數</param>
    public static void SubtitleSingleButton(string title, string message, string subMessage, bool showClose = true, Action confirmAction = null, string confirmButtonName = "", bool isCountDown = false)
    {
        // There is no cancel action, so the cancel name is a blank space.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.SubtitleSingleButton, title, message, confirmAction, null, confirmButtonName, null, isCountDown, " ", subMessage, -1, showClose);
    }

    /// <summary>
    /// 推至最外層之標題內容視窗
    /// </summary>
    /// <param name="title">title內容</param>
    /// <param name="message">顯示內容</param>
    /// <param name="depth">物件深度</param>
    /// <param name="showClose">顯示關閉畫面按鈕</param>
    /// <param name="confirmAction">confirm事後執行</param>
    /// <param name="confirmButtonName">確認按鈕文字</param>
    /// <param name="isCountDown">回復倒數</param>
    public static void BasicHaveDepth(string title, string message, FrontView.Priority depth, bool showClose = true, Action confirmAction = null, string confirmButtonName = "", bool isCountDown = false)
    {
        // The depth only applies to non-error types; ErrorCode windows always use Depth2000.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.Basic, title, message, confirmAction, null, confirmButtonName, null, isCountDown, " ", " ", -1, showClose, depth);
    }
    #endregion


}

/// <summary>
/// 視窗類別
/// </summary>
public enum MessageWindowTypeEnum
{
    Confirm = 0,            //短版
    Confirm_Cancel = 1,     //短版
    X = 2,                  //短版
    Basic = 3,              //短版
    Subtitle = 4,           //長版
    ErrorCode = 5,          //長版
    TwoButton = 6,          //短版
    /// <summary>
    /// Takes the next value, 7; changing earlier values shifts it.
    /// </summary>
    SubtitleSingleButton    //長版
}
