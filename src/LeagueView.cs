/*
 * Drives the league home screen. On initialization it blanks the info labels, then does one of two
 * things. A player with no league gets the menus hidden and the not-joined window shown. A member
 * waits for the league service, which calls back and fills the screen when it answers 0.
 * UpdateData redraws labels, hint icons, building effects and officer-only buttons from the
 * service, and it also runs whenever the service raises the homepage event registered in
 * Initialize. Each frame, Update recomputes the feast labels and the territory-war message and
 * countdown. Click handlers close chat before opening panels, child views or messages.
 * SetupInspector wires fields and buttons by child names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

/// <summary>
/// 聯盟主畫面
/// </summary>
public class LeagueView : View
{
    /// <summary>
    /// Points at the running view from Initialize until OverrideOnDestroy sets it back to null.
    /// </summary>
    public static LeagueView Inst;

    #region 自訂編輯器
    //可於inspector進行調整物件位置

    [Tooltip("返回按鈕")]
    public UIButton BackBtn;

    [Tooltip("回首頁按鈕")]
    public UIButton HomeBtn;

    [Tooltip("拖曳用ScrollView")]
    public UIScrollView ScrollView;

    [Tooltip("場景內容")]
    public GameObject Entrance;

    [Tooltip("女神像")]
    public GameObject Goddess;

    [Tooltip("可膜拜時特效")]
    public GameObject CanWorshipEffect;

    [Tooltip("膜拜")]
    public UIButton LeagueWorshipBtn;

    [Tooltip("膜拜已結束特效")]
    public GameObject WorshipFinishedEffect;

    [Tooltip("可膜拜時粒子特效")]
    public GameObject WorshipParticle;

    [Tooltip("boss戰")]
    public GameObject BossBattle;

    [Tooltip("boss戰特效")]
    public GameObject BossBattleEffect;

    [Tooltip("Boss戰")]
    public UIButton LeagueBossWarBtn;

    [Tooltip("領地戰")]
    public GameObject LeagueBattle;

    /// <summary>
    /// Update switches LeagueBattleEffect and LeagueBattleNoEffect as a pair, so in each of its
    /// branches exactly one of them ends up active.
    /// </summary>
    [Tooltip("領地戰開戰狀態")]
    public GameObject LeagueBattleEffect;

    [Tooltip("領地戰未開戰狀態")]
    public GameObject LeagueBattleNoEffect;

    [Tooltip("領地戰未開戰標題")]
    public GameObject LeagueBattleNoTitle;

    [Tooltip("領地戰")]
    public UIButton LeagueLeagueBattleBtn;

    [Tooltip("領地戰粒子")]
    public GameObject LeagueBattleParticle;

    [Tooltip("領地戰時間")]
    public GameObject LeagueBattleTime;

    [Tooltip("領地戰時間文字")]
    public UILabel LeagueBattleTimeString;

    [Tooltip("領地戰訊息")]
    public UILabel LeagueBattleMessage;

    [Tooltip("任務")]
    public GameObject Mission;

    [Tooltip("任務特效")]
    public GameObject MissionEffect;

    [Tooltip("任務不可執行特效")]
    public GameObject MissionNoEffect;

    [Tooltip("任務")]
    public UIButton LeagueMissionBtn;

    [Tooltip("任務粒子")]
    public GameObject MissionParticle;

    [Tooltip("研究院")]
    public GameObject Research;

    [Tooltip("研究院特效")]
    public GameObject ResearchEffect;

    [Tooltip("研究院")]
    public UIButton LeagueResearchBtn;

    [Tooltip("研究院粒子")]
    public GameObject ResearchParticle;

    [Tooltip("饗宴")]
    public GameObject Feast;
    /// <summary>
    /// OnFeastClick activates this object and then reads its LeagueFoodView component.
    /// SetupInspector does not look it up, so it has to be assigned in the inspector.
    /// </summary>
    public GameObject LeagueFoodGameObject;

    [Tooltip("饗宴特效")]
    public GameObject FeastEffect;

    [Tooltip("饗宴")]
    public UIButton LeagueFeastBtn;

    /// <summary>
    /// The four feast labels split the states. Label 1 holds the countdown while the feast runs.
    /// Label 2 holds status text: closed, insufficient funds, not open yet, or the opening hour.
    /// Label 3 shows once the end time has passed. Label 4 shows after the player has finished
    /// eating.
    /// </summary>
    [Tooltip("饗宴狀態")]
    public UILabel LeagueFeastTimeText_1;

    [Tooltip("饗宴狀態")]
    public UILabel LeagueFeastTimeText_2;

    [Tooltip("饗宴狀態")]
    public UILabel LeagueFeastTimeText_3;

    [Tooltip("饗宴狀態")]
    public UILabel LeagueFeastTimeText_4;

    [Tooltip("饗宴粒子")]
    public GameObject FeastParticle;

    public bool m_LeagueFeastStatic = false;
    public DateTime EndTime;

    [Tooltip("等級")]
    public UILabel Level;

    [Tooltip("名稱")]
    public UILabel LeagueName;

    [Tooltip("ID")]
    public UILabel ID;

    [Tooltip("人數")]
    public UILabel MemberCount;

    [Tooltip("簡介")]
    public UILabel Announcement;

    [Tooltip("首頁上方聯盟基金")]
    public GameObject TopOneFoundation;

    [Tooltip("事件")]
    public UIButton LeagueEventBtn;

    [Tooltip("事件驚嘆號")]
    public GameObject LeagueEventHint;

    [Tooltip("管理")]
    public UIButton LeagueManagerBtn;

    [Tooltip("成員")]
    public UIButton LeagueMemberBtn;

    [Tooltip("申請")]
    public UIButton LeagueAskJoinBtn;

    [Tooltip("申請驚嘆號")]
    public GameObject LeagueAskJoinHint;

    [Tooltip("商店")]
    public UIButton LeagueStoreBtn;

    [Tooltip("聊天按鈕")]
    public LeagueChatController ChatBtn;

    [Tooltip("下方按鈕列表")]
    public GameObject ButtomMenu;

    [Tooltip("下方按鈕排版用Grid")]
    public UIGrid ButtomGrid;

    [Tooltip("事件畫面")]
    public GameObject EventGameObject;

    [Tooltip("管理畫面")]
    public GameObject Management;

    [Tooltip("成員")]
    public GameObject Members;

    [Tooltip("入盟申請")]
    public GameObject AskJoinLists;

    [Tooltip("其他聯盟")]
    public GameObject OtherLeague;

    [Tooltip("未加入聯盟時進入的提示")]
    public GameObject JoinYetWindow;

    #endregion

    /// <summary>
    /// 改變時間秒數，如果沒變化就不重置
    /// </summary>
    private int changeTimeSeconds = -1;

    private ILeagueService leagueServiceCache;

    private string ManagementName = "Management";
    private string OtherLeagueName = string.Empty;

    /// <summary>
    /// Fetches the service from dataModule on the first read and reuses it after that.
    /// OverrideOnDestroy clears the cache, so a read after destruction would look the service up
    /// again.
    /// </summary>
    private ILeagueService leagueService
    {
        get
        {
            if (leagueServiceCache == null)
            {
                leagueServiceCache = dataModule.leagueService;
            }
            return leagueServiceCache;
        }
    }

    #region Initialization

    public override IEnumerator Initialize(object param)
    {
        Inst = this;

        // Blanks the five info labels first, so nothing is shown in them before the service
        // answers.
        ClearData();

        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_league", false);

        // Without a league no info request is made, so the loading overlay is closed here instead
        // of in OnGetInfoReady.
        if (!leagueService.IsAlreadyJoin())
        {
            JoinYetRoutine();
            LoadingAnimation.Close();
        }
        else
        {
            leagueService.GetInfoReady(OnGetInfoReady);
        }

        // Registered in both branches, so the service can call UpdateData later even for a player
        // who entered without a league.
        TeldatiaModuleManager.dataModule.leagueService.RegisterUpdateHomepageEvent(UpdateData);

        // Waits for the base initialization, run on the ViewManager's coroutine runner, before
        // this coroutine finishes.
        yield return ViewManager.Inst.StartCoroutine(base.Initialize(param));
    }

    protected override IEnumerator OnStart(object param)
    {
        // Clears the current child id, so no child view is recorded as open when the screen
        // starts.
        ViewManager.ChangeCurrentChildId(string.Empty);

        yield break;
    }

    /// <summary>
    /// Repeats the member branch of Initialize. OnGetInfoReady then fills the screen and closes the
    /// loading overlay.
    /// </summary>
    public void OnCreateSuccess()
    {
        leagueService.GetInfoReady(OnGetInfoReady);
    }

    #endregion

    /// <summary>
    /// Calls View.PrevChildView with null and then UpdateData, so labels and effects are redrawn on
    /// return. SetupInspector binds BackBtn to this method.
    /// </summary>
    public override void OnBack()
    {
        View.PrevChildView(null);
        UpdateData();

    }

    /// <summary>
    /// Handles three outcomes. Code 0 fills the screen and hooks the feast events. GetInfoNotJoin
    /// shows a message whose confirm returns to the homepage. Any other code shows an error window
    /// carrying that code, which also returns to the homepage. Every branch closes the loading
    /// overlay.
    /// </summary>
    private void OnGetInfoReady(int errorCode)
    {
        if (errorCode == 0)
        {
            UpdateData();
            // The feast open and use handlers are registered only after a successful load, and
            // OverrideOnDestroy removes them.
            leagueService.RegisterFeastOpenEvent(OnFeastOpen);
            leagueService.RegisterFeastUseEvent(OnFeastClose);
            LoadingAnimation.Close();
        }
        else if (errorCode == (int)LeagueService.ErrorCodeNumber.GetInfoNotJoin)
        {
            NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("LEAGUE_ALREADY_NOT_JOIN"), false, delegate
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            }, string.Empty, false);
            LoadingAnimation.Close();
        }
        else
        {
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_ERROR"), errorCode, false, delegate
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            }, string.Empty, false);
            LoadingAnimation.Close();
        }
    }
    /// <summary>
    /// C# 該饗宴目前狀態
    /// </summary>
    private void setNowLeagueFeastStatic()
    {
        // Checks states in a fixed priority and returns on the first match. In order:
        // IsFeastTimeOpenYet true, finished eating, now past FeastEndedTime, now past
        // FeastStartTime, and otherwise the schedule text. Because of this order, a player who has
        // finished eating sees label 4 even before the end time. Each toggle checks
        // isActiveAndEnabled first, so SetActive runs only on a change.
        if (this.dataModule.leagueService.IsFeastTimeOpenYet)
        {
            if (this.LeagueFeastTimeText_1.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_1.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_2.isActiveAndEnabled == false)
            {
                this.LeagueFeastTimeText_2.gameObject.SetActive(true);
            }

            if (this.LeagueFeastTimeText_3.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_3.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_4.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_4.gameObject.SetActive(false);
            }

            // In this branch only label 2 is visible. Its text depends on
            // IsFeastFoundationNotEnough: the insufficient-funds text when true, the closed text
            // otherwise.
            if (this.dataModule.leagueService.IsFeastFoundationNotEnough == true)
            {
                this.LeagueFeastTimeText_2.text = this.dataModule.GetGameText("LEAGUE_MONEY_INSUFFICIENT");
            }
            else
            {
                this.LeagueFeastTimeText_2.text = this.dataModule.GetGameText("LEAGUE_FEAST_CLOSED");
            }
            return;
        }

        if (this.dataModule.leagueService.HadFinishedEating == true)
        {
            if (this.LeagueFeastTimeText_1.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_1.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_2.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_2.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_3.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_3.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_4.isActiveAndEnabled == false)
            {
                this.LeagueFeastTimeText_4.gameObject.SetActive(true);
            }

            return;
        }

        // DateTime.Compare is positive only when Now is strictly later. At exactly FeastEndedTime
        // this branch is skipped, and the countdown branch shows zero left.
        if (DateTime.Compare(TeldatiaModuleManager.timeModule.Now, TeldatiaModuleManager.dataModule.leagueService.FeastEndedTime) > 0)
        {
            if (this.LeagueFeastTimeText_1.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_1.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_2.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_2.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_4.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_4.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_3.isActiveAndEnabled == false)
            {
                this.LeagueFeastTimeText_3.gameObject.SetActive(true);
            }
            return;
        }

        if (DateTime.Compare(TeldatiaModuleManager.timeModule.Now, TeldatiaModuleManager.dataModule.leagueService.FeastStartTime) > 0)
        {
            if (this.LeagueFeastTimeText_2.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_2.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_3.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_3.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_4.isActiveAndEnabled == true)
            {
                this.LeagueFeastTimeText_4.gameObject.SetActive(false);
            }

            if (this.LeagueFeastTimeText_1.isActiveAndEnabled == false)
            {
                this.LeagueFeastTimeText_1.gameObject.SetActive(true);
            }

            // Reaching here means start < now <= end, so the span is never negative. Example: end
            // 20:00:00 and now 18:35:10 give 1:24:50, passed as hours 1, minutes 24, seconds 50.
            TimeSpan leftTime = this.dataModule.leagueService.FeastEndedTime.Subtract(TeldatiaModuleManager.timeModule.Now);

            // changeTimeSeconds caches the last seconds value shown, so the text is rebuilt about
            // once a second rather than every frame. Its starting value of -1 never equals a
            // seconds value of 0 to 59, so the first pass always writes.
            if (this.changeTimeSeconds != leftTime.Seconds)
            {
                if (this.LeagueFeastTimeText_1.isActiveAndEnabled == false)
                {
                    this.LeagueFeastTimeText_1.gameObject.SetActive(true);
                }

                this.LeagueFeastTimeText_1.text = this.dataModule.GetGameText("LEAGUE_RECIPROCAL", leftTime.Hours, leftTime.Minutes, leftTime.Seconds);
                this.changeTimeSeconds = leftTime.Seconds;
            }

            return;
        }

        if (this.LeagueFeastTimeText_1.isActiveAndEnabled == true)
        {
            this.LeagueFeastTimeText_1.gameObject.SetActive(false);
        }

        if (this.LeagueFeastTimeText_2.isActiveAndEnabled == false)
        {
            this.LeagueFeastTimeText_2.gameObject.SetActive(true);
        }

        if (this.LeagueFeastTimeText_3.isActiveAndEnabled == true)
        {
            this.LeagueFeastTimeText_3.gameObject.SetActive(false);
        }

        if (this.LeagueFeastTimeText_4.isActiveAndEnabled == true)
        {
            this.LeagueFeastTimeText_4.gameObject.SetActive(false);
        }

        // Only the hour of FeastStartTime is used. An hour of 0 skips the lookup and shows the
        // closed text.
        int initiateTimeToday = this.dataModule.leagueService.FeastStartTime.Hour;

        if (initiateTimeToday > 0)
        {
            // Example with a start hour of 20: if a data row exists and Foundation is at least
            // feastOpen, label 2 reads the open-today text filled with 20. Below feastOpen it
            // shows insufficient funds, and with no row it shows the not-open-yet text.
            LeagueFeastData data = this.dataModule.leagueService.getLeagueFeastDataNow();

            if (data != null)
            {
                if (this.dataModule.leagueService.Foundation >= data.feastOpen)
                {
                    this.LeagueFeastTimeText_2.text = this.dataModule.GetGameText("LEAGUE_FEAST_OPEN_TIME_TODAY", initiateTimeToday);
                }
                else
                {
                    this.LeagueFeastTimeText_2.text = this.dataModule.GetGameText("LEAGUE_MONEY_INSUFFICIENT");
                }
            }
            else
            {
                this.LeagueFeastTimeText_2.text = this.dataModule.GetGameText("LEAGUE_FEAST_OPEN_YET");
            }
        }
        else
        {
            this.LeagueFeastTimeText_2.text = this.dataModule.GetGameText("LEAGUE_FEAST_CLOSED");
        }
    }

    /// <summary>
    /// Runs every frame the view is enabled. It first refreshes the feast labels, then the
    /// territory-war entrance. When the war system is Ready, it shows the title, a message for the
    /// join state or phase, and a countdown. In any other state it hides the title and timer and
    /// shows the idle art.
    /// </summary>
    private void Update()
    {
        setNowLeagueFeastStatic();

        ISystemIdService sysIDData = dataModule.systemIdService;
        if (sysIDData.GetSystemOpenState(SystemIdEnum.LEAGUE_TERRITORY_WAR) == SystemIdService.SystemOpenState.Ready)
        {
            LeagueBattleNoTitle.SetActive(true);

            // When not joined only the message changes; the two effect objects keep whatever state
            // they last had.
            if (!leagueService.IsJoinBattle)
            {
                LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_UNJOIN");
            }
            else
            {
                // Only these four phases change the message and effects. Any other value leaves
                // the previous text and effect state in place.
                switch (leagueService.BattleTimeState)
                {
                    case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Fight:
                        LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_FIGHTING");
                        LeagueBattleEffect.SetActive(true);
                        LeagueBattleNoEffect.SetActive(false);
                        break;

                    case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Join:
                        LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_JOINED");
                        LeagueBattleEffect.SetActive(false);
                        LeagueBattleNoEffect.SetActive(true);
                        break;

                    case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Over:
                        LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_FINISHED");
                        LeagueBattleEffect.SetActive(false);
                        LeagueBattleNoEffect.SetActive(true);
                        break;

                    case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Pair:
                        LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_PAIRING");
                        LeagueBattleEffect.SetActive(false);
                        LeagueBattleNoEffect.SetActive(true);
                        break;
                }
            }

            if (LeagueBattleTime != null)
            {
                LeagueBattleTime.SetActive(true);

                TimeSpan timeLeft = leagueService.LeagueBattleTimeSpan();
                // A negative span hides the timer and returns. Since this is the last step of
                // Update, nothing else is skipped.
                if (timeLeft.Ticks < 0)
                {
                    LeagueBattleTime.SetActive(false);
                    return;
                }

                // With a day or more left, the day format gets days, hours and minutes: 1 day
                // 3:20:15 passes 1, 3, 20. Under a day it gets hours, minutes and seconds: 3:20:15
                // passes 3, 20, 15.
                if (timeLeft.Days > 0)
                {
                    LeagueBattleTimeString.text = dataModule.GetGameText("LEAGUE_BATTLE_TIME_FORMAT_DAY", timeLeft.Days, timeLeft.Hours, timeLeft.Minutes);
                }
                else
                {
                    LeagueBattleTimeString.text = dataModule.GetGameText("LEAGUE_BATTLE_TIME_FORMAT_SECOND", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
                }
            }
        }
        else
        {
            LeagueBattleEffect.SetActive(false);
            LeagueBattleNoEffect.SetActive(true);
            if (LeagueBattleNoTitle != null)
            {
                LeagueBattleNoTitle.SetActive(false);
            }
            if (LeagueBattleTime != null)
            {
                LeagueBattleTime.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Removes the feast open and use handlers added in OnGetInfoReady and calls ExitView on the
    /// service. It then drops the cached service and the static Inst.
    /// </summary>
    protected override void OverrideOnDestroy()
    {
        leagueService.RemoveFeastOpenEvent();
        leagueService.RemoveFeastUseEvent();
        leagueService.ExitView();
        leagueServiceCache = null;
        Inst = null;
    }

    /// <summary>
    /// Redraws the home screen from the service. It restores what JoinYetRoutine hid, then updates
    /// hints, feast labels, info labels, building effects and the officer-only buttons. Calls come
    /// from a successful info load, from OnBack and from the service's homepage event.
    /// </summary>
    public void UpdateData()
    {
        // The activeInHierarchy checks skip SetActive when these objects are already visible.
        if (!ButtomMenu.activeInHierarchy)
        {
            ButtomMenu.SetActive(true);
        }

        if (!Entrance.activeInHierarchy)
        {
            Entrance.SetActive(true);
        }

        if (!ChatBtn.gameObject.activeInHierarchy)
        {
            ChatBtn.gameObject.SetActive(true);
        }

        // The hint icons follow the service's new-event and new-application flags on every
        // refresh.
        LeagueEventHint.SetActive(leagueService.HasNewEventLog);
        LeagueAskJoinHint.SetActive(leagueService.HasNewAskJoin);

        setNowLeagueFeastStatic();

        GUIModule.SetupText(Level, dataModule.GetGameText("LEAGUE_LEVEL_FORMAT", leagueService.LeagueLevel));
        GUIModule.SetupText(LeagueName, leagueService.LeagueName);
        GUIModule.SetupText(ID, dataModule.GetGameText("LEAGUE_ID_FORMAT", leagueService.LeagueId));
        // The member count is shown against the member cap of the current level row. With no row,
        // the label keeps its previous text.
        LeagueLevelData leagueLevelNow = leagueService.GetLevelDataNow();
        if (leagueLevelNow != null)
        {
            GUIModule.SetupText(MemberCount, dataModule.GetGameText("LEAGUE_MEMBER_COUNT", leagueService.MemberCount, leagueLevelNow.members));
        }
        GUIModule.SetupText(Announcement, leagueService.Announcement);

        if (ButtomMenu != null)
        {
            ButtomMenu.SetActive(true);
        }

        // Exactly one of the two worship effects is active, chosen by CanWorship.
        bool isOpenWorship = leagueService.CanWorship();
        CanWorshipEffect.SetActive(isOpenWorship);
        WorshipFinishedEffect.SetActive(!isOpenWorship);

        // Exactly one of MissionEffect and MissionNoEffect is active, chosen by CanExecuteTask.
        if (leagueService.CanExecuteTask())
        {
            MissionEffect.SetActive(true);
            MissionNoEffect.SetActive(false);
        }
        else
        {
            MissionEffect.SetActive(false);
            MissionNoEffect.SetActive(true);
        }

        bool isResearchOpen = leagueService.CanResearch();
        ResearchEffect.SetActive(isResearchOpen);
        FeastEffect.SetActive(leagueService.IsFeastCanUsed);

        //一般成員不可看到管理與入盟申請
        if (leagueService.SelfClass == LeagueMemberInfo.LeagueMemberClass.PRESIDENT || leagueService.SelfClass == LeagueMemberInfo.LeagueMemberClass.VICE_PRESIDENT)
        {
            // Presidents and vice presidents get both buttons, and everyone else loses them.
            // Reposition runs in both branches, so the grid re-lays the bottom menu after buttons
            // are shown or hidden.
            LeagueManagerBtn.gameObject.SetActive(true);
            LeagueAskJoinBtn.gameObject.SetActive(true);
            ButtomGrid.Reposition();
        }
        else
        {
            LeagueManagerBtn.gameObject.SetActive(false);
            LeagueAskJoinBtn.gameObject.SetActive(false);
            ButtomGrid.Reposition();
        }
    }

    /// <summary>
    /// Hides the menu, entrance and chat, leaving only the not-joined window. UpdateData turns all
    /// three back on once league data arrives.
    /// </summary>
    private void JoinYetRoutine()
    {
        ButtomMenu.SetActive(false);
        Entrance.SetActive(false);
        ChatBtn.gameObject.SetActive(false);
        ShowJoinYetMessage();
    }

    void ShowJoinYetMessage()
    {
        // JoinYetWindow is null-checked, so an unassigned window just shows nothing.
        if (JoinYetWindow != null)
        {
            JoinYetWindow.SetActive(true);
        }
    }

    private void UpdateFeastState()
    {
    }

    //清除無api時寫死的資料
    private void ClearData()
    {
        // Blanks the same five labels that UpdateData fills.
        GUIModule.SetupText(Level, string.Empty);
        GUIModule.SetupText(LeagueName, string.Empty);
        GUIModule.SetupText(ID, string.Empty);
        GUIModule.SetupText(MemberCount, string.Empty);
        GUIModule.SetupText(Announcement, string.Empty);
    }

    /// <summary>
    /// Like the other panel openers, this closes chat and hides the building particles before
    /// activating its panel object.
    /// </summary>
    public void OnLeagueEventClick()
    {
        ChatBtn.CloseChatWindow();

        UpdateParticleState(false);

        EventGameObject.SetActive(true);
    }

    /// <summary>
    /// UpdateData already hides this button for non-officers. This handler still checks SelfClass
    /// and shows a no-permission message to a NORMAL member instead of opening Management.
    /// </summary>
    public void OnLeagueManagerClick()
    {
        ChatBtn.CloseChatWindow();

        UpdateParticleState(false);

        if (dataModule.leagueService.SelfClass == LeagueMemberInfo.LeagueMemberClass.NORMAL)
        {
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, dataModule.GetGameText("LEAGUE_NO_POWER"), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
        }
        else
        {
            Management.SetActive(true);
        }
    }

    public void OnMemberClick()
    {
        ChatBtn.CloseChatWindow();

        UpdateParticleState(false);

        Members.SetActive(true);
    }

    public void OnAskJoinClick()
    {
        ChatBtn.CloseChatWindow();

        UpdateParticleState(false);

        AskJoinLists.SetActive(true);
    }

    public void OnStoreClick()
    {
        ChatBtn.CloseChatWindow();

        TeldatiaModuleManager.guiModule.ChangeViewToStorePane(Store.StoreType.Guild);
    }

    /// <summary>
    /// First blocks leagues below the territory-war level read from parameter data. Otherwise, if
    /// the cross-server war is closed, it calls errorAction(0) directly to enter the battle view.
    /// If not, it logs in to the battle server first, and errorAction receives that result: 0
    /// enters, any other code is only logged.
    /// </summary>
    public void OnLeagueBattleClick()
    {
        long openBattleNeedLevel = ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_TERRITORYWAR);
        // Example: with a required level of 5, a level 4 league gets the need-level message and
        // the method returns.
        if (dataModule.leagueService.LeagueLevel < openBattleNeedLevel)
        {
            NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_BATTLE_TITLE"), dataModule.GetGameText("LEAGUE_BATTLE_NEED_LEVEL"), true, null, string.Empty, false);
            return;
        }
        Action<int> errorAction = delegate(int errorCode)
        {
            if (errorCode == 0)
            {
                ChatBtn.CloseChatWindow();
                TeldatiaModuleManager.guiModule.ChangeViewToLeagueBattleSystem();
            }
            else TeldatiaDebug.Log("切換伺服器失敗 : " + errorCode);
        };
        if (TeldatiaModuleManager.dataModule.systemIdService.IsServerClosed(SystemIdEnum.LEAGUE_TERRITORY_WAR_CROSS))
            errorAction(0);
        else
        {
            TeldatiaModuleManager.networkModule.LoginToBattlerServer(errorAction);
        }
    }

    public void OnBossWarClick()
    {
        ChatBtn.CloseChatWindow();
    }

    /// <summary>
    /// Uses a local dataModule fetched from the module manager, which shadows the inherited one,
    /// and shows the system-locked message at Depth500.
    /// </summary>
    public void OnSystemNoReady()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        MessageWindow.OpenByResources(MessageWindowTypeEnum.X, dataModule.GetGameText("SYSTEM_LOCKED_TITLE"), dataModule.GetGameText("SYSTEM_LOCKED_WINDOW_TITLE"), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
    }

    /// <summary>
    /// Opens the child view named Goddess. SetupInspector binds LeagueWorshipBtn to this method.
    /// </summary>
    public void OnWorshipClick()
    {
        ChatBtn.CloseChatWindow();

        View.OpenChild("Goddess", null, null);
    }

    /// <summary>
    /// The check is &gt;=, so a level 3 league with a required 3 opens the Buff child view. A lower
    /// level gets a message that names the required level.
    /// </summary>
    public void OnResearchClick()
    {
        ChatBtn.CloseChatWindow();

        if (leagueService.LeagueLevel >= ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_RESEARCH))
        {
            View.OpenChild("Buff", null, null);
        }
        else
        {
            NewMessageWindow.Basic(
            dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
            dataModule.GetGameText("LEAGUELV_INSUFFICIENT_FOR_RESEARCH", ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_RESEARCH)), true, null, string.Empty, false);

        }
    }

    /// <summary>
    /// Uses the same gate with the mission level. The refusal text is built with string.Format over
    /// the game text and shown through MessageWindow rather than NewMessageWindow.
    /// </summary>
    public void OnMissionClick()
    {
        ChatBtn.CloseChatWindow();

        if (leagueService.LeagueLevel >= ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_MISSION))
        {
            View.OpenChild("Mission", null, null);
        }
        else
        {
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, string.Format(TeldatiaModuleManager.dataModule.GetGameText("LEAGUELV_INSUFFICIENT_FOR_MISSION"), ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_MISSION)), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
        }
    }

    /// <summary>
    /// After the level gate, activates the food panel and then asks its LeagueFoodView to check the
    /// feast state. The component must be on LeagueFoodGameObject, or GetComponent returns null.
    /// </summary>
    public void OnFeastClick()
    {
        ChatBtn.CloseChatWindow();

        if (leagueService.LeagueLevel >= ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_FEAST))
        {
            LeagueFoodGameObject.SetActive(true);
            LeagueFoodView foodView = LeagueFoodGameObject.GetComponent<LeagueFoodView>();
            foodView.OnCheckFoodStatic();
        }
        else
        {
            NewMessageWindow.Basic(
            dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
            dataModule.GetGameText("LEAGUELV_INSUFFICIENT_FOR_FEAST", ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_FEAST)), true, null, string.Empty, false);
        }
    }

    #region Feast

    /// <summary>
    /// Raised by the service's feast-open event. It recomputes the feast labels from service state.
    /// </summary>
    public void OnFeastOpen(long i_EndTime)
    {
        setNowLeagueFeastStatic();
    }

    /// <summary>
    /// Registered as the feast-use handler. It switches straight to label 3 and hides the
    /// countdown. The next Update still recomputes all four labels from service state.
    /// </summary>
    public void OnFeastClose(long i_EndTime)
    {
        m_LeagueFeastStatic = false;
        EndTime = DateTime.MinValue;
        this.LeagueFeastTimeText_1.gameObject.SetActive(false);
        this.LeagueFeastTimeText_3.gameObject.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Sets the four building particle objects to bShow and skips any that are unassigned.
    /// FeastParticle is not among them.
    /// </summary>
    public void UpdateParticleState(bool bShow = true)
    {
        ILeagueService data = dataModule.leagueService;
        if (this.LeagueBattleParticle != null) this.LeagueBattleParticle.SetActive(bShow);
        if (this.WorshipParticle != null) this.WorshipParticle.SetActive(bShow);
        if (this.ResearchParticle != null) this.ResearchParticle.SetActive(bShow);
        if (this.MissionParticle != null) this.MissionParticle.SetActive(bShow);
    }

    /// <summary>
    /// Maps each territory-war phase reason to its message. A reason outside these four cases shows
    /// nothing.
    /// </summary>
    public void ShowCannotDoMessageWhenBattle(LeagueService.CanNotDoReasonInLeagueBattle state)
    {
        switch (state)
        {
            case LeagueService.CanNotDoReasonInLeagueBattle.join_finish:
                NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("LEAGUE_CANNOT_DISBAND_BATTLE"), true, null, string.Empty, false);
                break;
            case LeagueService.CanNotDoReasonInLeagueBattle.pair_time:
                NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("LEAGUE_CANNOT_DO_BATTLE_PAIR"), true, null, string.Empty, false);
                break;
            case LeagueService.CanNotDoReasonInLeagueBattle.fight_time:
                NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("LEAGUE_CANNOT_DO_BATTLE_FIGHT"), true, null, string.Empty, false);
                break;
            case LeagueService.CanNotDoReasonInLeagueBattle.over_counting_time:
                NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("LEAGUE_CANNOT_DO_BATTLE_OVER"), true, null, string.Empty, false);
                break;
        }
    }

    /// <summary>
    /// Editor helper run from the context menu. It finds child objects by fixed names and assigns
    /// the fields, then adds the window components when missing and calls their own SetupInspector.
    /// It also binds each button through setupButtonClick. A renamed child makes FindChild return
    /// null, and the following .gameObject or GetComponent call then throws.
    /// </summary>
    [ContextMenu("設定按鈕事件")]
    public void SetupInspector()
    {
        // 按鈕動作
        Action<UIButton, EventDelegate.Callback> setupButtonClick = delegate(UIButton btn, EventDelegate.Callback clickEvent)
        {
            // Unassigned buttons are skipped. Clearing before Add keeps a repeated run from
            // stacking duplicate click handlers.
            if (btn == null)
            {
                return;
            }
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        // 設定按鈕事件
        setupButtonClick(BackBtn, OnBack);
        setupButtonClick(LeagueEventBtn, OnLeagueEventClick);
        setupButtonClick(LeagueManagerBtn, OnLeagueManagerClick);
        setupButtonClick(LeagueMemberBtn, OnMemberClick);
        setupButtonClick(LeagueAskJoinBtn, OnAskJoinClick);
        setupButtonClick(LeagueStoreBtn, OnStoreClick);

        // HomeBtn gets no click binding here. Instead, its home-button component is added when
        // missing.
        var homeBtnComp = HomeBtn.gameObject.GetComponent<TeldatiaUIHomeButton>();
        if (homeBtnComp == null)
        {
            HomeBtn.gameObject.AddComponent<TeldatiaUIHomeButton>();
        }

        // 設定管理畫面內容
        Action<List<GameObject>, GameObject, string> setupTarget = delegate(List<GameObject> objList_, GameObject target, string targetName)
        {
            GameObject namedTarget = objList_.FirstOrDefault(x => x.name == targetName);
            if (namedTarget != null)
            {
                target = namedTarget;
            }
        };
        Management = transform.FindChild("Management").gameObject;

        // 成員畫面
        Members = transform.FindChild("Member").gameObject;
        LeagueMemberWindow memberWindowComp = Members.gameObject.GetComponent<LeagueMemberWindow>();
        if (memberWindowComp == null)
        {
            memberWindowComp = Members.gameObject.AddComponent<LeagueMemberWindow>();
        }
        memberWindowComp.SetupInspector();

        // 聯盟申請畫面
        AskJoinLists = transform.FindChild("JoinApply").gameObject;
        LeagueJoinApplyWindow joinApplyWindowComp = AskJoinLists.gameObject.GetComponent<LeagueJoinApplyWindow>();
        if (joinApplyWindowComp == null)
        {
            joinApplyWindowComp = AskJoinLists.gameObject.AddComponent<LeagueJoinApplyWindow>();
        }
        joinApplyWindowComp.SetupInspector();

        JoinYetWindow = transform.FindChild("First").gameObject;
        LeagueYetWindow JoinYetWindowComp = JoinYetWindow.GetComponent<LeagueYetWindow>();
        JoinYetWindowComp.SetupInspector();

        // BottomMenu, Scroll View and Chat are found under home, not under this transform, so home
        // must be set before this runs.
        ButtomMenu = home.transform.FindChild("BottomMenu").gameObject;
        ButtomGrid = ButtomMenu.GetComponent<UIGrid>();

        ScrollView = home.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        Entrance = ScrollView.transform.FindChild("Entrance").gameObject;

        //boss戰
        BossBattle = Entrance.transform.FindChild("BossBattle").gameObject;
        // Boss battle, territory war, feast, research and mission each take their Active child as
        // the effect object and that child's Word as the button.
        BossBattleEffect = BossBattle.transform.FindChild("Active").gameObject;
        LeagueBossWarBtn = BossBattleEffect.transform.FindChild("Word").GetComponent<UIButton>();
        setupButtonClick(LeagueBossWarBtn, OnBossWarClick);
        //領地戰
        LeagueBattle = Entrance.transform.FindChild("LeagueBattle").gameObject;
        LeagueBattleEffect = LeagueBattle.transform.FindChild("Active").gameObject;
        LeagueLeagueBattleBtn = LeagueBattleEffect.transform.FindChild("Word").GetComponent<UIButton>();

        // 設定領地戰按鈕事件
        setupButtonClick(LeagueLeagueBattleBtn, OnLeagueBattleClick);

        // 饗宴
        Feast = Entrance.transform.FindChild("Food").gameObject;
        FeastEffect = Feast.transform.FindChild("Active").gameObject;
        LeagueFeastBtn = FeastEffect.transform.FindChild("Word").GetComponent<UIButton>();
        setupButtonClick(LeagueFeastBtn, OnFeastClick);
        // 研究院
        Research = Entrance.transform.FindChild("Institute").gameObject;
        ResearchEffect = Research.transform.FindChild("Active").gameObject;
        // Because the button sits under Active, UpdateData hiding ResearchEffect also hides the
        // research button. The same holds for the feast and mission buttons.
        LeagueResearchBtn = ResearchEffect.transform.FindChild("Word").GetComponent<UIButton>();
        setupButtonClick(LeagueResearchBtn, OnResearchClick);
        GameObject ResearchNormal = Research.transform.FindChild("Normal").gameObject;

        // 任務
        Mission = Entrance.transform.FindChild("Mission").gameObject;
        MissionEffect = Mission.transform.FindChild("Active").gameObject;
        LeagueMissionBtn = MissionEffect.transform.FindChild("Word").GetComponent<UIButton>();
        setupButtonClick(LeagueMissionBtn, OnMissionClick);

        // Mission also takes its Normal child as the object UpdateData shows when tasks cannot
        // run.
        MissionNoEffect = Mission.transform.FindChild("Normal").gameObject;

        // 膜拜
        Goddess = Entrance.transform.FindChild("Goddess").gameObject;
        CanWorshipEffect = Goddess.transform.FindChild("Active").gameObject;
        // The worship button is GoddessEntery directly under Goddess, not under Active, so hiding
        // CanWorshipEffect does not hide it.
        LeagueWorshipBtn = Goddess.transform.FindChild("GoddessEntery").GetComponent<UIButton>();
        setupButtonClick(LeagueWorshipBtn, OnWorshipClick);

        //goddesInfo
        var leagueInfo = Goddess.transform.FindChild("Info");
        // The labels that ClearData blanks and UpdateData fills live under Goddess/Info.
        // Announcement comes from Post/Text under Entrance.
        Level = leagueInfo.FindChild("LvText").GetComponent<UILabel>();
        LeagueName = leagueInfo.FindChild("NameText").GetComponent<UILabel>();
        ID = leagueInfo.FindChild("IDText").GetComponent<UILabel>();
        MemberCount = leagueInfo.FindChild("NumberText").GetComponent<UILabel>();

        Announcement = Entrance.transform.FindChild("Post").FindChild("Text").GetComponent<UILabel>();

        // This Goddess is looked up under this transform, not under Entrance like the Goddess
        // assigned above.
        var leagueGoddessView = transform.FindChild("Goddess").GetComponent<LeagueGoddessView>();
        if (leagueGoddessView == null)
        {
            leagueGoddessView = transform.FindChild("Goddess").gameObject.AddComponent<LeagueGoddessView>();
        }
        leagueGoddessView.SetupInspector();

        // The chat controller is added when the Chat object lacks one, then configured through its
        // own SetupInspector.
        ChatBtn = home.transform.FindChild("Chat").GetComponent<LeagueChatController>();
        if (ChatBtn == null)
        {
            ChatBtn = home.transform.FindChild("Chat").gameObject.AddComponent<LeagueChatController>();
        }
        ChatBtn.SetupInspector();

        TopOneFoundation = this.transform.FindChild("Top").FindChild("TopBar").FindChild("Coin1").gameObject;
    }
}
