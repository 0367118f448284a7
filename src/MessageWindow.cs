/*
 * Shows one shared pop-up window in either a short or a long layout, chosen by the window type.
 * The static OpenByResources fills in default button texts, then uses the live instance or asks
 * GetFrontView for one, and OpenByScene fills the labels and buttons. OpenByScene also stores the
 * confirm and cancel callbacks in fields that the click handlers run later. Error-code windows
 * take their text and follow-up action from an ErrorCodeData table that is loaded on first use. An
 * optional countdown keeps the buttons disabled for a short time after the window opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Packet;

/*
 * 視窗統一樣式
 */
public class MessageWindow : FrontView
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the static helpers use it to tell whether a window
	/// already exists to reuse.
	/// </summary>
	private static MessageWindow inst;

    #region unity
    /// <summary>
    /// 短版視窗
    /// </summary>
    [Tooltip("短版視窗")]
    public GameObject shortType;
    /// <summary>
    /// 短版title
    /// </summary>
    [Tooltip("短版title")]
    public UILabel shortTitle;
    /// <summary>
    /// 短版主內容
    /// </summary>
    [Tooltip("短版主內容")]
    public UILabel shortMessage;
    /// <summary>
    /// 短版中間按鈕
    /// </summary>
    [Tooltip("短版中間按鈕")]
    public UIButton shortConfirmButton;
    /// <summary>
    /// 短版yes按鈕
    /// </summary>
    [Tooltip("短版yes按鈕")]
    public UIButton shortYesButton;
    /// <summary>
    /// 短版no按鈕
    /// </summary>
    [Tooltip("短版no按鈕")]
    public UIButton shortNoButton;
    /// <summary>
    /// 短版中間按鈕名稱
    /// </summary>
    [Tooltip("短版中間按鈕名稱")]
    public UILabel shortConfirmButtonName;
    /// <summary>
    /// 短版yes按鈕名稱
    /// </summary>
    [Tooltip("短版yes按鈕名稱")]
    public UILabel shortYesButtonName;
    /// <summary>
    /// 短版no按鈕名稱
    /// </summary>
    [Tooltip("短版no按鈕名稱")]
    public UILabel shortNoButtonName;
    /// <summary>
    /// 短版close按鈕
    /// </summary>
    [Tooltip("短版close按鈕")]
    public UIButton shortCloseButton;

    /// <summary>
    /// 長版視窗
    /// </summary>
    [Tooltip("長版視窗")]
    public GameObject longType;
    /// <summary>
    /// 長版title
    /// </summary>
    [Tooltip("長版title")]
    public UILabel longTitle;
    /// <summary>
    /// 長版主內容
    /// </summary>
    [Tooltip("長版主內容")]
    public UILabel longMessage;
    /// <summary>
    /// 長版副標
    /// </summary>
    [Tooltip("長版副標")]
    public UILabel longSubtitle;
    /// <summary>
    /// 長版ErroeCode物件
    /// </summary>
    [Tooltip("長版ErroeCode物件")]
    public GameObject longErroeCodeObject;
    /// <summary>
    /// 長版ErroeCode文字
    /// </summary>
    [Tooltip("長版ErroeCode文字")]
    public UILabel longErroeCodeText;
    /// <summary>
    /// 長版中間按鈕
    /// </summary>
    [Tooltip("長版中間按鈕")]
    public UIButton longConfirmButton;
    /// <summary>
    /// 長版yes按鈕
    /// </summary>
    [Tooltip("長版yes按鈕")]
    public UIButton longYesButton;
    /// <summary>
    /// 長版no按鈕
    /// </summary>
    [Tooltip("長版no按鈕")]
    public UIButton longNoButton;
    /// <summary>
    /// 長版中間按鈕名稱
    /// </summary>
    [Tooltip("長版中間按鈕名稱")]
    public UILabel longConfirmButtonName;
    /// <summary>
    /// 長版yes按鈕名稱
    /// </summary>
    [Tooltip("長版yes按鈕名稱")]
    public UILabel longYesButtonName;
    /// <summary>
    /// 長版no按鈕名稱
    /// </summary>
    [Tooltip("長版no按鈕名稱")]
    public UILabel longNoButtonName;
    /// <summary>
    /// 長版close按鈕
    /// </summary>
    [Tooltip("長版close按鈕")]
    public UIButton longCloseButton;
    #endregion

    #region private member

    /// <summary>
    /// Number of timer ticks before the disabled buttons come back; with the gap below this gives 3
    /// × 0.5 = 1.5 seconds.
    /// </summary>
    private const int CONFIRM_COUNTDOWN = 3;
    private const float CONFIRM_COUNTDOWN_GAP = 0.5f;

    /// <summary>
    /// Each open overwrites both fields, so only the callbacks from the most recent open run when a
    /// button is clicked.
    /// </summary>
    private Action confirmEndFunc, cancelEndFunc;
    private static Action edv, edw;
    //錯誤代碼表
    private List<ErrorCodeData> errorCodeList = new List<ErrorCodeData>();
    #endregion

    #region public method

    /// <summary>
    /// Registers this instance so that later OpenByResources calls reuse it instead of fetching a
    /// new one.
    /// </summary>
    private void Awake()
    {
        inst = this;
    }
    /// <summary>
    /// 讀取並開啟視窗(專用於純文字、錯誤代號)
    /// </summary>
    /// <param name="_messageWindowTypeEnum">視窗類型</param>
    /// <param name="_title">title內容</param>
    /// <param name="_message">顯示內容</param>
    /// <param name="_confirmEndFunc">confirm事後執行</param>
    /// <param name="_cancelEndFunc">cancel事後執行</param>
    /// <param name="_isConfirmCountDown">是否顯示倒數</param>
    /// <param name="_confirmButtonName">確認按鈕文字</param>
    /// <param name="_cancelButtonName">取消按鈕文字</param>
    /// <param name="subMessage">副標內容</param>
    /// <param name="error">錯誤代碼</param>
    /// <param name="depth">深度控制</param>
    /// <param name="showClose">關閉視窗按鈕</param>
    public static void OpenByResources(MessageWindowTypeEnum _messageWindowTypeEnum, string _title, string _message, Action _confirmEndFunc = null, string _confirmButtonName = "", Action _cancelEndFunc = null, bool _isConfirmCountDown = false, string _cancelButtonName = "", string subMessage = " ", int error = -1, bool showClose = true, Priority depth = MessageWindow.Priority.Depth500)
    {
        // Passing 13 arguments, with null as the parent, selects the Transform overload below; the
        // int error code widens to long.
        OpenByResources(_messageWindowTypeEnum, _title, _message, _confirmEndFunc, null, _confirmButtonName, _cancelEndFunc, _isConfirmCountDown, _cancelButtonName, subMessage, error, showClose, depth);
    }
    /// <summary>
    /// 讀取並開啟視窗(專用於純文字、錯誤代號)
    /// </summary>
    /// <param name="_messageWindowTypeEnum"></param>
    /// <param name="_title"></param>
    /// <param name="_message"></param>
    /// <param name="_confirmEndFunc"></param>
    /// <param name="_parent"></param>
    /// <param name="_confirmButtonName"></param>
    /// <param name="_cancelEndFunc"></param>
    /// <param name="_isConfirmCountDown"></param>
    /// <param name="_cancelButtonName"></param>
    /// <param name="subMessage"></param>
    /// <param name="error"></param>
    /// <param name="showClose"></param>
    /// <param name="depth"></param>
    public static void OpenByResources(MessageWindowTypeEnum _messageWindowTypeEnum, string _title, string _message, Action _confirmEndFunc, Transform _parent, string _confirmButtonName = "", Action _cancelEndFunc = null, bool _isConfirmCountDown = false, string _cancelButtonName = "", string subMessage = " ", long error = -1, bool showClose = true, Priority depth = MessageWindow.Priority.Depth500)
    {
        // Only an exactly empty string gets the localized default; a blank " " is not empty, so it
        // is kept and the button shows a space.
        if(_confirmButtonName == string.Empty)
        {
            _confirmButtonName = TeldatiaLocalization.Get("BUTTON_CONFIRM_TEXT");
        }
        if(_cancelButtonName == string.Empty)
        {
            _cancelButtonName = TeldatiaLocalization.Get("BUTTON_CANCEL_TEXT");
        }
        // With no live instance, the window is opened inside the callback once GetFrontView
        // supplies one; otherwise the existing instance is refilled in place.
        if(inst == null)
        {
            GetFrontView<MessageWindow>(delegate(MessageWindow messageWin)
            {
                messageWin.OpenByScene(_messageWindowTypeEnum, _title, _message, _confirmEndFunc, _parent, _confirmButtonName, _cancelEndFunc, _isConfirmCountDown, _cancelButtonName, subMessage, error, showClose, depth);
            });
        }
        else
        {
            inst.OpenByScene(_messageWindowTypeEnum, _title, _message, _confirmEndFunc, _parent, _confirmButtonName, _cancelEndFunc, _isConfirmCountDown, _cancelButtonName, subMessage, error, showClose, depth);
        }
    }

    /// <summary>
    /// The default button names here are not used when the call comes from OpenByResources, because
    /// that method always passes both names.
    /// </summary>
    protected void OpenByScene(MessageWindowTypeEnum windowType, string titleText, string mainMessage, Action confirmAction, Transform parentObject, string confirmButtonName = "確  定", Action cancelAction = null, bool isCountDown = false, string cancelButtonName = "取  消", string subMessage = " ", long error = -1, bool showClose = true, Priority depth = Priority.Depth500)
    {
        // The countdown applies only when there is something to confirm, e.g. isCountDown true
        // with a null confirmAction leaves the buttons enabled and starts no timer.
        bool isConfirmCountDown = isCountDown && confirmAction != null;
        // Confirm, Confirm_Cancel, X, Basic and TwoButton use the short layout; the other three
        // types use the long one.
        if (windowType == MessageWindowTypeEnum.Confirm || windowType == MessageWindowTypeEnum.Confirm_Cancel ||
            windowType == MessageWindowTypeEnum.X || windowType == MessageWindowTypeEnum.Basic || windowType == MessageWindowTypeEnum.TwoButton)
        {
            // Both layouts are switched each time because a reused instance may still be showing
            // the other layout from a previous open.
            shortType.SetActive(true);
            longType.SetActive(false);

            shortTitle.text = titleText;

            //啟動關閉按鈕
            shortConfirmButton.gameObject.SetActive(windowType == MessageWindowTypeEnum.Confirm || windowType == MessageWindowTypeEnum.X || windowType == MessageWindowTypeEnum.Basic);
            // The yes/no pair is shown only for the two two-button types; every other short type
            // shows the single middle button instead.
            shortYesButton.gameObject.SetActive(windowType == MessageWindowTypeEnum.Confirm_Cancel || windowType == MessageWindowTypeEnum.TwoButton);
            shortNoButton.gameObject.SetActive(windowType == MessageWindowTypeEnum.Confirm_Cancel || windowType == MessageWindowTypeEnum.TwoButton);

            //設定按鈕名稱
            shortConfirmButtonName.text = confirmButtonName;
            // Yes and the middle button share the confirm text, since only one of them is visible
            // at a time.
            shortYesButtonName.text = confirmButtonName;
            shortNoButtonName.text = cancelButtonName;

            //開啟按鈕(關閉讀秒機制)
            shortConfirmButton.isEnabled = !isConfirmCountDown;
            // Disabled here; countDownEndFunc turns them back on when the timer ends.
            shortYesButton.isEnabled = !isConfirmCountDown;
            shortNoButton.isEnabled = !isConfirmCountDown;

            //設定按鈕事件
            confirmEndFunc = (windowType == MessageWindowTypeEnum.X ? null : confirmAction);
            cancelEndFunc = cancelAction;

            // Turns literal backslash-n pairs in the text into real line breaks, so text
            // containing "\\n" shows on two lines.
            shortMessage.text = mainMessage.Replace("\\n", "\n");

            // The close button visibility is set on every open, so a value from an earlier call
            // does not carry over.
            shortCloseButton.gameObject.SetActive(showClose);
        }
        else if (windowType == MessageWindowTypeEnum.Subtitle || windowType == MessageWindowTypeEnum.ErrorCode || windowType == MessageWindowTypeEnum.SubtitleSingleButton)
        {
            // Long layout, which also holds the subtitle and error-code areas.
            shortType.SetActive(false);
            longType.SetActive(true);

            longTitle.text = titleText;

            //啟動關閉按鈕
            longConfirmButton.gameObject.SetActive(windowType == MessageWindowTypeEnum.ErrorCode || windowType == MessageWindowTypeEnum.SubtitleSingleButton);
            // Subtitle shows the yes/no pair; ErrorCode and SubtitleSingleButton show only the
            // middle button.
            longYesButton.gameObject.SetActive(windowType == MessageWindowTypeEnum.Subtitle);
            longNoButton.gameObject.SetActive(windowType == MessageWindowTypeEnum.Subtitle);

            //設定按鈕名稱
            longConfirmButtonName.text = confirmButtonName;
            longYesButtonName.text = confirmButtonName;
            longNoButtonName.text = cancelButtonName;

            //開啟按鈕(關閉讀秒機制)
            longConfirmButton.isEnabled = !isConfirmCountDown;
            longYesButton.isEnabled = !isConfirmCountDown;
            longNoButton.isEnabled = !isConfirmCountDown;

            //設定按鈕事件
            if (windowType == MessageWindowTypeEnum.ErrorCode)
            {
                // ErrorCode wraps the caller's action by the code's process type; for code 0, -1
                // or an unknown code the caller's action is used as given.
                confirmEndFunc = getErroeCodeAction(error, confirmAction) ?? confirmAction;
            }
            else
            {
                // Non-error long windows store the caller's action unchanged.
                confirmEndFunc = confirmAction;
            }
            
            cancelEndFunc = cancelAction;

            // The subtitle and error-code areas share the space under the message, so exactly one
            // of them is turned on here.
            switch (windowType)
            {
                case MessageWindowTypeEnum.Subtitle:
                case MessageWindowTypeEnum.SubtitleSingleButton:
                    longErroeCodeObject.SetActive(false);
                    longSubtitle.gameObject.SetActive(true);

                    longMessage.text = mainMessage.Replace("\\n", "\n");
                    longSubtitle.text = subMessage.Replace("\\n", "\n");
                    break;
                case MessageWindowTypeEnum.ErrorCode:
                    // The loading animation is closed before an error window is shown.
                    LoadingAnimation.Close();
                    longErroeCodeObject.SetActive(true);
                    longSubtitle.gameObject.SetActive(false);

                    // For ErrorCode the caller's main message is ignored; the text comes from the
                    // code table, or a fallback text for 0, -1 or an unknown code.
                    longMessage.text = getErroeCodeText(error);
                    // The raw number is shown as-is, e.g. the default -1 shows as "-1".
                    longErroeCodeText.text = error.ToString();
                    break;
            }

            longCloseButton.gameObject.SetActive(showClose);
        }

        // Error windows always use Depth2000 and ignore the depth argument, while every other type
        // takes the caller's depth.
        if (windowType == MessageWindowTypeEnum.ErrorCode)
        {
            priority = Priority.Depth2000;
        }
        else
        {
            priority = depth;
        }

        // Opened only after all labels, buttons and callbacks are set.
        Open(parentObject, Vector3.zero);

        //開啟讀秒計時
        Action countDownEndFunc = delegate
        {
            // Re-enables the buttons of both layouts, including hidden ones, so it does not need
            // to know which type was opened.
            shortConfirmButton.isEnabled = true;
            shortYesButton.isEnabled = true;
            shortNoButton.isEnabled = true;

            longConfirmButton.isEnabled = true;
            longYesButton.isEnabled = true;
            longNoButton.isEnabled = true;
        };
        // The timer starts after Open, so the window is already showing with disabled buttons
        // while it counts down.
        if (isConfirmCountDown)
        {
            StartCoroutine(StartTimer(countDownEndFunc));
        }
    }
    #endregion

    #region private method

    /// <summary>
    /// Waits CONFIRM_COUNTDOWN ticks of CONFIRM_COUNTDOWN_GAP seconds each (3 × 0.5 s = 1.5 s) and
    /// then calls endFunc if one was given.
    /// </summary>
    private IEnumerator StartTimer(Action endFunc)
    {
        int confirmCountDown = CONFIRM_COUNTDOWN;
        while (confirmCountDown > 0)
        {
            yield return new WaitForSeconds(CONFIRM_COUNTDOWN_GAP);
            confirmCountDown--;
        }

        if (endFunc != null)
        {
            endFunc();
        }
    }

    /// <summary>
    /// Resolves the message text for an error code; this method and getErroeCodeAction share the
    /// lazily loaded errorCodeList.
    /// </summary>
    private string getErroeCodeText(long code)
    {
        //查找是否有對應錯誤使用代碼
        ErrorCodeData errorCodeData = new ErrorCodeData();

        //目前沒有錯誤代碼
        if (code == 0 || code == -1)
        {
            // 0 and -1 mean that there is no real code, and -1 is the default error value in the
            // open calls.
            return TeldatiaModuleManager.dataModule.GetGameText("ERROE_CODE_IS_ERROR");
        }

        //初始載入錯誤代碼
        if (errorCodeList == null || errorCodeList.Count == 0)
        {
            // Loaded on first lookup; if the source returns no rows, the list stays empty and the
            // load is tried again on the next lookup.
            errorCodeList = TeldatiaModuleManager.dataModule.LoadSourceData<ErrorCodeData>().ToList();
        }

        // Takes the first row with a matching id, so if ids repeat, the earlier row wins.
        errorCodeData = errorCodeList.FirstOrDefault(x => x.id == code);
        if (errorCodeData != null)
        {
            return errorCodeData.errorText;     //有錯誤代碼
        }
        else
        {
            return TeldatiaModuleManager.dataModule.GetGameText("ERROE_CODE_NOT_FIND");  //沒錯誤代碼
        }
    }

    /// <summary>
    /// Returns an action that always runs confirmAction first and then the follow-up chosen by the
    /// row's process; null means the caller's action runs as given.
    /// </summary>
    private Action getErroeCodeAction(long code, Action confirmAction)
    {
        //查找是否有對應錯誤使用代碼
        ErrorCodeData errorCodeData = new ErrorCodeData();

        //目前沒有錯誤代碼
        if (code == 0 || code == -1)
        {
            // Null makes OpenByScene fall back to the caller's action.
            return null;
        }

        //初始載入錯誤代碼
        if (errorCodeList == null || errorCodeList.Count == 0)
        {
            errorCodeList = TeldatiaModuleManager.dataModule.LoadSourceData<ErrorCodeData>().ToList();
        }

        // Same lookup as in getErroeCodeText, so the text and the action for one code come from
        // the same row.
        errorCodeData = errorCodeList.FirstOrDefault(x => x.id == code);
        if (errorCodeData != null)
        {
            // The row stores process as an int, so each case casts ProcessType to compare.
            switch (errorCodeData.process)
            {
                case (int)ProcessType.toLoginPage:
                    Action toLoginPage = delegate
                    {
                        if (confirmAction != null)
                        {
                            confirmAction();
                        }
                        TeldatiaModuleManager.guiModule.ChangeViewToLogin();
                    };
                    return toLoginPage;

                case (int)ProcessType.toHomePage:
                    Action toHomePage = delegate
                    {
                        if (confirmAction != null)
                        {
                            confirmAction();
                        }
                        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
                    };
                    return toHomePage;
                case (int)ProcessType.resetSystem:
                    Action resetSystem = delegate
                    {
                        if (confirmAction != null)
                        {
                            confirmAction();
                        }
                        // The target system is read from the matched row when the button is
                        // clicked, not when the window opens.
                        TeldatiaModuleManager.dataModule.systemIdService.ChangeViewBySystemEnumName(errorCodeData.toSystem.enumName);
                    };
                    return resetSystem;
                case (int)ProcessType.customerService:
                    Action customerService = delegate
                    {
                        if (confirmAction != null)
                        {
                            confirmAction();
                        }

                        // Opens a placard with the customer-service link text taken from the game
                        // texts.
                        placard.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("CONTACT_CUSTOMER_SERVICE_URL"), null);
                    };
                    return customerService;

                case (int)ProcessType.toLogoPage:
                    Action toLogoPage = delegate
                    {
                        if (confirmAction != null)
                        {
                            confirmAction();
                        }
                        // Starts the GotoLogoScene coroutine through TeldatiaThread, because the
                        // action itself is not a coroutine.
                        TeldatiaThread.Start(GUIModule.GotoLogoScene());
                    };
                    return toLogoPage;

                // Runs only the caller's action; the window is closed by the base OnConfirm in
                // OnConfirmClick.
                case (int)ProcessType.doesNotDeal:
                    Action doesNotDeal = delegate
                    {
                        if (confirmAction != null)
                        {
                            confirmAction();
                        }
                    };
                    return doesNotDeal;
            }
        }

        // An unknown code, or a process value not in ProcessType, reaches here and no wrapped
        // action is returned.
        return null;
    }







    #endregion

    #region event handler

    /// <summary>
    /// 確認按鈕
    /// </summary>
    public void OnConfirmClick()
    {
        // Base OnConfirm handling runs before the stored callback.
        OnConfirm();
        if (confirmEndFunc != null)
        {
            confirmEndFunc();
        }
    }

    /// <summary>
    /// 取消按鈕
    /// </summary>
    public void OnCancelClick()
    {
        // The window is closed first and the cancel callback runs after that.
        OnClose();
        if (cancelEndFunc != null)
        {
            cancelEndFunc();
        }
    }

    #endregion

    #region override method
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the instance makes the next OpenByResources fetch a new window through
        // GetFrontView.
        inst = null;
        StopCoroutine("StartTimer");
    }
    #endregion

    #region static method

    /// <summary>
    /// Does nothing when no window has been created.
    /// </summary>
    static public void Close()
    {
        if (inst == null)
        {
            return;
        }

        inst.OnClose();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    #endregion

    /// <summary>
    /// 體力不足開啟視窗
    /// </summary>
    /// <param name="callBack"></param>
    public static void OpenNotEnoughPower(Action callBack)
    {
        // Confirm, shown as the fill text, opens BuyCoinWindow for AP and passes callBack on; the
        // final true sets the countdown, so the buttons stay disabled for 1.5 s.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm_Cancel, null, TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_NOT_ENOUGH_POWER"), () => { BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.AP, callBack); }, TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUTTON_TO_FILL"), null, true);
    }

    public static void OpenVipNotEnough()
    {
        // Confirm switches to the IAP store view; the cancel side uses the default cancel text and
        // has no callback.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm_Cancel, null, TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_TEACH_BUY_ITEM_COUNT_REACH_LIMIT"), delegate { TeldatiaModuleManager.guiModule.ChangeViewToIapStore(); }, TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUTTON_TO_PREPAID"));
    }

    /// <summary>
    /// 開啟畫面提示異常
    /// </summary>
    /// <param name="errorCode"></param>
    /// <param name="confirmEndFunc"></param>
    public static void OpenUnknownError(long errorCode, Action confirmEndFunc)
    {
        // Shown as an ErrorCode window without a close button, so confirm is the only way out.
        NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode, false, confirmEndFunc);
    }
    /// <summary>
    /// 開啟Server端錯誤
    /// </summary>
    /// <param name="errorCode"></param>
    public static void OpenServerError(long errorCode)
    {
        string errorMeassage = TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE");
        NewMessageWindow.ErrorCode(errorMeassage, errorCode);
        // Closes the loading animation right after the error window is requested.
        LoadingAnimation.Close();
    }

    /// <summary>
    /// 開啟Server端錯誤
    /// </summary>
    /// <param name="errorCode"></param>
    public static void OpenServerError(long errorCode, Action confirmEndFunc)
    {
        string errorMeassage = TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE");
        NewMessageWindow.ErrorCode(errorMeassage, errorCode, false, confirmEndFunc);
        LoadingAnimation.Close();
    }

    /// <summary>
    /// 開啟重覆登入視窗
    /// </summary>
    public static void OpenRepeatLoginWindow()
    {
        // A single confirm button sends the player to the logo scene.
        MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm, null, TeldatiaModuleManager.dataModule.GetGameText("REPEAT_LOGIN_MESSAGE"), delegate { TeldatiaThread.Start(GUIModule.GotoLogoScene()); });
    }

    /// <summary>
    /// 錯誤代碼動作處理類型
    /// </summary>
    private enum ProcessType
    {
        /// <summary>
        /// Values are compared against ErrorCodeData.process; any other value leaves the caller's
        /// confirm action unwrapped.
        /// </summary>
        toLoginPage = 1,        //執行完動作後回登陸畫面
        toHomePage = 2,         //執行完動作後回首頁
        resetSystem = 3,        //執行完動作後回至其他System 
        customerService = 4,    //執行完動作去客服
        toLogoPage = 5,         //執行完動作後開啟Logo並回首頁
        /// <summary>
        /// -1 is a real process value here and is separate from the -1 error code that means there
        /// is no code.
        /// </summary>
        doesNotDeal = -1        //不做事僅關閉視窗
    }
}
