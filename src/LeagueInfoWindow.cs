/*
 * A popup of actions on one league member: close, private chat, expel, appoint or dismiss a vice
 * president, hand over the presidency, and yes or no. It performs none of these itself. Each
 * button hides the window and then runs the matching public EventDelegate list, which the opener
 * fills. SetupInspector links the children found by name. OnEnable rebinds the shared BtnRemove
 * every time the window is activated, using IsVicePresident, so the caller must set that flag
 * before activating the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 聯盟成員資訊視窗
/// </summary>
public class LeagueInfoWindow : MonoBehaviour
{
    #region Inspector

    [Tooltip("關閉按鈕")]
    public UIButton BtnClose;

    [Tooltip("私聊按鈕")]
    public UIButton BtnChat;

    [Tooltip("逐出聯盟按鈕")]
    public UIButton BtnOut;

    [Tooltip("解除副盟主按鈕")]
    public UIButton BtnRemove;

    [Tooltip("解除副盟主按鈕文字")]
    public UILabel LabelRemove;

    [Tooltip("移交盟主按鈕")]
    public UIButton BtnHandOver;

    [Tooltip("確認按鈕")]
    public UIButton BtnYes;

    [Tooltip("取消按鈕")]
    public UIButton BtnNo;

    [Tooltip("名字")]
    public UILabel NameText;

    [Tooltip("目標頭像")]
    public UITexture PlayerIcon;

    [Tooltip("目標等級")]
    public UILabel PlayerLevel;

    [HideInInspector]
    public bool IsVicePresident;

    #endregion Inspector


    /// <summary>
    /// 當編輯器中有任何改變要傳入明確道連結的這個
    /// </summary>
    [ContextMenu("建立連結")]
    public void SetupInspector()
    {
        Action<UIButton, EventDelegate.Callback> setButtonClick = ( btn, clickEvent ) =>
        {
            // Clearing first keeps repeated runs of the menu command from stacking handlers.
            btn.onClick.Clear();
            EventDelegate.Add( btn.onClick, clickEvent );
        };

        Transform trans;

        trans = transform.FindChild("BtnClose");
        // Unity's object truth test skips missing children, and the field keeps whatever it was
        // linked to before.
        if ((bool)trans)
        {
            BtnClose = trans.GetComponent<UIButton>();
            setButtonClick(BtnClose, OnCloseClick);
        }

        trans = transform.FindChild("BtnChat");
        if ((bool)trans)
        {
            BtnChat = trans.GetComponent<UIButton>();
            setButtonClick(BtnChat, OnChatClick);
        }

        trans = transform.FindChild("BtnOut");
        if ((bool)trans)
        {
            BtnOut = trans.GetComponent<UIButton>();
            setButtonClick(BtnOut, OnRemoveMemberClick);
        }

        trans = transform.FindChild("BtnRemove");
        if ((bool)trans)
        {
            BtnRemove = trans.GetComponent<UIButton>();
            // This starting binding to dismiss is replaced by OnEnable whenever the window is
            // enabled.
            setButtonClick(BtnRemove, OnDismissViceClick);
            var text = trans.FindChild("Text");
            if (text != null)
            {
                // The label under the button's "Text" child is retitled by OnEnable to match the
                // bound action.
                LabelRemove = text.GetComponent<UILabel>();
            }
        }

        trans = transform.FindChild("BtnHandOver");
        if ((bool)trans)
        {
            BtnHandOver = trans.GetComponent<UIButton>();
            setButtonClick(BtnHandOver, OnTransferPresidentClick);
        }

        trans = transform.FindChild("BtnYes");
        if ((bool)trans)
        {
            BtnYes = trans.GetComponent<UIButton>();
            setButtonClick(BtnYes, OnYesClick);
        }

        trans = transform.FindChild("BtnNo");
        if ((bool)trans)
        {
            BtnNo = trans.GetComponent<UIButton>();
            setButtonClick(BtnNo, OnNoClick);
        }

        trans = transform.FindChild("NameText");
        if ((bool)trans)
        {
            NameText = trans.GetComponent<UILabel>();
        }

        trans = transform.FindChild("RankNumberText");
        if ((bool)trans)
        {
            // The child named "RankNumberText" supplies the PlayerLevel label.
            PlayerLevel = trans.GetComponent<UILabel>();
        }

        trans = transform.FindChild("HeroIcon");
        if ((bool)trans)
        {
            PlayerIcon = trans.GetComponent<UITexture>();
        }

    }

    /// <summary>
    /// Callback lists that the opener fills, one for each action. They start empty, so the null
    /// checks in the handlers only matter if a caller assigns null.
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> onCloseEvent = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> onChatEvent = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> onRemoveMemberEvent = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> onDismissViceEvent = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> onAppointViceEvent = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> onTransferPresidentEvent = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> onYesEvent = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> onNoEvent = new List<EventDelegate>();

    /// <summary>
    /// Runs on each activation. Clear removes both the SetupInspector binding and any earlier
    /// OnEnable binding, so exactly one of dismiss or appoint stays attached. With no BtnRemove
    /// linked, nothing changes.
    /// </summary>
    public void OnEnable()
    {
        if (BtnRemove != null)
        {
            BtnRemove.onClick.Clear();

            if (IsVicePresident)
            {
                // 解除副盟主
                GUIModule.SetupText(LabelRemove, TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_DISMISS_VICE_PRESIDENT"));
                EventDelegate.Add(BtnRemove.onClick, OnDismissViceClick);
            }
            else
            {
                // 設定副盟主
                GUIModule.SetupText(LabelRemove, TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_APPOINT_VICE_PRESIDENT"));
                EventDelegate.Add(BtnRemove.onClick, OnAppointViceClick);
            }
        }
    }

    public void OnCloseClick()
    {
        // Hiding happens before the callbacks run, so a listener may reactivate this window, which
        // runs OnEnable again with the current IsVicePresident.
        gameObject.SetActive(false);

        if (onCloseEvent != null)
        {
            EventDelegate.Execute(onCloseEvent);
        }
    }

    public void OnChatClick()
    {
        gameObject.SetActive(false);

        if (onChatEvent != null)
        {
            EventDelegate.Execute(onChatEvent);
        }
    }

    public void OnRemoveMemberClick()
    {
        gameObject.SetActive(false);

        if (onRemoveMemberEvent != null)
        {
            EventDelegate.Execute(onRemoveMemberEvent);
        }
    }

    public void OnDismissViceClick()
    {
        gameObject.SetActive(false);

        if (onDismissViceEvent != null)
        {
            EventDelegate.Execute(onDismissViceEvent);
        }
    }

    public void OnAppointViceClick()
    {
        // SetupInspector never binds this handler; only OnEnable attaches it, when IsVicePresident
        // is false.
        gameObject.SetActive(false);

        if (onAppointViceEvent != null)
        {
            EventDelegate.Execute(onAppointViceEvent);
        }
    }

    public void OnTransferPresidentClick()
    {
        gameObject.SetActive(false);

        if (onTransferPresidentEvent != null)
        {
            EventDelegate.Execute(onTransferPresidentEvent);
        }
    }

    public void OnYesClick()
    {
        // Yes and no follow the same pattern: hide, then run the list the opener supplied.
        gameObject.SetActive(false);

        if (onYesEvent != null)
        {
            EventDelegate.Execute(onYesEvent);
        }
    }

    public void OnNoClick()
    {
        gameObject.SetActive(false);

        if (onNoEvent != null)
        {
            EventDelegate.Execute(onNoEvent);
        }
    }
}
