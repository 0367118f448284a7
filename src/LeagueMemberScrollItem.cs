/*
 * Shows one league member in a scroll list and handles that row's buttons. Show receives a
 * Packet.LeagueMemberInfo, caches it, fills the avatar, level, name, contributions and a relative
 * last-login text, and sets the rank icon. It then picks which buttons to show: leave or disband
 * on the player's own row, and chat or affairs on other rows, depending on the viewer's own league
 * class. The cached data and playerId set by Show are what the chat and avatar click handlers
 * later use. SetupInspector is an editor helper that finds the child widgets by name and binds the
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LeagueMemberScrollItem : ScrollItem
{
    #region 
    /// <summary>
    /// 盟主標示
    /// </summary>
    [Tooltip("盟主標示")]
    public UISprite TitleIcon;
    /// <summary>
    /// 頭像
    /// </summary>
    [Tooltip("頭像")]
    public UITexture MemberIcon;
    /// <summary>
    /// 等級
    /// </summary>
    [Tooltip("等級")]
    public UILabel Level;
    /// <summary>
    /// 名稱
    /// </summary>
    [Tooltip("名稱")]
    public UILabel MemberName;
    /// <summary>
    /// 貢獻度
    /// </summary>
    [Tooltip("貢獻度")]
    public UILabel Contribution;
    /// <summary>
    /// 總貢獻度
    /// </summary>
    [Tooltip("總貢獻度")]
    public UILabel TotalContribution;
    /// <summary>
    /// 登入時間
    /// </summary>
    [Tooltip("登入時間")]
    public UILabel LoginTime;
    /// <summary>
    /// 功能按鈕
    /// </summary>
    [Tooltip("功能按鈕")]
    public UIButton EventBtn;
    /// <summary>
    /// 是自己的項目
    /// </summary>
    [Tooltip("是自己的項目")]
    public bool IsSelf = false;
    /// <summary>
    /// 退出聯盟
    /// </summary>
    [Tooltip("退出聯盟")]
    public UIButton BtnLeave;
    /// <summary>
    /// 解散聯盟
    /// </summary>
    [Tooltip("解散聯盟")]
    public UIButton BtnDisband;
    /// <summary>
    /// 私聊
    /// </summary>
    [Tooltip("私聊")]
    public UIButton BtnChat;
    /// <summary>
    /// 事務
    /// </summary>
    [Tooltip("事務")]
    public UIButton BtnInfo;

    #endregion

    /// <summary>
    /// Set by Show and read by OnLeaderIconClick to open the member's info window.
    /// </summary>
    [HideInInspector]
    public int playerId;

    /// <summary>
    /// Holds the last data passed to Show; OnChatClick reads its nickname, playerId and partnerId.
    /// </summary>
    private Packet.LeagueMemberInfo infoCache;

    /// <summary>
    /// 點選事件綁定
    /// </summary>
    public List<EventDelegate> OnInfoClickEvent = new List<EventDelegate>();

    /// <summary>
    /// 執行顯示
    /// </summary>
    /// <param name="_data"></param>
    protected override void Show(object _data)
    {
        // The cast requires the data to be a LeagueMemberInfo or null. A null entry hides the row
        // and returns before any widget is touched.
        var memberInfo = (Packet.LeagueMemberInfo)_data;
        this.infoCache = memberInfo;

        if (this.infoCache == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.playerId = memberInfo.playerId;

        var dataModule = TeldatiaModuleManager.dataModule;
        // IsSelf is recomputed on every Show by comparing with the logged-in player's id, so the
        // inspector value only matters to SetupInspector.
        this.IsSelf = this.playerId == dataModule.playerService.playerId;

        var partnerData = dataModule.partnerService.GetPartnerDataByID(memberInfo.partnerId);

        GUIModule.SetTexture(this.MemberIcon, partnerData.icon);
        GUIModule.SetupText(this.Level, dataModule.GetGameText("LEAGUE_MEMBER_RANK", memberInfo.lv));
        GUIModule.SetupText(this.MemberName, memberInfo.nickname);
        GUIModule.SetupText(this.Contribution, memberInfo.todayContribution.ToString());
        GUIModule.SetupText(this.TotalContribution, memberInfo.totalContribution.ToString());
        GUIModule.SetupText(this.LoginTime, ChangeLastLoginTimeMsg(memberInfo.lastLoginTime));

        // President and vice president get different crown sprites, and every other class hides
        // the icon.
        if (memberInfo.leagueMemberClass == Packet.LeagueMemberInfo.LeagueMemberClass.PRESIDENT)
        {
            GUIModule.SetSprite(this.TitleIcon, "ImgCrown_001");
        }
        else if (memberInfo.leagueMemberClass == Packet.LeagueMemberInfo.LeagueMemberClass.VICE_PRESIDENT)
        {
            GUIModule.SetSprite(this.TitleIcon, "ImgCrown_002");
        }
        else if (memberInfo.leagueMemberClass == Packet.LeagueMemberInfo.LeagueMemberClass.MEMBER)
        {
            this.TitleIcon.gameObject.SetActive(false);
        }
        else
        {
            this.TitleIcon.gameObject.SetActive(false);
        }

        // On the player's own row, chat and affairs are hidden. A president can only disband, and
        // any other class can only leave.
        if (this.IsSelf)
        {
            this.BtnChat.gameObject.SetActive(false);
            this.BtnInfo.gameObject.SetActive(false);
            if (memberInfo.leagueMemberClass == Packet.LeagueMemberInfo.LeagueMemberClass.PRESIDENT)
            {
                this.BtnDisband.gameObject.SetActive(true);
                this.BtnLeave.gameObject.SetActive(false);
            }
            else
            {
                this.BtnDisband.gameObject.SetActive(false);
                this.BtnLeave.gameObject.SetActive(true);
            }
        }
        else
        {
            this.BtnDisband.gameObject.SetActive(false);
            this.BtnLeave.gameObject.SetActive(false);
            // On other rows the choice depends on the viewer's class. A NORMAL viewer gets chat
            // only. A VICE_PRESIDENT viewer gets chat on president and vice-president rows and
            // affairs on the rest. Every other viewer class gets affairs only.
            var myIdentityClass = TeldatiaModuleManager.dataModule.leagueService.SelfClass;
            if (myIdentityClass == Packet.LeagueMemberInfo.LeagueMemberClass.NORMAL)
            {
                this.BtnChat.gameObject.SetActive(true);
                this.BtnInfo.gameObject.SetActive(false);
            }
            else
            {
                if (myIdentityClass == Packet.LeagueMemberInfo.LeagueMemberClass.VICE_PRESIDENT)
                {
                    if (memberInfo.leagueMemberClass == Packet.LeagueMemberInfo.LeagueMemberClass.PRESIDENT ||
                        memberInfo.leagueMemberClass == Packet.LeagueMemberInfo.LeagueMemberClass.VICE_PRESIDENT)
                    {
                        this.BtnChat.gameObject.SetActive(true);
                        this.BtnInfo.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.BtnChat.gameObject.SetActive(false);
                        this.BtnInfo.gameObject.SetActive(true);
                    }
                }
                else
                {
                    this.BtnChat.gameObject.SetActive(false);
                    this.BtnInfo.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 時間
    /// </summary>
    /// <param name="loginTime"></param>
    /// <returns></returns>
    public string ChangeLastLoginTimeMsg(long loginTime)
    {
        var dataModule = TeldatiaModuleManager.dataModule;

        // Elapsed time is the time module's current time minus the login timestamp converted to
        // local time.
        TimeSpan nowTime = TeldatiaModuleManager.timeModule.Now - TeldatiaModuleManager.timeModule.ConvertToLocalTime(loginTime);

        // Each band uses the component that matches its unit. For example, 90 minutes gives
        // TotalHours 1.5, falls into the day band, and shows Hours 1; 30 hours shows Days 1; 45
        // minutes shows Minutes 45.
        if (nowTime.TotalMinutes <= 1)
        {
            return dataModule.GetGameText("LEAGUE_LOGIN_SECOND");//1分鐘內更新
        }

        else if (nowTime.TotalHours <= 1)
        {
            return dataModule.GetGameText("LEAGUE_LOGIN_MINUTE", nowTime.Minutes);//X分鐘前
        }

        else if (nowTime.TotalDays <= 1)
        {
            return dataModule.GetGameText("LEAGUE_LOGIN_HOUR", nowTime.Hours);//X小時前
        }

        else
        {
            return dataModule.GetGameText("LEAGUE_LOGIN_DAY", nowTime.Days);//X日前
        }
    }

    /// <summary>
    /// 退出聯盟
    /// </summary>
    public void OnLeaveLeagueClick()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        // Leaving is allowed only when the service reports NOT_IN_BATTLE; any other reason is
        // passed to LeagueView for a message, and nothing happens if no LeagueView instance
        // exists.
        LeagueService.CanNotDoReasonInLeagueBattle leagueState = dataModule.leagueService.CanLeaveLeague();
        if (leagueState == LeagueService.CanNotDoReasonInLeagueBattle.NOT_IN_BATTLE)
        {
            LeagueMemberWindow.Inst.ShowExitWindow();
        }
        else if (LeagueView.Inst != null)
        {
            LeagueView.Inst.ShowCannotDoMessageWhenBattle(leagueState);
        }
    }

    /// <summary>
    /// 解散聯盟
    /// </summary>
    public void OnDisbandClick()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        // Disbanding uses the same gate, with the reason coming from CanDisbandLeague.
        LeagueService.CanNotDoReasonInLeagueBattle leagueState = dataModule.leagueService.CanDisbandLeague();
        if (leagueState == LeagueService.CanNotDoReasonInLeagueBattle.NOT_IN_BATTLE)
        {
            LeagueMemberWindow.Inst.ShowDisbandWindow();
        }
        else if (LeagueView.Inst != null)
        {
            LeagueView.Inst.ShowCannotDoMessageWhenBattle(leagueState);
        }
    }  

    /// <summary>
    /// 內容按鈕
    /// </summary>
    public void OnInfoClick()
    {
        if (this.OnInfoClickEvent != null)
        {
            // Runs every listener added to OnInfoClickEvent; the row itself takes no further
            // action.
            EventDelegate.Execute(this.OnInfoClickEvent);
        }
    }

    /// <summary>
    /// 聊天按鈕
    /// </summary>
    public void OnChatClick()
    {
        // Opens the chat first, then sets the private-chat target from infoCache, so Show must
        // have been called with non-null data.
        LeagueView.Inst.ChatBtn.OnChatClick();
        LeagueView.Inst.ChatBtn.SetupPrivateChat(infoCache.nickname, infoCache.playerId, infoCache.partnerId);
    }

    public void OnLeaderIconClick()
    {
        // Uses the playerId stored by Show; null is passed as the second argument.
        FriendInfoWindow.OpenByResources(this.playerId, null);
    }

    /// <summary>
    /// Editor-only binding: the label and icon children are found by their names. Which buttons are
    /// looked up and bound depends on the inspector value of IsSelf: leave and disband on the
    /// own-row prefab, affairs and chat otherwise.
    /// </summary>
    [ContextMenu("建立連結")]
    public void SetupInspector()
    {
        this.TitleIcon = this.transform.FindChild("Titleicon").gameObject.GetComponent<UISprite>();
        this.MemberIcon = this.transform.FindChild("HeroIcon").gameObject.GetComponent<UITexture>();
        this.Level = this.transform.FindChild("LvText").gameObject.GetComponent<UILabel>();
        this.MemberName = this.transform.FindChild("NameText").gameObject.GetComponent<UILabel>();
        this.Contribution = this.transform.FindChild("TodayNumberText").gameObject.GetComponent<UILabel>();
        this.TotalContribution = this.transform.FindChild("TotalNumberText").gameObject.GetComponent<UILabel>();
        this.LoginTime = this.transform.FindChild("LoginTimeText").gameObject.GetComponent<UILabel>();

        // 設定按鈕
        Action<UIButton, EventDelegate.Callback> setBtn = (btn, clickEvent) =>
        {
            if (btn == null) return;

            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        if (this.IsSelf)
        {
            this.BtnLeave = this.transform.FindChild("BtnOut").gameObject.GetComponent<UIButton>();
            setBtn(this.BtnLeave, this.OnLeaveLeagueClick);

            this.BtnDisband = this.transform.FindChild("BtnDisband").gameObject.GetComponent<UIButton>();
            setBtn(this.BtnDisband, this.OnDisbandClick);
        }
        else
        {
            this.BtnInfo = this.transform.FindChild("BtnInfo").gameObject.GetComponent<UIButton>();
            setBtn(this.BtnInfo, this.OnInfoClick);

            this.BtnChat = this.transform.FindChild("BtnChat").gameObject.GetComponent<UIButton>();
            setBtn(this.BtnChat, this.OnChatClick);
        }
    }
}
