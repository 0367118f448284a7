/*
 * Keeps the client's copy of the player's guild and sends guild requests to the game server:
 * creating, searching and applying, member roles, applicants, worship, research, tasks, feasts,
 * event logs and guild-battle timing. Most request methods store their callback, and often a
 * target id, in a single field, then send a packet; the matching response handler updates the
 * cached state, reports the server's error code and usually empties the slot. Local checks return
 * the same ErrorCodeNumber values the server sends, so callers handle one set of codes. The member
 * and applicant lists are cached and fetched again once ClearData, ExitView or a stale-looking
 * error empties them. CheckHomepageRedHint recomputes the guild badge after initialisation, info
 * answers, feast broadcasts and battle-state answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using LeagueBattleTimeState = Packet.LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState;
using LeagueMemberClass = Packet.LeagueMemberInfo.LeagueMemberClass;
using SystemId = SystemIdEnum;

/// <summary>
/// One instance holds all guild state for the logged-in player. The ServiceBase hooks OnDestroy and
/// OnReorganizeFinished route to the logout cleanup and to the daily reset.
/// </summary>
public class LeagueService : ServiceBase, ILeagueService
{
    #region Properties

    /// <summary>
    /// Server timestamp for the start of the current feast, which FeastStartTime converts to local
    /// time. A value of 0 means no start is known, and it then reads as DateTime.MinValue.
    /// </summary>
    private long feastStartTime = 0;
    /// <summary>
    /// Also holds the feast state. It is -1 before any feast broadcast, 0 once this player has
    /// eaten or the server reports the feast as already used, and a positive server timestamp for
    /// the end of an open feast. IsFeastFoundationNotEnough tests for -2, a value that only a
    /// broadcast can set. The properties below read these bands.
    /// </summary>
    private long feastEndedTime = -1;

    /// <summary>
    /// Event log cache. OnGetEventListRes fills it one page at a time and skips duplicates by time
    /// and content, GetEventList with nowCount 0 empties it, and GetEventLogToShow sorts it in
    /// place.
    /// </summary>
    public List<LeagueEventLog> eventLogs = new List<LeagueEventLog>();

    public int LeagueId { get; private set; }
    public string LeagueName { get; private set; }
    public int LeagueLevel { get; private set; }
    public int MemberCount { get; private set; }
    public string PresidentName { get; private set; }
    public int PresidentLevel { get; private set; }

    //工會宴狀態
    public bool HadFinishedEating
    {
        get
        {
            // True only for the 0 band. The -1 and -2 bands and the timestamp of an open feast all
            // read false.
            return feastEndedTime == 0;
        }
    }
    public DateTime FeastStartTime
    {
        get
        {
            // MinValue makes the "now after start" test in IsFeastCanUsed pass when no start time
            // is known.
            if (feastStartTime == 0)
                return DateTime.MinValue;
            return TeldatiaModuleManager.timeModule.ConvertToLocalTime(feastStartTime);
        }
    }
    public int FeastStartTimeSetting
    {
        get
        {
            // Daily opening hour of the feast. It comes from the info response, from a confirmed
            // SendFeastOpenToServer, or from the default hour applied when the guild reaches the
            // level that unlocks the feast.
            return repeatFeastOpenTime;
        }
    }
    public DateTime FeastEndedTime
    {
        get
        {
            // After eating, the 0 band reads as MinValue, so any test of "now before end" fails
            // and the feast counts as unusable.
            if (feastEndedTime == 0)
                return DateTime.MinValue;
            return TeldatiaModuleManager.timeModule.ConvertToLocalTime(feastEndedTime);
        }
    }
    public bool IsFeastTimeOpenYet
    {
        get
        {
            // True for both negative bands, -1 and -2. Only 0 and positive end timestamps read
            // false.
            return feastEndedTime < 0;
        }
    }

    public bool IsFeastFoundationNotEnough
    {
        get
        {
            // Set only when a feast broadcast carries -2 as its end time.
            return feastEndedTime == -2;
        }
    }

    public bool IsFeastCanUsed
    {
        get
        {
            // Needs a non-negative end value and the current time strictly between start and end.
            // Example: start 18:00, end 20:00 and now 19:00 give true, and at 20:00 or later the
            // result is false. After eating, the end value is 0, FeastEndedTime is MinValue and
            // the middle test fails.
            return (!IsFeastTimeOpenYet && (DateTime.Compare(TeldatiaModuleManager.timeModule.Now, FeastEndedTime) < 0) && DateTime.Compare(TeldatiaModuleManager.timeModule.Now, FeastStartTime) > 0);
        }
    }

    /// <summary>
    /// Guild funds. Each info response replaces the value, and it changes locally after worship
    /// (plus gainLeagueFund) and after a research purchase (minus LEAGUE_RESEARCH_OPEN_COST), so
    /// the display updates without a refetch.
    /// </summary>
    public int Foundation { get; set; }
    public long TotalContribution { get; private set; }
    /// <summary>
    /// Guild experience. Worship and research study add to it, and an upgrade subtracts the
    /// requireExp of the level being left.
    /// </summary>
    public long Experience { get; private set; }

    public List<LeagueEventLog> GetEventLogToShow
    {
        get
        {
            // Reading this marks every cached log as seen. The newest time is kept and saved under
            // LEAGUE_LAST_EVENT_TIME, and OnGetInfoPacketRes later compares logs against that
            // saved time to set HasNewEventLog. This getter does not clear HasNewEventLog.
            foreach (LeagueEventLog log in eventLogs)
            {
                if (log.time > lastCheckEventLogTime)
                    lastCheckEventLogTime = log.time;
            }

            TeldatiaModuleManager.playerPrefsModule.SetLong("LEAGUE_LAST_EVENT_TIME", lastCheckEventLogTime, true);

            // Sorts newest first in place and returns the live list, so the caller sees later
            // additions and any later sort.
            eventLogs.Sort(
                delegate(LeagueEventLog x, LeagueEventLog y)
                {
                    return y.time.CompareTo(x.time);
                }
            );

            return eventLogs;
        }
    }

    /// <summary>
    /// This class only ever sets it to true, in OnGetInfoPacketRes, when a cached log is newer than
    /// the saved viewed time.
    /// </summary>
    public bool HasNewEventLog { get; set; }

    //是否完成過每日祭祀
    public bool IsWorshiped { get; private set; }

    //是否已經研習過
    public bool IsStudyResearch { get; private set; }

    //本人當前職位
    public LeagueMemberClass SelfClass
    {
        get
        {
            // Without a selfMemberInfo the player counts as NORMAL, which fails every president
            // and vice-president check below. The cast depends on the LeagueMyInfo class values
            // matching the LeagueMemberInfo ones.
            if (selfMemberInfo != null)
                return (LeagueMemberClass)selfMemberInfo.leagueMemberClass;

            return LeagueMemberInfo.LeagueMemberClass.NORMAL;
        }
    }

    public int getRemainTaskTimes
    {
        get
        {
            // Reads selfMemberInfo without a null check. OnInitializePacket sets it in both of its
            // branches, using a placeholder with 0 tasks when the packet carries no member info,
            // so read this only after initialisation.
            return selfMemberInfo.remainTaskTimes;
        }
    }
    #endregion

    #region Packet variable
    /// <summary>
    /// The player's own guild record: role, daily worship and research flags, and remaining task
    /// executions. Init and info packets replace it, and a president transfer and each task
    /// execution edit it in place.
    /// </summary>
    private Packet.LeagueMyInfo selfMemberInfo;

    /// <summary>
    /// Single-slot callbacks. A new request of the same kind overwrites its slot, and the response
    /// handler calls it and usually sets it back to null, so only the latest caller of that request
    /// gets an answer.
    /// </summary>
    private Action<int> createLeagueCallback;
    private Action<int> getInfoCallback;
    private Action<int, List<LeagueInfo>, List<LeagueInfo>> getDefaultJoinListCallback;
    private Action<int, List<LeagueInfo>> getSearchJoinListCallback;
    // Searches sent whose answer has not come; answers come in the order sent.
    private int searchJoinListWaiting;
    private Action<int> askForJoinCallback;
    private Action<int> cancelForJoinCallback;

    private Action<int, List<LeagueMemberInfo>> memberListCallback;

    private Action<int> transferPresidentCallback;

    private Action<int> appointVicePresidentCallback;
    private Action<int> dismissViceCallback;
    private Action<int> exitLeagueCallback;
    private Action<int> disbandCallback;
    private Action<int> removeMemberCallback;

    private Action<int> joinAcceptRejectCallback;

    private Action<int> worshipCallback;

    private Action<int, List<Packet.LeagueApplicantInfo>> getJoinMemberCallback;

    //全局請求數值
    private List<int> alreadyAskJoinList = new List<int>();

    /// <summary>
    /// Member cache. An empty list means the next GetMemberList asks the server. Role changes,
    /// removals and worship contributions are written into it, and error answers that suggest it is
    /// out of date empty it so it is fetched again.
    /// </summary>
    private List<LeagueMemberInfo> memberList = new List<LeagueMemberInfo>();
    /// <summary>
    /// Applicant cache for officers. GetJoinMemberList serves it until ExitView, a JoinAnswerNoAsk
    /// answer or a new list response replaces or empties it.
    /// </summary>
    private List<LeagueApplicantInfo> joinMemberList = new List<LeagueApplicantInfo>();

    private Action<int> replayAskJoinCallback;

    /// <summary>
    /// Multicast listeners. OnFeastPacketBc passes them the new end value, and ClearData,
    /// RemoveFeastOpenEvent and logout drop all of them at once.
    /// </summary>
    private Action<long> FeastOpenEvent;
    /// <summary>
    /// OnLeagueEatFeastPacketRes raises this with 0 after a successful eat.
    /// </summary>
    private Action<long> FeastUseEvent;

    /// <summary>
    /// Single homepage listener, replaced by RegisterUpdateHomepageEvent. Whether it is non-null
    /// also decides whether OnBeRemovedPacketBc shows the kicked-out message.
    /// </summary>
    public Action updateLeagueHomepage;

    /// <summary>
    /// League id of the pending join or cancel request, which the response handlers read back. Both
    /// requests share this field, so a second request sent before the first answer replaces it.
    /// </summary>
    private int usedLeagueId;
    /// <summary>
    /// Applicant player id of the pending accept or decline, used to remove that entry from
    /// joinMemberList once the answer arrives.
    /// </summary>
    private int usedPlayerId;
    /// <summary>
    /// investmentNumber of the pending worship. OnWorshipGoddessRes uses it to find the same
    /// investment row that the request checked.
    /// </summary>
    private int worshipType;

    private Action<int> LeagueUpgradeLvCallback = null;
    private Action<int, List<Packet.LeagueResearch>> getLeagueResearchListCallback = null;
    private Action<int, Packet.Pack> getLeagueStudyResearchCallback = null;
    private Action<int, List<Packet.Pack>> getLeagueEatFeastCallback = null;

    /// <summary>
    /// Researches the guild owns, as type and level. Only setLeagueResearchList sets this field,
    /// and the init packet calls it. CanResearch reads Length directly, so the field must be set
    /// before that.
    /// </summary>
    private LeagueResearch[] m_LeagueResearch = null;

    private Action<int, List<long>> getLeagueGetTaskListCallback = null;
    private Action<int, Packet.Pack> getLeagueExecuteTaskCallback = null;
    private Action<int> getLeagueBuyResearchCallback = null;
    private Action<int> getLeagueFeastCallback = null;

    /// <summary>
    /// Outputs of setLeagueResearchStatic: the static rows the guild owns, and the level-1 rows of
    /// research types it does not own yet.
    /// </summary>
    private List<LeagueResearchData> m_IsOpenLeagueResearch = new List<LeagueResearchData>();
    private List<LeagueResearchData> m_IsCloseLeagueResearch = new List<LeagueResearchData>();

    private Action<int> getNextLogCallback;
    /// <summary>
    /// Newest event time the player has viewed. It is loaded from and saved to
    /// LEAGUE_LAST_EVENT_TIME in player prefs.
    /// </summary>
    private long lastCheckEventLogTime;
    private Action<int> onSetFeastOpenTimeCallback;
    private int resetEventId;
    /// <summary>
    /// Investment row passed with the last study request. On success the response adds its
    /// gainLeagueExp to Experience.
    /// </summary>
    private LeagueInvestmentData researchData;

    #endregion
    /// <summary>
    /// Player ids of applicants already seen. It is loaded from LEAGUE_ASK_JOIN_MEMBER_LIST on each
    /// successful info answer, replaced by each applicant-list response, and saved whenever
    /// HasNewAskJoin is assigned.
    /// </summary>
    private List<int> askJoinList = new List<int>();

    /// <summary>
    /// Ban-word list for CheckCreateRule, loaded on first use. ClearData and ExitView empty it, so
    /// it is loaded again the next time a name is checked.
    /// </summary>
    private List<string> banword = new List<string>();

    private string editDescription = String.Empty;
    public string EditDescription
    {
        get
        {
            // Only an exact empty string gives the localized placeholder, so the text shows
            // something even before the first info answer.
            if (editDescription == String.Empty)
                return dataModule.GetGameText("LEAGUE_DESCRIPTION_EMPTY");
            return editDescription;
        }
        set
        {
            editDescription = value;
        }
    }

    private string announcement = String.Empty;
    public string Announcement
    {
        get
        {
            if (announcement == String.Empty)
                return dataModule.GetGameText("LEAGUE_ANNOUNCEMENT_EMPTY");
            return announcement;
        }
        set
        {
            announcement = value;
        }
    }

    /// <summary>
    /// Player id of the pending transfer, appoint, dismiss or remove request. These four requests
    /// share it. The transfer, appoint and dismiss handlers set it back to -1 after each answer.
    /// </summary>
    private int targetMemberId = -1;

    /// <summary>
    /// Feast opening hour behind FeastStartTimeSetting.
    /// </summary>
    private int repeatFeastOpenTime = 0;

    #region Service methods

    private bool hasNewAskJoin = false;

    public bool HasNewAskJoin
    {
        set
        {
            // Any assignment, true or false, saves the current askJoinList as the seen applicants
            // and then calls the homepage listener if one is registered.
            TeldatiaModuleManager.playerPrefsModule.SetIntArray("LEAGUE_ASK_JOIN_MEMBER_LIST", true, askJoinList.ToArray());
            hasNewAskJoin = value;

            if (updateLeagueHomepage != null)
                updateLeagueHomepage();
        }
        get
        {
            return hasNewAskJoin;
        }
    }

    public override void OnLoginSelectServer()
    {
    }

    /// <summary>
    /// Subscribes to the three messages the server pushes without a request: feast opened, join
    /// accepted, and removed from the guild. Each type's handler is removed before it is added, so
    /// calling this again does not add a second handler for the same message.
    /// </summary>
    public void RegisterPacketBc()
    {
        INetworkModule networkModule = TeldatiaModuleManager.networkModule;
        networkModule.RemovePacketHandler<LeagueOpenFeastPacketBc>();
        networkModule.AddPacketHandler<LeagueOpenFeastPacketBc>(OnFeastPacketBc);//時間到被動性打開宴會回傳
        networkModule.RemovePacketHandler<LeagueJoinAnswerPacketBc>();
        networkModule.AddPacketHandler<LeagueJoinAnswerPacketBc>(OnJoinAnswerPacketBc);//加入成功回傳
        networkModule.RemovePacketHandler<LeagueRemoveMemberPacketBc>();
        networkModule.AddPacketHandler<LeagueRemoveMemberPacketBc>(OnBeRemovedPacketBc);//被移出公會回傳
    }

    public override void OnDestroy()
    {
        // Destruction reuses the logout cleanup, so handlers, callbacks and battle counters are
        // released in one place.
        OnLogoutToSelectServer();
    }

    public void OnLogoutToSelectServer()
    {
        // Packet handlers and callbacks are dropped first. Without a counter module the timers
        // cannot be removed, so the method returns early and the timer fields keep their
        // references.
        RemoveAllPacketHandler();

        ICounterModule counterModule = TeldatiaModuleManager.counterModule;
        if (counterModule == null)
            return;

        if (BattleStartTimer != null)
            counterModule.RemoveCounter(BattleStartTimer);

        // The fields are set to null so that a later battle-state answer does not try to remove
        // counters that were already removed here.
        BattleStartTimer = null;

        if (BattleEndTimer != null)
            counterModule.RemoveCounter(BattleEndTimer);

        BattleEndTimer = null;
    }

    private void RemoveAllPacketHandler()
    {
        INetworkModule networkModule = TeldatiaModuleManager.networkModule;
        networkModule.RemovePacketHandler<LeagueOpenFeastPacketBc>();
        networkModule.RemovePacketHandler<LeagueJoinAnswerPacketBc>();
        networkModule.RemovePacketHandler<LeagueRemoveMemberPacketBc>();
        networkModule.RemovePacketHandler<LeagueCreatePacketRes>();
        networkModule.RemovePacketHandler<LeagueGetListPacketRes>();
        networkModule.RemovePacketHandler<LeagueSearchPacketRes>();
        networkModule.RemovePacketHandler<LeagueJoinPacketRes>();
        networkModule.RemovePacketHandler<LeagueGetInfomationPacketRes>();
        networkModule.RemovePacketHandler<LeagueGetMemberListPacketRes>();
        networkModule.RemovePacketHandler<LeagueExitPacketRes>();
        networkModule.RemovePacketHandler<LeagueDisbandPacketRes>();
        networkModule.RemovePacketHandler<LeagueAppointVicePresidentPacketRes>();
        networkModule.RemovePacketHandler<LeagueDismissVicePresidentPacketRes>();
        networkModule.RemovePacketHandler<LeagueTransferPresidentPacketRes>();
        networkModule.RemovePacketHandler<LeagueJoinListPacketRes>();
        networkModule.RemovePacketHandler<LeagueJoinAnswerPacketRes>();
        networkModule.RemovePacketHandler<LeagueWorshipPacketRes>();
        networkModule.RemovePacketHandler<LeagueRemoveMemberPacketRes>();
        networkModule.RemovePacketHandler<LeagueSetFeastOpenTimePacketRes>();

        createLeagueCallback = null;
        getInfoCallback = null;
        getDefaultJoinListCallback = null;
        getSearchJoinListCallback = null;
        // Reset together with the search callback, so the next search starts counting from zero.
        searchJoinListWaiting = 0;
        askForJoinCallback = null;
        cancelForJoinCallback = null;

        FeastOpenEvent = null;

        transferPresidentCallback = null;

        appointVicePresidentCallback = null;
        dismissViceCallback = null;
        exitLeagueCallback = null;
        disbandCallback = null;

        updateLeagueHomepage = null;
        joinAcceptRejectCallback = null;

        getJoinMemberCallback = null;
        replayAskJoinCallback = null;
        removeMemberCallback = null;

        worshipCallback = null;


        onSetFeastOpenTimeCallback = null;


        getNextLogCallback = null;

        TeldatiaModuleManager.eventModule.RemoveHandler(resetEventId);
    }

    public void OnInitializePacket(Packet.LeagueInitPacket initPacket)
    {
        LeagueId = initPacket.leagueId;
        LeagueName = initPacket.leagueName;
        // LeagueLevel is forced to 0 when the packet carries no guild (an id of 0 or below),
        // whatever level the packet reports.
        LeagueLevel = (initPacket.leagueId <= 0) ? 0 : initPacket.leagueLevel;
        setLeagueResearchList(initPacket.leagueResearchs.ToArray());
        // With no member info, a placeholder marks worship and research as done and leaves 0
        // tasks. CanWorship, CanExecuteTask and CanResearch then return false, and selfMemberInfo
        // is never null for code that reads it.
        if (initPacket.myInfo == null)
        {
            IsWorshiped = true;
            IsStudyResearch = true;
            selfMemberInfo = new Packet.LeagueMyInfo { isStudyResearch = true, isWorshiped = true, remainTaskTimes = 0 };
        }
        else
        {
            IsWorshiped = initPacket.myInfo.isWorshiped;
            IsStudyResearch = initPacket.myInfo.isStudyResearch;
            selfMemberInfo = initPacket.myInfo;
        }

        // Runs last because it reads selfMemberInfo and m_LeagueResearch, and both are set just
        // above.
        CheckHomepageRedHint();
    }

    public bool IsAlreadyJoin()
    {
        // Any id of 1 or more counts as membership. The 0 set by ClearData and any negative id
        // count as none.
        return LeagueId >= 1;
    }
    #endregion

    #region Packet methods

    public void OnFeastPacketBc(LeagueOpenFeastPacketBc feastBc)
    {
        // Both values come straight from the broadcast. The end value may be a band value or a
        // timestamp, and the listeners receive it unchanged.
        feastEndedTime = feastBc.feastEndTime;
        feastStartTime = feastBc.feastStartTime;

        if (this.FeastOpenEvent != null)
            this.FeastOpenEvent(feastEndedTime);

        CheckHomepageRedHint();
    }

    public void OnJoinAnswerPacketBc(LeagueJoinAnswerPacketBc joinBc)
    {
        // Only the id is stored. The name, level and cached lists keep their old values until an
        // info request fills them in.
        LeagueId = joinBc.leagueId;
    }

    public void OnBeRemovedPacketBc(LeagueRemoveMemberPacketBc beRemovedBc)
    {

        // This test has to run before ClearData, which sets updateLeagueHomepage to null. With a
        // listener registered, the player sees the kicked-out message and is sent to the homepage
        // on confirming; without one, the data is just cleared.
        if (updateLeagueHomepage != null)
        {
            ClearData();
            NewMessageWindow.Basic(
                dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                dataModule.GetGameText("LEAGUE_KICK_OUT_MESSAGE"),
                false,
                () => { TeldatiaModuleManager.guiModule.ChangeViewToHomepage(); }
                );
        }
        else
        {
            ClearData();
        }
    }

    public void ClearData()
    {
        // Setting LeagueId to zero makes IsAlreadyJoin false, which blocks applicant handling,
        // member removal, disbanding, worship and battle-state requests. Emptying memberList makes
        // the next GetMemberList ask the server.
        LeagueId = 0;
        LeagueName = String.Empty;
        LeagueLevel = 0;
        banword.Clear();
        memberList.Clear();

        FeastOpenEvent = null;
        updateLeagueHomepage = null;
    }

    public void ExitView()
    {
        // Drops the caches and listeners tied to the guild screen, so opening it again fetches
        // members and applicants anew. Setting joinAcceptRejectCallback to null removes every
        // listener added with +=.
        banword.Clear();
        memberList.Clear();

        updateLeagueHomepage = null;
        joinMemberList.Clear();
        joinAcceptRejectCallback = null;
    }

    public void CreateLeague(string name, Action<int> callback)
    {
        // A local rule failure goes to the callback at once and no packet is sent. The callback is
        // stored and the packet sent only when the rules return 0.
        int resultCode = CheckCreateRule(name);
        if (resultCode != 0)
        {
            if (callback != null)
                callback(resultCode);
            return;
        }

        createLeagueCallback = callback;
        SendCreatePacket(name);
    }

    private int CheckCreateRule(string name)
    {
        // Checks run in order and the first failure wins: empty name, length over
        // LEAGUE_NAME_MAX_CHARACTER, a ban word anywhere in the name, then already in a guild.
        // Example: with a limit of 8, a 10-character name returns CreateTooLong even if it also
        // contains a ban word.
        if (name == null || name.Length == 0)
            return (int)ErrorCodeNumber.CreateEmpty;
        if (name.Length > ParameterData.Find(ParameterEnum.LEAGUE_NAME_MAX_CHARACTER))
            return (int)ErrorCodeNumber.CreateTooLong;
        // The ban-word list is fetched from playerService the first time it is needed after being
        // emptied.
        if (banword.Count <= 0)
        {
            banword.AddRange(TeldatiaModuleManager.dataModule.playerService.GetBanWord());
        }

        // Null entries are skipped. IndexOf finds a ban word anywhere inside the name, so a ban
        // word that is part of a longer word still fails the check.
        string banWordString = banword.Where(x => {
            if (x == null) return false;
            return (name.IndexOf(x) != -1); 
        }).FirstOrDefault();
        if (banWordString != null)
            return (int)ErrorCodeNumber.CreateWithBanWord;
        // The membership check comes last, so a player who is already in a guild still sees name
        // errors first.
        if (IsAlreadyJoin())
            return (int)ErrorCodeNumber.CreateAlreadyHave;

        return 0;
    }

    private void SendCreatePacket(string name)
    {
        var packet = new Packet.LeagueCreatePacket
        {
            leagueName = name,
        };

        NetworkModule.SendPacketToServer<LeagueCreatePacketRes>(packet, OnLeagueCreatePacketRes, true);
    }

    private void OnLeagueCreatePacketRes(Packet.LeagueCreatePacketRes resPacket)
    {
        // On success the creation fee (LEAGUE_CREAT_COST, cast to int) is removed from the local
        // bag's itemEcoin, so the shown balance matches without a refetch. Nothing here sets
        // LeagueId.
        if (resPacket.errorCode == 0)
        {
            //扣除創立消費
            long payCost = ParameterData.Find(ParameterEnum.LEAGUE_CREAT_COST);
            dataModule.bagService.RemoveItemByItemId(dataModule.bagService.itemEcoin.itemId, (int)payCost);
        }

        if (createLeagueCallback != null)
        {
            createLeagueCallback(resPacket.errorCode);
            createLeagueCallback = null;
        }
    }

    public void GetInfoReady(Action<int> readyCallback)
    {
        getInfoCallback = readyCallback;

        var packet = new Packet.LeagueGetInfomationPacket
        {
        };

        NetworkModule.SendPacketToServer<LeagueGetInfomationPacketRes>(packet, OnGetInfoPacketRes, true);
    }

    private void OnGetInfoPacketRes(LeagueGetInfomationPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // On success the header fields, funds, experience, announcement and the player's own
            // record are all replaced from the packet.
            LeagueId = resPacket.leagueInfo.id;
            LeagueName = resPacket.leagueInfo.name;
            LeagueLevel = resPacket.leagueInfo.lv;
            MemberCount = resPacket.leagueInfo.memberCount;
            PresidentName = resPacket.leagueInfo.presidentName;
            PresidentLevel = resPacket.leagueInfo.presidentLv;
            // Goes through the property setter, so an empty description later reads as the
            // placeholder.
            EditDescription = resPacket.leagueInfo.description;

            //紀錄當前資金
            Foundation = resPacket.foundation;
            TotalContribution = resPacket.totalContribution;
            Experience = resPacket.exp;
            this.Announcement = resPacket.announcement;

            //記錄系統個人公會相關狀態
            IsWorshiped = resPacket.myInfo.isWorshiped;
            IsStudyResearch = resPacket.myInfo.isStudyResearch;
            selfMemberInfo = resPacket.myInfo;
            repeatFeastOpenTime = resPacket.feastOpenHour;

            // Runs right after selfMemberInfo is replaced, so the badge reflects the new worship,
            // research and task state.
            CheckHomepageRedHint();

            askJoinList.Clear();
            // The seen applicant ids are reloaded from player prefs before the applicant check
            // below uses them.
            askJoinList.AddRange(TeldatiaModuleManager.playerPrefsModule.GetIntArray("LEAGUE_ASK_JOIN_MEMBER_LIST"));

            lastCheckEventLogTime = TeldatiaModuleManager.playerPrefsModule.GetLong("LEAGUE_LAST_EVENT_TIME", true);

            // HasNewEventLog turns on if any cached log is newer than the saved viewed time. The
            // comparison uses whatever eventLogs holds at this moment, which is empty if no log
            // page has been fetched yet.
            foreach(LeagueEventLog log in eventLogs)
            {
                if(log.time >  lastCheckEventLogTime)
                {
                    HasNewEventLog = true;
                    break;
                }

            }


            // A copy is taken before the request because OnLeagueJoinListPacketRes overwrites
            // askJoinList with the new applicants, and the comparison needs the old baseline.
            // Example: the saved ids are 5 and 7, and the server lists 5, 7 and 9. Player 9 is
            // new, so HasNewAskJoin becomes true, which saves 5, 7 and 9 as seen.
            List<int> seenApplicantIds = new List<int>();
            seenApplicantIds.AddRange(askJoinList);
            // GetJoinMemberList answers at once with JoinListNoPower for non-officers, and from
            // the cache when joinMemberList is not empty. A new applicant is therefore only found
            // when the list is actually fetched.
            GetJoinMemberList(delegate(int errorCode, List<LeagueApplicantInfo> askList)
            {
                if (errorCode == 0)
                {

                    bool hasNewAsk = false;

                    // One applicant id missing from the old baseline is enough. An empty answer or
                    // an all-seen list leaves HasNewAskJoin as it was.
                    foreach (Packet.LeagueApplicantInfo askFor in askList)
                    {
                        if (seenApplicantIds.Contains(askFor.playerId) == false)
                        {
                            hasNewAsk = true;
                            break;
                        }
                    }

                    if (hasNewAsk)
                        HasNewAskJoin = true;
                }
            });



        }
        else if (resPacket.errorCode == (int)ErrorCodeNumber.GetInfoNotJoin)
        {
            // The server reports no guild, so the local guild data is cleared to match.
            ClearData();
        }

        // The info callback runs after the state above is stored. It can run before the applicant
        // check finishes, because that check waits for its own response.
        if (getInfoCallback != null)
        {
            getInfoCallback(resPacket.errorCode);
            getInfoCallback = null;
        }

        // Runs on every info answer, success or failure. GetBattleOpenState returns at once when
        // there is no guild or the territory-war system is not Ready.
        GetBattleOpenState();

    }

    public void GetDefaultJoinList(int index, Action<int, List<Packet.LeagueInfo>, List<Packet.LeagueInfo>> result)
    {
        // index is sent as nowCount for paging, and the latest callback replaces any earlier one.
        getDefaultJoinListCallback = result;
        var packet = new Packet.LeagueGetListPacket
        {
            nowCount = index,
        };

        NetworkModule.SendPacketToServer<Packet.LeagueGetListPacketRes>(packet, OnGetListPacketRes, true);
    }

    private void OnGetListPacketRes(Packet.LeagueGetListPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // Each successful page replaces the ids of leagues already applied to. AskForJoin's
            // cap check and IsAlreadyAskJoin both read this list.
            alreadyAskJoinList.Clear();
            alreadyAskJoinList.AddRange(resPacket.alreadyAskJoinLeagues.Select(x => x.id));
        }

        if (getDefaultJoinListCallback != null)
        {
            // The callback receives both lists and the error code, even on failure.
            getDefaultJoinListCallback(resPacket.errorCode, resPacket.leagues, resPacket.alreadyAskJoinLeagues);
            getDefaultJoinListCallback = null;
        }
    }

    public void GetSearchJoinList(string searchMsg, int index, Action<int, List<Packet.LeagueInfo>> result)
    {
        getSearchJoinListCallback = result;
        // Example: two searches sent quickly raise the count to 2. The first answer lowers it to 1
        // and is dropped, and the second lowers it to 0 and reaches the second search's callback.
        searchJoinListWaiting++;
        var packet = new Packet.LeagueSearchPacket
        {
            keyword = searchMsg,
            nowCount = index,
        };

        NetworkModule.SendPacketToServer<Packet.LeagueSearchPacketRes>(packet, OnSearchPacketRes, true);
    }

    private void OnSearchPacketRes(Packet.LeagueSearchPacketRes resPacket)
    {
        // An earlier search's answer (a page still on its way when a new search was sent) is not
        // the callback's: the callback waits for the last search's.
        if (--searchJoinListWaiting > 0)
            return;
        if (getSearchJoinListCallback != null)
        {
            getSearchJoinListCallback(resPacket.errorCode, resPacket.leagues);
            getSearchJoinListCallback = null;
        }
    }

    /// <summary>
    /// Example: with LEAGUE_APPLICATION_MAX at 3 and three league ids already listed, JoinAskMax
    /// comes back and nothing is sent. The cap is checked before membership, so a guild member at
    /// the cap also sees JoinAskMax.
    /// </summary>
    public void AskForJoin(int leagueId, Action<int> askCallback)
    {
        //檢查是否已達申請上限，超了則不用送
        if (alreadyAskJoinList.Count >= ParameterData.Find(ParameterEnum.LEAGUE_APPLICATION_MAX))
        {
            if (askCallback != null)
                askCallback((int)ErrorCodeNumber.JoinAskMax);
            return;
        }

        if (IsAlreadyJoin())
        {
            if (askCallback != null)
                askCallback((int)ErrorCodeNumber.JoinAlreadyHave);
            return;
        }

        // The league id is kept for the response, which adds it to alreadyAskJoinList on success.
        // A join or cancel sent before this answer arrives replaces both the id and the callback.
        usedLeagueId = leagueId;
        askForJoinCallback = askCallback;
        var packet = new Packet.LeagueJoinPacket
        {
            leagueId = usedLeagueId,
        };

        NetworkModule.SendPacketToServer<LeagueJoinPacketRes>(packet, OnJoinPacketRes, true);
    }

    private void OnJoinPacketRes(LeagueJoinPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // Recorded locally so IsAlreadyAskJoin and the cap check count the new application
            // without fetching the list again.
            alreadyAskJoinList.Add(usedLeagueId);
        }

        if (askForJoinCallback != null)
        {
            askForJoinCallback(resPacket.errorCode);
            askForJoinCallback = null;
        }
    }

    public void CancelForJoin(int leagueId, Action<int> cancelCallback)
    {
        // Uses the same usedLeagueId slot as AskForJoin, so the join and cancel requests should
        // not overlap.
        usedLeagueId = leagueId;
        cancelForJoinCallback = cancelCallback;
        var packet = new Packet.LeagueCancelJoinPacket
        {
            leagueId = usedLeagueId,
        };

        NetworkModule.SendPacketToServer<Packet.LeagueCancelJoinPacketRes>(packet, OnCancelJoinPacketRes, true);
    }

    private void OnCancelJoinPacketRes(Packet.LeagueCancelJoinPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            alreadyAskJoinList.Remove(usedLeagueId);
        }
        else if (resPacket.errorCode == (int)ErrorCodeNumber.CancelJoinNotFound)
        {
            // CancelJoinNotFound also removes the id: either way the server holds no such
            // application, so the local list is brought into line with it.
            alreadyAskJoinList.Remove(usedLeagueId);
        }

        if (cancelForJoinCallback != null)
        {
            cancelForJoinCallback(resPacket.errorCode);
            cancelForJoinCallback = null;
        }
    }

    public bool IsAlreadyAskJoin(int leagueId)
    {
        return alreadyAskJoinList.Contains(leagueId);
    }

    public void GetMemberList(Action<int, List<Packet.LeagueMemberInfo>> memberListCallback)
    {
        this.memberListCallback = memberListCallback;
        // An empty cache means a server request. Otherwise the cached list comes back
        // synchronously with code 0. The callback field is set in both cases.
        if (memberList.Count == 0)
        {
            var packet = new Packet.LeagueGetMemberListPacket
            {
            };

            NetworkModule.SendPacketToServer<LeagueGetMemberListPacketRes>(packet, OnGetMemberListRes, true);
        }
        else
        {
            if (memberListCallback != null)
            {
                memberListCallback(0, memberList);
                memberListCallback = null;
            }
        }
    }

    private void OnGetMemberListRes(LeagueGetMemberListPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // Replaces the cache, sets MemberCount from the server's list, then refreshes the
            // homepage listener.
            memberList.Clear();
            memberList.AddRange(resPacket.members);
            MemberCount = memberList.Count;

            if (updateLeagueHomepage != null)
                updateLeagueHomepage();
        }
        else if (resPacket.errorCode == (int)ErrorCodeNumber.GetMemberListNotJoin)
        {
            ClearData();
        }

        if (memberListCallback != null)
        {
            // Receives the live cache, which ClearData has just emptied if the answer was
            // GetMemberListNotJoin.
            memberListCallback(resPacket.errorCode, memberList);
            memberListCallback = null;
        }
    }

    public void RegisterFeastOpenEvent(Action<long> feastOpenEvent)
    {
        // += keeps the listeners already registered. RemoveFeastOpenEvent drops all of them rather
        // than a single one.
        FeastOpenEvent += feastOpenEvent;
    }

    public void RemoveFeastOpenEvent()
    {
        FeastOpenEvent = null;
    }

    public void RegisterFeastUseEvent(Action<long> feastUseEvent)
    {

        // Same multicast rule as for the feast-open listeners: RemoveFeastUseEvent clears them
        // all.
        FeastUseEvent += feastUseEvent;
    }

    public void RemoveFeastUseEvent()
    {
        FeastUseEvent = null;
    }

    public void TransferPresident(int memberId, Action<int> transferPresidentCallback)
    {
        // The early exits call transferPresidentCallback directly, so it must not be null. The
        // target is looked up in the cached member list, so GetMemberList must have filled it
        // first; an empty cache fails with TransferPresidentTargetNotMember.
        if (SelfClass != LeagueMemberClass.PRESIDENT)
        {
            transferPresidentCallback((int)ErrorCodeNumber.TransferPresidentNotPresident);
            return;
        }

        LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == memberId);
        if (target == null)
        {
            transferPresidentCallback((int)ErrorCodeNumber.TransferPresidentTargetNotMember);
            return;
        }

        this.transferPresidentCallback = transferPresidentCallback;
        targetMemberId = memberId;

        var resPacket = new Packet.LeagueTransferPresidentPacket
        {
            playerId = targetMemberId,
        };

        NetworkModule.SendPacketToServer<LeagueTransferPresidentPacketRes>(resPacket, OnTransferPresidentRes, true);

    }

    private void OnTransferPresidentRes(LeagueTransferPresidentPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // Local roles are updated only when the member cache is loaded. The player's own entry
            // and selfMemberInfo become NORMAL and the target becomes PRESIDENT, so SelfClass
            // loses the president-only actions at once.
            if (memberList.Count > 0)
            {
                LeagueMemberInfo lastleader = memberList.FirstOrDefault(x => x.playerId == dataModule.playerService.playerId);
                lastleader.leagueMemberClass = LeagueMemberInfo.LeagueMemberClass.NORMAL;
                selfMemberInfo.leagueMemberClass = LeagueMyInfo.LeagueMemberClass.NORMAL;
                LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == targetMemberId);
                if (target != null)
                    target.leagueMemberClass = LeagueMemberInfo.LeagueMemberClass.PRESIDENT;
            }
        }
        else
        {
            switch (resPacket.errorCode)
            {
                case (int)ErrorCodeNumber.TransferPresidentNotJoin:
                    ClearData();
                    break;
                case (int)ErrorCodeNumber.TransferPresidentNotPresident:
                    break;
                case (int)ErrorCodeNumber.TransferPresidentTargetNotMember:
                    // The server no longer sees the target as a member, so the cache is out of
                    // date and is emptied to be fetched again.
                    memberList.Clear();
                    break;
            }
        }

        if (transferPresidentCallback != null)
        {
            transferPresidentCallback(resPacket.errorCode);
            transferPresidentCallback = null;
        }
        // Cleared after every answer, success or failure, once the callback has run.
        targetMemberId = -1;
    }

    public void AppointVicePresident(int memberId, Action<int> appointVicePresidentCallback)
    {
        
        // Checks the appointment rules locally first. For the codes the switch lists, the cache
        // handling mirrors the server-answer handler, and any failure code, AppointViceMax
        // included, reaches the callback without a packet being sent.
        int resultCode = CheckAppointRule(memberId);
        if (resultCode != 0)
        {
            switch (resultCode)
            {
                case (int)ErrorCodeNumber.AppointNotJoin:
                    ClearData();
                    break;
                case (int)ErrorCodeNumber.AppointNotPresident:
                case (int)ErrorCodeNumber.AppointNotMember:
                    break;
                case (int)ErrorCodeNumber.AppointTargetNotNormal:
                    memberList.Clear();
                    break;
            }
            if (appointVicePresidentCallback != null)
                appointVicePresidentCallback(resultCode);
            return;
        }
        
        this.appointVicePresidentCallback = appointVicePresidentCallback;
        targetMemberId = memberId;

        var packet = new Packet.LeagueAppointVicePresidentPacket()
        {
            playerId = targetMemberId,
        };

        NetworkModule.SendPacketToServer<LeagueAppointVicePresidentPacketRes>(packet, OnAppointVicePresidentRes, true);
    }

    private void OnAppointVicePresidentRes(LeagueAppointVicePresidentPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // On success the cached target becomes VICE_PRESIDENT. This only happens when the
            // cache is loaded and still holds the target.
            if (memberList.Count > 0)
            {
                LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == targetMemberId);
                if (target != null)
                    target.leagueMemberClass = LeagueMemberInfo.LeagueMemberClass.VICE_PRESIDENT;
            }
        }
        else
        {
            switch (resPacket.errorCode)
            {
                case (int)ErrorCodeNumber.AppointNotJoin:
                    ClearData();
                    break;
                case (int)ErrorCodeNumber.AppointNotPresident:
                    break;
                // The server says the target is not in the guild, so only that entry is removed
                // from the cache.
                case (int)ErrorCodeNumber.AppointNotMember:
                    LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == targetMemberId);
                    if (target != null)
                        memberList.Remove(target);
                    break;
                case (int)ErrorCodeNumber.AppointTargetNotNormal:
                    memberList.Clear();
                    break;
            }
        }

        if (appointVicePresidentCallback != null)
        {
            appointVicePresidentCallback(resPacket.errorCode);
            appointVicePresidentCallback = null;
        }
        targetMemberId = -1;
    }

    public void DismissVicePresident(int memberId, Action<int> dismissViceCallback)
    {
        // The president or a vice president may dismiss. The early exit calls the callback without
        // a null check. Unlike the transfer and removal requests, the target is not looked up in
        // the cache before sending.
        if (SelfClass != LeagueMemberClass.PRESIDENT && SelfClass != LeagueMemberClass.VICE_PRESIDENT)
        {
            dismissViceCallback((int)ErrorCodeNumber.DismissViceNoPower);
            return;
        }

        this.dismissViceCallback = dismissViceCallback;
        targetMemberId = memberId;

        var packet = new Packet.LeagueDismissVicePresidentPacket
        {
            playerId = targetMemberId,
        };
        NetworkModule.SendPacketToServer<LeagueDismissVicePresidentPacketRes>(packet, OnDismissVicePresidentRes, true);
    }

    private void OnDismissVicePresidentRes(LeagueDismissVicePresidentPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // On success the cached entry becomes NORMAL. DismissViceTargetNotJoin instead removes
            // the entry from the cache.
            if (memberList.Count > 0)
            {
                LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == targetMemberId);
                if (target != null)
                        target.leagueMemberClass = LeagueMemberInfo.LeagueMemberClass.NORMAL;
            }
        }
        else
        {
            switch (resPacket.errorCode)
            {
                case (int)ErrorCodeNumber.DismissViceNoPower:
                    break;
                case (int)ErrorCodeNumber.DismissViceNotJoin:
                    ClearData();
                    break;
                case (int)ErrorCodeNumber.DismissViceTargetNotJoin:
                    LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == targetMemberId);
                    if (target != null)
                        memberList.Remove(target);
                    break;
            }
        }

        if (dismissViceCallback != null)
        {
            dismissViceCallback(resPacket.errorCode);
            dismissViceCallback = null;
        }
        targetMemberId = -1;
    }

    public void ExitLeague(Action<int> exitLeagueCallback)
    {
        // No local check is made. The server decides, and either success or ExitNotJoin clears the
        // local guild data.
        this.exitLeagueCallback = exitLeagueCallback;

        var packet = new Packet.LeagueExitPacket
        {
        };

        NetworkModule.SendPacketToServer<LeagueExitPacketRes>(packet, OnExitLeagueRes, true);
    }

    private void OnExitLeagueRes(LeagueExitPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            ClearData();
        }
        else if (resPacket.errorCode == (int)ErrorCodeNumber.ExitNotJoin)
        {
            ClearData();
        }

        if (exitLeagueCallback != null)
        {
            exitLeagueCallback(resPacket.errorCode);
            exitLeagueCallback = null;
        }
    }

    public void DisbandLeague(Action<int> disbandCallback)
    {
        if (!IsAlreadyJoin())
        {
            //重要！！強制把公會清空
            ClearData();
            if (disbandCallback != null)
                disbandCallback((int)ErrorCodeNumber.DisbandNotJoin);
            return;
        }

        // Only the president may disband. This is checked after membership, so a player outside
        // any guild gets DisbandNotJoin.
        if (SelfClass != LeagueMemberClass.PRESIDENT)
        {
            if (disbandCallback != null)
                disbandCallback((int)ErrorCodeNumber.DisbandNotPresident);
            return;
        }

        this.disbandCallback = disbandCallback;

        var packet = new Packet.LeagueDisbandPacket
        {
        };

        NetworkModule.SendPacketToServer<LeagueDisbandPacketRes>(packet, OnDisbandLeagueRes, true);
    }

    private void OnDisbandLeagueRes(LeagueDisbandPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            ClearData();
        }

        else if (resPacket.errorCode == (int)ErrorCodeNumber.DisbandNotJoin)
        {
            ClearData();
        }

        if (disbandCallback != null)
        {
            disbandCallback(resPacket.errorCode);
            disbandCallback = null;
        }
    }

    public void RegisterUpdateHomepageEvent(Action updateEvent)
    {
        // Plain assignment, so registering replaces the previous homepage listener. The
        // join-answer and feast events use += instead.
        updateLeagueHomepage = updateEvent;
    }

    public void RegisterJoinAcceptRejectEvent(Action<int> joinEvent)
    {
        // Multicast: every accept or decline answer reaches all registered listeners until they
        // are removed or ExitView sets the field to null.
        joinAcceptRejectCallback += joinEvent;
    }

    public void RemoveJoinAcceptRejectEvent(Action<int> joinEvent)
    {
        joinAcceptRejectCallback -= joinEvent;
    }

    public void GetJoinMemberList(Action<int,List<LeagueApplicantInfo>> getJoinMemberCallback)
    {
        // Not being in a guild or lacking an officer role fails at once with a null list. The
        // cached list is returned synchronously and the callback is not stored; the server is
        // asked only when the cache is empty.
        if (!IsAlreadyJoin())
        {
            if (getJoinMemberCallback != null)
                getJoinMemberCallback((int)ErrorCodeNumber.JoinListNotJoin,null);
            return;
        }

        if (SelfClass != LeagueMemberClass.PRESIDENT && SelfClass != LeagueMemberClass.VICE_PRESIDENT)
        {
            if (getJoinMemberCallback != null)
                getJoinMemberCallback((int)ErrorCodeNumber.JoinListNoPower,null);
            return;
        }

        if (joinMemberList.Count == 0)
        {
            this.getJoinMemberCallback = getJoinMemberCallback;

            var packet = new Packet.LeagueJoinListPacket
            {
            };

            NetworkModule.SendPacketToServer<LeagueJoinListPacketRes>(packet, OnLeagueJoinListPacketRes, true);
        }
        else if(getJoinMemberCallback != null)
        {
            getJoinMemberCallback(0,joinMemberList);
        }
    }

    private void OnLeagueJoinListPacketRes(LeagueJoinListPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // The applicant cache is replaced from the server.
            joinMemberList.Clear();
            joinMemberList.AddRange(resPacket.applicants);

            // askJoinList takes the applicants' player ids, so the current server list becomes the
            // "seen" baseline. OnGetInfoPacketRes copies the old baseline before calling in for
            // this reason.
            askJoinList.Clear();
            askJoinList.AddRange(joinMemberList.Select(x => x.playerId));
        }
        else
        {
            switch (resPacket.errorCode)
            {
                case (int)ErrorCodeNumber.JoinListNotJoin:
                    ClearData();
                    break;
                case (int)ErrorCodeNumber.JoinListNoPower:
                    break;
            }
        }

        if (getJoinMemberCallback != null)
        {
            // The callback receives a new copy of the server's applicant list rather than the
            // cache itself.
            getJoinMemberCallback(resPacket.errorCode, resPacket.applicants.ToList());
            getJoinMemberCallback = null;
        }
    }

    public void AcceptAskJoin(int playerId_)
    {
        if (!IsAlreadyJoin())
        {
            if (joinAcceptRejectCallback != null)
                joinAcceptRejectCallback((int)ErrorCodeNumber.JoinAnswerNotJoin);
            return;
        }

        if (SelfClass != LeagueMemberClass.PRESIDENT && SelfClass != LeagueMemberClass.VICE_PRESIDENT)
        {
            if (joinAcceptRejectCallback != null)
                joinAcceptRejectCallback((int)ErrorCodeNumber.JoinAnswerNoPower);
            return;
        }

        // Example: if the current level row allows 30 members and MemberCount is 30,
        // JoinAnswerJoinMax comes back and nothing is sent. MemberCount comes from the info and
        // member-list responses plus the local +1 and -1 changes.
        if (MemberCount >= GetLevelDataNow().members)
        {
            if (joinAcceptRejectCallback != null)
                joinAcceptRejectCallback((int)ErrorCodeNumber.JoinAnswerJoinMax);
            return;
        }

        usedPlayerId = playerId_;

        // answer is 1 here and 0 in DeclineAskJoin, and both go to the same response type.
        var packet = new Packet.LeagueJoinAnswerPacket
        {
            playerId = usedPlayerId,
            answer = 1,
        };
        NetworkModule.SendPacketToServer<LeagueJoinAnswerPacketRes>(packet, OnAcceptAskJoinReturn, true);
    }

    private void OnAcceptAskJoinReturn(LeagueJoinAnswerPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            //刪除成員請求列表
            Packet.LeagueApplicantInfo acceptee = joinMemberList.FirstOrDefault(x => x.playerId == usedPlayerId);
            // The accepted applicant leaves the applicant cache. The member cache is then emptied
            // so the next GetMemberList fetches a list that includes the newcomer, while
            // MemberCount goes up at once.
            if (acceptee != null)
                joinMemberList.Remove(acceptee);
            //增加當前公會人數
            memberList.Clear();
            MemberCount += 1;

            if (updateLeagueHomepage != null)
                updateLeagueHomepage();
        }
        else
        {
            if (resPacket.errorCode == (int)ErrorCodeNumber.JoinAnswerNotJoin)
            {
                ClearData();
            }
            // The server has no such application, so the whole applicant cache is dropped and the
            // next GetJoinMemberList fetches it again.
            if (resPacket.errorCode == (int)ErrorCodeNumber.JoinAnswerNoAsk)
            {
                joinMemberList.Clear(); //目標沒有求加入清除memberlist
            }
        }

        // The listener is not set to null afterwards. It stays registered for every later accept
        // and decline.
        if (joinAcceptRejectCallback != null)
            joinAcceptRejectCallback(resPacket.errorCode);
    }

    /// <summary>
    /// Same checks as AcceptAskJoin except the capacity check, since declining does not add a
    /// member.
    /// </summary>
    public void DeclineAskJoin(int playerId_)
    {
        if (!IsAlreadyJoin())
        {
            if (joinAcceptRejectCallback != null)
                joinAcceptRejectCallback((int)ErrorCodeNumber.JoinAnswerNotJoin);
            return;
        }

        if (SelfClass != LeagueMemberClass.PRESIDENT && SelfClass != LeagueMemberClass.VICE_PRESIDENT)
        {
            if (joinAcceptRejectCallback != null)
                joinAcceptRejectCallback((int)ErrorCodeNumber.JoinAnswerNoPower);
            return;
        }

        usedPlayerId = playerId_;
        var packet = new Packet.LeagueJoinAnswerPacket
        {
            playerId = usedPlayerId,
            answer = 0,
        };
        NetworkModule.SendPacketToServer<LeagueJoinAnswerPacketRes>(packet, OnDeclineAskJoin, true);
    }

    private void OnDeclineAskJoin(LeagueJoinAnswerPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            Packet.LeagueApplicantInfo rejectee = joinMemberList.FirstOrDefault(x => x.playerId == usedPlayerId);
            if (rejectee != null)
                joinMemberList.Remove(rejectee);
        }
        else if (resPacket.errorCode == (int)ErrorCodeNumber.JoinAnswerNoAsk)
        {
            joinMemberList.Clear();//目標沒有求加入清除memberlist
        }

        if (joinAcceptRejectCallback != null)
            joinAcceptRejectCallback(resPacket.errorCode);

    }

    public void RemoveMember(int memberId, Action<int> removeMemberCallback)
    {
        if (!IsAlreadyJoin())
        {
            if (removeMemberCallback != null)
                removeMemberCallback((int)ErrorCodeNumber.RemoveMemberNotJoin);
            return;
        }

        if (SelfClass != LeagueMemberClass.PRESIDENT && SelfClass != LeagueMemberClass.VICE_PRESIDENT)
        {
            if (removeMemberCallback != null)
                removeMemberCallback((int)ErrorCodeNumber.RemoveMemberNoPower);
            return;
        }

        // The target must be in the cached member list, so an empty cache fails with
        // RemoveMemberNotMember before anything is sent.
        LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == memberId);
        if (target == null)
        {
            if (removeMemberCallback != null)
                removeMemberCallback((int)ErrorCodeNumber.RemoveMemberNotMember);
            return;
        }

        this.removeMemberCallback = removeMemberCallback;
        targetMemberId = memberId;

        var packet = new Packet.LeagueRemoveMemberPacket
        {
            playerId = targetMemberId,
        };
        NetworkModule.SendPacketToServer<LeagueRemoveMemberPacketRes>(packet, OnRemoveMemberRes, true);
    }

    private void OnRemoveMemberRes(LeagueRemoveMemberPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == targetMemberId);
            if (target != null)
                memberList.Remove(target);

            // MemberCount goes down even when the target was not found in the cache.
            MemberCount -= 1;

            if (updateLeagueHomepage != null)
                updateLeagueHomepage();

        }
        else
        {
            switch (resPacket.errorCode)
            {
                case (int)ErrorCodeNumber.RemoveMemberNotJoin:
                    ClearData();
                    break;
                case (int)ErrorCodeNumber.RemoveMemberNoPower:
                    break;
                case (int)ErrorCodeNumber.RemoveMemberNotMember:
                    LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == targetMemberId);
                    if (target != null)
                        memberList.Remove(target);
                    break;
            }

        }

        if (removeMemberCallback != null)
            removeMemberCallback(resPacket.errorCode);

        removeMemberCallback = null;
    }

    //檢查任命副會長規則
    public int CheckAppointRule(int targetId)
    {
        if (SelfClass != LeagueMemberClass.PRESIDENT)                               //檢查權限
            return (int)ErrorCodeNumber.AppointNotPresident;
        // Counts the vice presidents in the cached list against a cap of 3. Example: with an empty
        // cache the count is 0 and the target lookup fails, so AppointTargetNotNormal comes back
        // and AppointVicePresident empties the already empty cache. A target who is already a vice
        // president or the president also gets AppointTargetNotNormal.
        int viceCount = memberList.Where(x => x.leagueMemberClass == LeagueMemberClass.VICE_PRESIDENT).Count();
        if (viceCount >= 3)                                                         //檢查職位已滿
            return (int)ErrorCodeNumber.AppointViceMax;
        LeagueMemberInfo target = memberList.FirstOrDefault(x => x.playerId == targetId);
        if (target == null || target.leagueMemberClass != LeagueMemberClass.NORMAL) //檢查目標存在與目標是不是會員
            return (int)ErrorCodeNumber.AppointTargetNotNormal;
        return 0;
    }

    /// <summary>
    /// 由投資類型取該類型 List<LeagueInvestmentData>
    /// </summary>
    /// <returns></returns>
    public List<LeagueInvestmentData> GetWorshipList()
    {
        // Reads the investment table on each call and keeps only the WORSHIP rows. WorshipGoddess
        // and its response both find their row here by investmentNumber.
        return dataModule.LoadSourceData<LeagueInvestmentData>().Where(x => x.investmentType == (int)LeagueInvestmentEnum.WORSHIP).ToList();
    }

    /// <summary>
    /// 檢查是否可以祭祀
    /// </summary>
    /// <returns></returns>
    public bool CanWorship()
    {
        // Depends only on today's worship flag, which OnResetTimeUpEvent clears. It is also the
        // second condition of the homepage badge.
        if(IsWorshiped)
            return false;
        return true;
    }

    /// <summary>
    /// 發送強化公會請求封包
    /// </summary>
    /// <param name="i_LeagueUpgradeLvCallback">回傳數值Callback, 0成功，其他失敗</param>
    public void SendLeagueUpgradeLvPacket(Action<int> i_LeagueUpgradeLvCallback)
    {
        // The callback is kept until a successful answer. Failures only show the error window.
        LeagueUpgradeLvCallback = i_LeagueUpgradeLvCallback;
        var packet = new Packet.LeagueUpgradeLvPacket();

        View.SendPacketToServer<LeagueUpgradeLvPacketRes>(packet, OnLeagueUpgradeLvPacketRes, true);
    }

    /// <summary>
    /// 強化工會回應封包
    /// </summary>
    /// <param name="resPacket"></param>
    public void OnLeagueUpgradeLvPacketRes(Packet.LeagueUpgradeLvPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // The cost is the requireExp of the level being left, so it is subtracted before the
            // level goes up. Example: at level 3 with 1500 experience and a level-3 requireExp of
            // 1000, the guild ends at level 4 with 500.
            Experience -= getLeagueLevelData(LeagueLevel).requireExp;
            LeagueLevel += 1;
            // Reaching exactly the feast-unlock level sets the default feast hour from
            // LEAGUE_FEAST_OPENING_HOURS_OFF. Any other level keeps the hour already stored.
            if(LeagueLevel == ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_FEAST))
                repeatFeastOpenTime = (int)ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_OFF);

            // The callback runs only on success. On failure showErrorCodeMsg runs and the callback
            // stays stored for a later success.
            if (LeagueUpgradeLvCallback != null)
            {
                LeagueUpgradeLvCallback(resPacket.errorCode);
                LeagueUpgradeLvCallback = null;
            }
            if (updateLeagueHomepage != null)
                updateLeagueHomepage();
        }
        else
        {
            showErrorCodeMsg(
                resPacket.errorCode);
        }
    }

    /// <summary>
    /// 發送設定公會介紹請求封包
    /// </summary>
    /// <param name="description"></param>
    /// <param name="callback"></param>
    public void SendEditDescriptionPacket(string description, System.Action<int> callback)
    {
        var packet = new Packet.LeagueEditDescriptionPacket
        {
            description = description,
        };

        // Registers a response handler lambda that captures description and callback, then sends
        // with SendPacket. On success the text goes into EditDescription and the callback receives
        // the code.
        INetworkModule networkModule = TeldatiaModuleManager.networkModule;
        networkModule.AddPacketHandler<Packet.LeagueEditDescriptionPacketRes>(
            (Packet.LeagueEditDescriptionPacketRes resPacket) =>
            {
                if (resPacket.errorCode != 0)
                {
                    // The three specific codes show the ban-word or too-long texts. Any other
                    // failure goes through showErrorCodeMsg, and every failure still reaches the
                    // callback with its code.
                    if (resPacket.errorCode == -220203)
                    {
                        NewMessageWindow.Basic(
                            dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                            dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"),
                            true
                            );
                    }
                    else if (resPacket.errorCode == -220202)
                    {
                        NewMessageWindow.Basic(
                            dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                            dataModule.GetGameText("NICKNAME_TOO_LONG"),
                            true
                            );
                    }
                    else if (resPacket.errorCode == -220201)
                    {
                        NewMessageWindow.Basic(
                            dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                            dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"),
                            true
                            );
                    }
                    else
                    {
                        showErrorCodeMsg(resPacket.errorCode);
                    }
                    if (callback != null)
                    {
                        callback(resPacket.errorCode);
                    }
                    LoadingAnimation.Close();
                }
                else
                {
                    // Written through TeldatiaModuleManager.dataModule.leagueService rather than
                    // through this instance.
                    TeldatiaModuleManager.dataModule.leagueService.EditDescription = description;

                    if (callback != null)
                    {
                        callback(resPacket.errorCode);
                    }   
                    LoadingAnimation.Close();
                }
            }, 1);

        networkModule.SendPacket(packet);
    }

    /// <summary>
    /// 發送設定公會公告請求封包
    /// </summary>
    /// <param name="announcement"></param>
    /// <param name="callback"></param>
    public void SendEditAnnouncementPacket(string announcement, System.Action<bool> callback)
    {
        // Same flow as the description request, but the callback receives a bool, and success also
        // calls the homepage listener.
        var packet = new Packet.LeagueEditAnnouncementPacket
        {
            announcement = announcement,
        };

        INetworkModule networkModule = TeldatiaModuleManager.networkModule;
        networkModule.AddPacketHandler<Packet.LeagueEditAnnouncementPacketRes>(
            (Packet.LeagueEditAnnouncementPacketRes resPacket) =>
            {
                if (resPacket.errorCode != 0)
                {
                    if (resPacket.errorCode == -220203)
                    {
                        NewMessageWindow.Basic(
                            dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                            dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"),
                            true
                            );
                    }
                    else if (resPacket.errorCode == -220202)
                    {
                        NewMessageWindow.Basic(
                            dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                            dataModule.GetGameText("NICKNAME_TOO_LONG"),
                            true
                            );
                    }
                    else if (resPacket.errorCode == -220201)
                    {
                        NewMessageWindow.Basic(
                            dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                            dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"),
                            true
                            );
                    }
                    else
                    {
                        showErrorCodeMsg(resPacket.errorCode);
                    }
                    if (callback != null)
                    {
                        callback(false);
                    }
                    LoadingAnimation.Close();
                }
                else
                {
                    TeldatiaModuleManager.dataModule.leagueService.Announcement = announcement;
                    if (callback != null)
                    {
                        callback(true);
                    }
                    if (updateLeagueHomepage != null)
                        updateLeagueHomepage();

                }
            }, 1);

        networkModule.SendPacket(packet);
    }

    /// <summary>
    /// 發送處理任務封包
    /// </summary>
    /// <param name="i_taskId">任務id</param>
    /// <param name="i_getLeagueExecuteTaskCallback">傳回 int:錯誤訊息代碼  Pack 貨幣以外的物品 </param>
    public void SendLeagueExecuteTaskPacket(long i_taskId,Action<int, Packet.Pack> i_getLeagueExecuteTaskCallback)
    {
        getLeagueExecuteTaskCallback = i_getLeagueExecuteTaskCallback;

        var packet = new Packet.LeagueExecuteTaskPacket {
            taskId = i_taskId,
        };

        View.SendPacketToServer<LeagueExecuteTaskPacketRes>(packet, OnLeagueExecuteTaskPacketRes, true);
    }

    /// <summary>
    /// 回應公會執行任務清單
    /// </summary>
    /// <param name="resPacket"></param>
    public void OnLeagueExecuteTaskPacketRes(Packet.LeagueExecuteTaskPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // One execution is taken off the local count, so CanExecuteTask and the badge change
            // without a refetch. The callback is left stored after it runs.
            selfMemberInfo.remainTaskTimes--;
            if (getLeagueExecuteTaskCallback != null)
            {
                getLeagueExecuteTaskCallback(resPacket.errorCode, resPacket.leagueCoin);
            }
        }
        else
        {
            showErrorCodeMsg(
                resPacket.errorCode);
        }
    }

    public bool CanExecuteTask()
    {
        // True only while at least one execution remains. It reads selfMemberInfo without a null
        // check, so initialisation must come first.
        return (selfMemberInfo.remainTaskTimes <= 0)?false:true;
    }

    /// <summary>
    /// 發送取得工會研究列表
    /// </summary>
    /// <param name="i_getLeagueResearchListCallback">傳出研究列表</param>
    public void SendLeagueGetResearchListPacket(Action<int, List<Packet.LeagueResearch>> i_getLeagueResearchListCallback)
    {
        getLeagueResearchListCallback = i_getLeagueResearchListCallback;
        var packet = new Packet.LeagueGetResearchListPacket();
        NetworkModule.SendPacketToServer<LeagueGetResearchListPacketRes>(packet,OnLeagueGetResearchListPacketRes,true);
    }

    /// <summary>
    /// 工會研究回傳狀態
    /// </summary>
    /// <param name="resPacket">傳回研究資料表</param>
    public void OnLeagueGetResearchListPacketRes(Packet.LeagueGetResearchListPacketRes resPacket)
    {

        if (resPacket.errorCode == 0)
        {
            if (getLeagueResearchListCallback != null)
            {

                // The list is only handed to the callback; m_LeagueResearch keeps its value.
                // Failures show the error window and leave the callback stored.
                getLeagueResearchListCallback(resPacket.errorCode,resPacket.researchs);
                getLeagueResearchListCallback = null;
            }
        }
        else
        {
            showErrorCodeMsg(resPacket.errorCode);
        }
    }

    /// <summary>
    /// 發送工會研究封包
    /// </summary>
    /// <param name="i_researchId">研究編號</param>
    /// <param name="i_getLeagueStudyResearchCallback">1.0 errorCode 2.0 pack物品為錢幣,依物品值大小判定錯誤以外，剩餘進扣除物品以外貨幣</param>
    public void SendLeagueStudyResearchPacket(long i_researchId,Packet.LeagueStudyResearchPacket.StudyType i_Type,LeagueInvestmentData investmentData, Action<int, Packet.Pack> i_getLeagueStudyResearchCallback)
    {
        // Convert.ToInt32 narrows researchType and throws OverflowException for ids outside the
        // int range. investmentData is kept for the response, which adds its gainLeagueExp to
        // Experience.
        getLeagueStudyResearchCallback = i_getLeagueStudyResearchCallback;
        var packet = new Packet.LeagueStudyResearchPacket
        {
            researchType = Convert.ToInt32(i_researchId),
            studyType = i_Type
        };
        researchData = investmentData;
        NetworkModule.SendPacketToServer<LeagueStudyResearchPacketRes>(packet, OnLeagueStudyResearchPacketRes, true);

    }

    public void OnLeagueStudyResearchPacketRes(Packet.LeagueStudyResearchPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // Marks today's study as done, which turns CanResearch and that badge condition off
            // until the daily reset.
            IsStudyResearch = true;
            Experience += researchData.gainLeagueExp;
            if (getLeagueStudyResearchCallback != null)
            {
                getLeagueStudyResearchCallback(resPacket.errorCode, resPacket.leagueCoin);
                getLeagueStudyResearchCallback = null;
            }

            if (updateLeagueHomepage != null)
                updateLeagueHomepage();
        }
        else
        {
            showErrorCodeMsg(resPacket.errorCode);
        }
    }

    public bool CanResearch()
    {
        // False once today's study is done or the guild owns no research. Length is read directly,
        // so m_LeagueResearch must have been set.
        return (IsStudyResearch || m_LeagueResearch.Length <= 0) ? false : true;
    }
    /// <summary>
    /// 開啟工會宴會封包
    /// </summary>
    public void SendLeagueOpenFeastPacket(Action<int> i_getLeagueFeastCallback)
    {
        // The response only reports success. Feast times change only through OnFeastPacketBc.
        getLeagueFeastCallback = i_getLeagueFeastCallback;
        var packet = new Packet.LeagueOpenFeastPacket();
        NetworkModule.SendPacketToServer<LeagueOpenFeastPacketRes>(packet,OnLeagueOpenFeastPacketRes,true);
    }

    public void OnLeagueOpenFeastPacketRes(Packet.LeagueOpenFeastPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            if (getLeagueFeastCallback != null)
            {
                getLeagueFeastCallback(resPacket.errorCode);
                getLeagueFeastCallback = null;
            }
        }
        else
        {
            showErrorCodeMsg(resPacket.errorCode);
        }
    }

    /// <summary>
    /// 發送吃工會宴會封包
    /// </summary>
    /// <param name="i_getLeagueEatFeastCallback"> 1.0 errorCode, 2.0 貨幣與物品[]值為0 </param>
    public void SendLeagueEatFeastPacket(Action<int, List<Packet.Pack>> i_getLeagueEatFeastCallback)
    {
        getLeagueEatFeastCallback = i_getLeagueEatFeastCallback;
        var packet = new Packet.LeagueEatFeastPacket();
        View.SendPacketToServer<LeagueEatFeastPacketRes>(packet,OnLeagueEatFeastPacketRes,true);

    }

    public void OnLeagueEatFeastPacketRes(Packet.LeagueEatFeastPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // Moves to the eaten band: HadFinishedEating becomes true, IsFeastCanUsed becomes
            // false, and the badge's feast condition stops applying.
            feastEndedTime = 0;
            if (this.FeastUseEvent != null)
                this.FeastUseEvent(feastEndedTime);

            if (getLeagueEatFeastCallback != null)
            {
                getLeagueEatFeastCallback(resPacket.errorCode, resPacket.point);
                getLeagueEatFeastCallback = null;
            }
        }
        else
        {
            showErrorCodeMsg(resPacket.errorCode);
            // The server says this player has already eaten, so the local state moves to the eaten
            // band as well.
            if(resPacket.errorCode == (int)ErrorCodeNumber.FeastAlreadyUsed)
                feastEndedTime = 0;
        }
    }

    /// <summary>
    /// 回傳公會研究靜態表已開啟研究的列表
    /// </summary>
    /// <returns></returns>
    public List<LeagueResearchData> getOpenLeagueResearchList()
    {
        // The fields are created where they are declared and never reassigned, so the live list
        // comes back. It is empty until setLeagueResearchStatic runs.
        if (m_IsOpenLeagueResearch != null)
        {
            return m_IsOpenLeagueResearch;
        }
        return null;
    }

    /// <summary>
    /// 回傳公會研究靜態表未開啟研究的列表
    /// </summary>
    /// <returns></returns>
    public List<LeagueResearchData> getCloseLeagueResearchList()
    {
        if (m_IsCloseLeagueResearch != null)
        {
            return m_IsCloseLeagueResearch;
        }
        return null;
    }

    /// <summary>
    /// 依類型,段數回傳設定好的靜態表
    /// </summary>
    /// <param name="i_Investment">第一類型 投資為工會 </param>
    /// <param name="i_investmentNumber">第二類型，投資祭祀為1</param>
    /// <returns>回傳工會投資靜態表</returns>
    public LeagueInvestmentData getLeagueInvestmentData(int i_Investment,int i_investmentNumber)
    {
        // Null when no row has both the given type and the given number.
        return dataModule.LoadSourceData<LeagueInvestmentData>().FirstOrDefault(x => x.investmentType == i_Investment && x.investmentNumber == i_investmentNumber);
    }

    /// <summary>
    /// 報入工會ＬＶ編號，會回傳工會LＶ靜態表檔
    /// </summary>
    /// <param name="i_levelID">工會LＶ編號</param>
    /// <returns>工會等級靜態表</returns>
    public LeagueLevelData getLeagueLevelData (int i_levelID)
    {
        // Same lookup as GetLevelData. It returns null for a level missing from the table.
        return dataModule.LoadSourceData<LeagueLevelData>().FirstOrDefault(x => x.level == i_levelID);
    }

    /// <summary>
    /// 用來將公會研究封包與靜態表研究做互相分類
    /// </summary>
    /// <param name="i_LeagueResearchData">公會靜態表</param>
    /// <param name="i_LeagueResearch">公會研究類型與等級</param>
    public void setLeagueResearchStatic(LeagueResearchData[] i_LeagueResearchData,  List<Packet.LeagueResearch> i_LeagueResearch)
    {
        // Both output lists are rebuilt from scratch on each call, so earlier results never mix
        // with new ones.
        Packet.LeagueResearch[] m_researchArray = i_LeagueResearch.ToArray();
        m_IsOpenLeagueResearch.Clear();
        m_IsCloseLeagueResearch.Clear();

        //i_LeagueResearchData 靜態表的研究
        //m_LeagueResearch 封包的研究

        //封包有東西，就把有的研究加進去
        if (m_researchArray.Length != 0 )
        {
            // Matching reads m_LeagueResearch, the owned list set through setLeagueResearchList.
            // The i_LeagueResearch argument only decides, by being non-empty, whether matching
            // runs. A static row counts as open when both its type and its level match an owned
            // entry.
            for (int i = 0; i < i_LeagueResearchData.Length; ++i)
            {
                foreach (Packet.LeagueResearch iData in m_LeagueResearch)
                {
                    if (iData.researchType ==  i_LeagueResearchData[i].researchType && iData.lv == i_LeagueResearchData[i].projectLevel)
                    {
                        m_IsOpenLeagueResearch.Add(i_LeagueResearchData[i]);
                    }
                }
            }
        }

        //有已開啟的研究時，只把未開啟類型的第1級加入未開啟列表
        if (m_IsOpenLeagueResearch.Count != 0)
        {
            // Example: static rows (type 1, lv 1), (1, 2) and (2, 1) with owned research (1, 2)
            // give open = [(1, 2)] and closed = [(2, 1)], because type 1 already has an open row.
            bool m_isInsert = true;
            for (int i = 0; i < i_LeagueResearchData.Length; ++i)
            {
                if (i_LeagueResearchData[i].projectLevel == 1)
                {
                    foreach (LeagueResearchData iData in m_IsOpenLeagueResearch.ToArray())
                    {
                        if (iData.researchType == i_LeagueResearchData[i].researchType)
                        {
                            m_isInsert = false;
                            break;
                        }
                    }

                    if (m_isInsert)
                    {
                        m_IsCloseLeagueResearch.Add(i_LeagueResearchData[i]);
                    }
                    // Reset for each level-1 row, so a match for one type does not keep later
                    // types out.
                    m_isInsert = true;
                }
            }
        }
        else
        {
            // With nothing open, every level-1 row counts as closed. For the example rows that is
            // (1, 1) and (2, 1).
            for (int i = 0; i < i_LeagueResearchData.Length; ++i)
            {
                if (i_LeagueResearchData[i].projectLevel == 1)
                {
                    m_IsCloseLeagueResearch.Add(i_LeagueResearchData[i]);
                }
            }
        }
    }

    /// <summary>
    /// 工會研究表的狀況(外部讀取)
    /// </summary>
    /// <returns></returns>
    public Packet.LeagueResearch[] getLeagueResearchList()
    {
        return m_LeagueResearch;
    }

    /// <summary>
    /// 工會研究表的狀況(內部設定)
    /// </summary>
    /// <param name="i_LeagueResearch"></param>
    public void setLeagueResearchList(Packet.LeagueResearch[] i_LeagueResearch)
    {
        // Stores the caller's array without copying it, so later changes to that array show up in
        // CanResearch and the property bonuses.
        m_LeagueResearch = i_LeagueResearch;
    }

    /// <summary>
    /// 發送每日祭祀請求封包
    /// 回傳 0成功，其他失敗
    /// </summary>
    /// <param name="type">祭祀種類</param>
    /// <param name="callback"></param>
    public void WorshipGoddess(int type, Action<int> callback)
    {
        // Handles the early failures. It builds a response packet only to read its errorCode back,
        // so local and server failures reach the caller the same way, and a null callback is
        // ignored.
        Action<int> errorCode_Callback = (int errorCode_)=>
        {
            if (callback != null)
            {
                var res = new Packet.LeagueWorshipPacketRes
                {
                    errorCode = errorCode_,
                };
                callback(res.errorCode);
            }
            return;
        };

        //確認是否還有工會
        if (!IsAlreadyJoin())
        {
            errorCode_Callback((int)ErrorCodeNumber.WorshipNotJoin);
            return;
        }

        //確認是否已祭祀
        if (IsWorshiped)
        {
            errorCode_Callback((int)ErrorCodeNumber.WorshipAlready);
            return;
        }

        // Stored before the lookup, so the response finds the same investment row.
        worshipType = type;
        // Assumes the type matches a worship row. worshipData is dereferenced without a null check.
        LeagueInvestmentData worshipData = GetWorshipList().FirstOrDefault(x => x.investmentNumber == worshipType);

        //確認消除的貨幣是否有足夠
        int commitAmount = dataModule.bagService.FindByItemId(worshipData.useMoney.id).amount;
        // Example: a cost of 100 with 80 of the useMoney item in the bag returns
        // WorshipItemNotEnough locally and nothing is sent.
        if (commitAmount < worshipData.cost)
        {
            errorCode_Callback((int)ErrorCodeNumber.WorshipItemNotEnough);
            return;
        }

        // Stored only after the local checks pass, so a failed local check leaves any earlier
        // pending callback untouched.
        worshipCallback = callback;

        var packet = new Packet.LeagueWorshipPacket
        {
            type = (Packet.LeagueWorshipPacket.WorshipType)type,
        };
        
        NetworkModule.SendPacketToServer<Packet.LeagueWorshipPacketRes>(packet, OnWorshipGoddessRes, true);
    }
    /// <summary>
    /// 回傳祭祀封包狀態
    /// </summary>
    /// <param name="resPacket"></param>
    private void OnWorshipGoddessRes(Packet.LeagueWorshipPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            IsWorshiped = true;

            // On success the row is found again by worshipType. Example: gainLeagueFund 50,
            // gainLeagueExp 20 and cost 100 raise Foundation by 50 and Experience by 20, add the
            // reward pack and remove 100 of the currency. The player's cached entry also gains 20
            // in both today's and total contribution.
            LeagueInvestmentData worshipData = GetWorshipList().FirstOrDefault(x => x.investmentNumber == worshipType);
            Foundation += worshipData.gainLeagueFund;
            Experience += worshipData.gainLeagueExp;
            dataModule.bagService.AddItem(resPacket.leagueCoin, true);
            dataModule.bagService.RemoveItemByItemId(worshipData.useMoney.id, worshipData.cost);
            if (memberList.Count > 0)
            {
                LeagueMemberInfo selfMember = memberList.FirstOrDefault(x => x.playerId == dataModule.playerService.playerId);
                if (selfMember != null)
                {
                    selfMember.todayContribution += worshipData.gainLeagueExp;
                    selfMember.totalContribution += worshipData.gainLeagueExp;
                }
            }
        }
        else
        {
            switch (resPacket.errorCode)
            {
                case (int)ErrorCodeNumber.WorshipNotJoin:
                    ClearData();
                    break;
                case (int)ErrorCodeNumber.WorshipAlready:
                    // Brings the local flag into line so CanWorship turns false.
                    IsWorshiped = true;
                    break;
                case (int)ErrorCodeNumber.WorshipItemNotEnough:
                    break;
            }


        }

        if (worshipCallback != null)
        {
            worshipCallback(resPacket.errorCode);
            worshipCallback = null;
        }
    }

    public LeagueLevelData GetLevelDataNow()
    {
        return GetLevelData(LeagueLevel);
    }

    public LeagueLevelData GetLevelData(int level)
    {
        var leagueLevelDatas = dataModule.LoadSourceData<LeagueLevelData>();
        // Null when the table has no row for the level, so AcceptAskJoin needs a row for the
        // current level.
        return leagueLevelDatas.FirstOrDefault(x => x.level == level);
    }

    /// <summary>
    /// 發送拿取目前工會任務清單(可依Id找到任務靜態表)
    /// </summary>
    /// <param name="type">拿取任務類型</param>
    /// <param name="i_getLeagueGetTaskListCallback">回傳錯誤代碼(0 表示成功)與任務Id清單</param>
    public void SendLeagueGetTaskListPacket(Packet.LeagueGetTaskListPacket.GetTaskType type, Action<int, List<long>> i_getLeagueGetTaskListCallback)
    {
        getLeagueGetTaskListCallback = i_getLeagueGetTaskListCallback;
        var packet = new Packet.LeagueGetTaskListPacket
        {
            getTaskType = type
        };
        NetworkModule.SendPacketToServer<LeagueGetTaskListPacketRes>(packet, OnLeagueGetTaskListPacketRes, true);
    }

    /// <summary>
    /// 回應公會任務清單請求的封包
    /// </summary>
    /// <param name="resPacket"></param>
    public void OnLeagueGetTaskListPacketRes(Packet.LeagueGetTaskListPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            if (getLeagueGetTaskListCallback != null)
            {
                // The task ids go to the callback only on success. Failures show the error window
                // and keep the callback stored.
                getLeagueGetTaskListCallback(resPacket.errorCode,resPacket.taskIds);
                getLeagueGetTaskListCallback = null;
            }
        }
        else
        {
            showErrorCodeMsg(resPacket.errorCode);
        }
    }

    /// <summary>
    /// 發送購買工會公會研究封包
    /// </summary>
    /// <param name="i_researchType">研究類型</param> 
    /// <param name="i_getLeagueBuyResearchCallback">回傳錯誤代碼</param> 
    public void SendLeagueBuyResearchPacket(int i_researchType ,Action<int> i_getLeagueBuyResearchCallback)
    {
        getLeagueBuyResearchCallback = i_getLeagueBuyResearchCallback;
        var packet = new Packet.LeagueBuyResearchPacket { 
        researchType = i_researchType
        };
        NetworkModule.SendPacketToServer<LeagueBuyResearchPacketRes>(packet,OnLeagueBuyResearchPacketRes,true);
    }

    /// <summary>
    /// 回應購買工會研究封包
    /// </summary>
    /// <param name="resPacket"></param>
    public void OnLeagueBuyResearchPacketRes(Packet.LeagueBuyResearchPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // Funds go down locally by LEAGUE_RESEARCH_OPEN_COST, converted with Convert.ToInt32,
            // which throws for values outside the int range.
            Foundation -= Convert.ToInt32(ParameterData.Find(ParameterEnum.LEAGUE_RESEARCH_OPEN_COST));
            if(getLeagueBuyResearchCallback != null)
            {
                getLeagueBuyResearchCallback(resPacket.errorCode);
                getLeagueBuyResearchCallback = null;
            }
        }
        else
        {
            showErrorCodeMsg(resPacket.errorCode);
        }
    }


    /// <summary>
    /// Daily reset: worship and study become available again. param_ is not read, and the badge is
    /// not recomputed here.
    /// </summary>
    public void OnResetTimeUpEvent(object[] param_)
    {
        IsWorshiped = false;
        IsStudyResearch = false;
    }


    public override void OnReorganizeFinished()
    {
        // A finished reorganize is handled the same way as a daily reset.
        OnResetTimeUpEvent(null);
    }

    /// <summary>
    /// 導入工會任務API，可依id拿取工會任務
    /// </summary>
    /// <param name="i_MissionID">工會任務INDEX</param>
    /// <returns>工會任務靜態</returns>
    public LeagueMissionData getLeagueMissionData(long i_MissionID)
    {
        return dataModule.LoadSourceData<LeagueMissionData>().FirstOrDefault(x => x.id == i_MissionID);
    }

    /// <summary>
    /// 輸入對應工會研究類型，此API回傳該價值
    /// </summary>
    /// <param name="i_LeagueResearchType">工會研究類型</param>
    /// <returns></returns>
    public int getLeagueResearchPropertyAdd(LeagueEnum.eLeagueResearchType i_LeagueResearchType)
    {
        if(m_LeagueResearch == null || m_LeagueResearch.Length == 0)
        {
            return 0;
        }
        else
        {
            foreach (Packet.LeagueResearch iData in m_LeagueResearch)
            {
                if (iData.researchType == (int)i_LeagueResearchType)
                {
                    // Returns the static value for the first owned research of the requested type
                    // at its owned level. The result is 0 when the list is null or empty, or when
                    // the type is not owned.
                    return dataModule.LoadSourceData<LeagueResearchData>().FirstOrDefault(x => x.researchType == iData.researchType && x.projectLevel == iData.lv).value;
                }
            }
        }

        return 0;
    }
    
    /// <summary>
    /// 工會宴靜態表(從ＬＶ接到對應的工會宴表)
    /// </summary>
    public LeagueFeastData getLeagueFeastDataNow()
    {
        // Finds the feast row whose nested level matches LeagueLevel, or null when there is none.
        return dataModule.LoadSourceData<LeagueFeastData>().FirstOrDefault(x => x.level.level == LeagueLevel);
    }

    public void CheckHomepageRedHint()
    {
        // Lights the guild badge when any one condition holds, tested in order and stopping at the
        // first: uneaten open feast, worship available, task executions left, research available,
        // then a battle in progress for a registered guild. Otherwise the badge is turned off.
        // CanExecuteTask and CanResearch need selfMemberInfo and m_LeagueResearch to be set.
        IHomepageService homepageService = TeldatiaModuleManager.dataModule.homepageService;

        // This branch fires before the feast end time while the player has not eaten,
        // with a real positive end time.
        if (!IsFeastTimeOpenYet
            && !HadFinishedEating
            && DateTime.Compare(TeldatiaModuleManager.timeModule.Now, TeldatiaModuleManager.dataModule.leagueService.FeastEndedTime) < 0
            )
        {
            homepageService.SetupHints(SystemIdEnum.LEAGUE, true);
            return;
        }

        if (CanWorship())
        {

            homepageService.SetupHints(SystemIdEnum.LEAGUE, true);
            return;
        }

        if (CanExecuteTask())
        {
            homepageService.SetupHints(SystemIdEnum.LEAGUE, true);
            return;
        }

        if (CanResearch())
        {
            homepageService.SetupHints(SystemIdEnum.LEAGUE, true);
            return;
        }


        if (checkLeagueBattleHint())
        {
            homepageService.SetupHints(SystemIdEnum.LEAGUE, true);
            return;
        }

        homepageService.SetupHints(SystemIdEnum.LEAGUE, false);
    }
    #endregion

    #region league battle    

    public void GetBattleOpenState()
    {
        // Nothing is sent outside a guild or when territory war is not Ready. The stored battle
        // times and counters then keep their last values.
        if(!IsAlreadyJoin())
            return;

        var sysstate = dataModule.systemIdService.GetSystemOpenState(SystemId.LEAGUE_TERRITORY_WAR);
        if(sysstate != SystemIdService.SystemOpenState.Ready)
            return;

        var packet = new LeagueBattleGetBattleOpenStateByLeaguePacket();
        NetworkModule.SendPacketToServer<LeagueBattleGetBattleOpenStateByLeaguePacketRes>(packet, OnGetBattleOpenStateResponce, true);
    }

    public void OnGetBattleOpenStateResponce(LeagueBattleGetBattleOpenStateByLeaguePacketRes resPacket)
    {
        if(resPacket.errorCode != 0)
            return;


        // The server's phase is kept as the fallback for BattleTimeState. The join flag gates both
        // the badge condition and the CanXxx reason checks.
        this.timeState = resPacket.state;
        this.IsJoinBattle = resPacket.isJoin;

        var counterModule = TeldatiaModuleManager.counterModule;
        var timemodul = TeldatiaModuleManager.timeModule;

        joinTime = timemodul.ConvertToLocalTime(resPacket.joinTime);    // 報名時間
        pairTime = timemodul.ConvertToLocalTime(resPacket.pairTime);    // 配對時間
        openTime = timemodul.ConvertToLocalTime(resPacket.openTime);    // 開戰時間
        endTime = timemodul.ConvertToLocalTime(resPacket.endTime);    // 結束時間


        DateTime nowTime = timemodul.Now;

        // The old start counter is removed before a new one is added, so at most one start counter
        // stays live. When the open time has already passed, no new one is added.
        if (BattleStartTimer != null)
            counterModule.RemoveCounter(BattleStartTimer);

        if (nowTime < this.openTime)
        {
            this.BattleStartTimer = new BattleStartTimeCounter(openTime, this);

            if (counterModule != null)
                counterModule.AddCounter(this.BattleStartTimer);
        }

        // Same replacement for the end counter. Once the end time passes, no counter remains, and
        // further refreshes wait for the next info answer.
        if (BattleEndTimer != null)
            counterModule.RemoveCounter(BattleEndTimer);

        if(nowTime < this.endTime)
        {
            this.BattleEndTimer = new BattleEndTimeCounter(endTime, this);
            counterModule.AddCounter(BattleEndTimer);
        }

        CheckHomepageRedHint();
    }

    private bool checkLeagueBattleHint()
    {
        var timemodul = TeldatiaModuleManager.timeModule;
        var nowTime = timemodul.Now;

        // Both bounds are strict, so the exact open and end moments do not light the badge.
        if((openTime < nowTime && nowTime < endTime) && IsJoinBattle == true)
            return true;

        return false;
    }

    public TimeSpan GetBattleStartTimeSpan 
    {
        // Negative once the open time has passed. Callers get a raw difference with no clamping.
        get{ return openTime - TeldatiaModuleManager.timeModule.Now; }
    }

    /// <summary>
    /// 將一個公會宴會開放時間傳送給Server
    /// </summary>
    /// <param name="openHour_">開啟時間位置，0~23</param> 
    /// <param name="callback">回傳錯誤代碼</param> 
    public void SendFeastOpenToServer(int openHour_,System.Action<int> callback)
    {
        // Only a 0 answer stores the hour locally. The callback stays in its field after use and
        // is replaced by the next call.
        this.onSetFeastOpenTimeCallback = callback;
        var packet = new Packet.LeagueSetFeastOpenTimePacket { openHour = openHour_ };
        NetworkModule.SendPacketToServer<
            Packet.LeagueSetFeastOpenTimePacketRes>(
            packet,
            (Packet.LeagueSetFeastOpenTimePacketRes resPacket) => { 
                if(resPacket.errorCode == 0)
                {
                    repeatFeastOpenTime = openHour_;
                }
                if (this.onSetFeastOpenTimeCallback != null)
                    this.onSetFeastOpenTimeCallback(resPacket.errorCode);
                return;
            }, true);
    }
    /// <summary>
    /// 紀錄是否有參加工會戰
    /// </summary>
    public bool IsJoinBattle { get; private set; }

    public LeagueBattleTimeState BattleTimeState
    {
        get
        {
            DateTime nowTime = TeldatiaModuleManager.timeModule.Now;

            // Phases come from the local clock. Example: at exactly pairTime, the Join test (now <
            // pairTime) and the Pair test (pairTime < now) both fail, as do the later tests, so
            // the server's last timeState is returned.
            if (joinTime <= nowTime && nowTime < pairTime)
                return LeagueBattleTimeState.Join;
            else if (pairTime < nowTime && nowTime < openTime)
                return LeagueBattleTimeState.Pair;
            else if (openTime < nowTime && nowTime < endTime)
                return LeagueBattleTimeState.Fight;
            else if (endTime < nowTime)
                return LeagueBattleTimeState.Over;

            return this.timeState;
        }
    }

    public TimeSpan LeagueBattleTimeSpan()
    {

        DateTime nowTime = TeldatiaModuleManager.timeModule.Now;

        // Time left until the next boundary of the current phase. A fallback state outside the
        // four cases gives zero.
        switch (BattleTimeState)
        {
            case LeagueBattleTimeState.Join:
                return pairTime - nowTime;
            case LeagueBattleTimeState.Pair:
                return openTime - nowTime;
            case LeagueBattleTimeState.Fight:
                return endTime - nowTime;
            case LeagueBattleTimeState.Over:
                // Over measures toward joinTime, which gives a negative span when joinTime is
                // already past.
                return joinTime - nowTime;
        }

        return TimeSpan.Zero;
    }

    /// <summary>
    /// 取得公會事件紀錄，nowCount 為 0 時重新讀取，小於 0 時接續目前數量讀取
    /// </summary>
    /// <param name="nowCount">目前已讀取數量</param>
    /// <param name="callback">回傳錯誤代碼</param>
    public void GetEventList(int nowCount = 0, Action<int> callback = null)
    {
        // A positive nowCount is sent as given and keeps the cache. Only the latest callback is
        // kept.
        getNextLogCallback = callback;
        if (nowCount == 0)
            eventLogs.Clear();
        else if (nowCount < 0)
            nowCount = eventLogs.Count;

        var packet = new Packet.LeagueGetEventLogPacket
        {
            nowCount = nowCount,
        };

        NetworkModule.SendPacketToServer<Packet.LeagueGetEventLogPacketRes>(packet, OnGetEventListRes, true);
    }

    private void OnGetEventListRes(Packet.LeagueGetEventLogPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            foreach (LeagueEventLog log in resPacket.logs)
            {
                // A log already cached with the same time and content is skipped, so overlapping
                // pages do not duplicate entries.
                LeagueEventLog exists = eventLogs.FirstOrDefault(x => x.time == log.time && x.content == log.content);
                if (exists == null)
                    eventLogs.Add(log);
            }
        }

        if (getNextLogCallback != null)
        {
            getNextLogCallback(resPacket.errorCode);
            getNextLogCallback = null;
        }
    }

    /// <summary>
    /// Counter aimed at the battle open time. When it fires it waits one second, then asks for the
    /// battle state again, and that answer schedules the next counters, so the client follows each
    /// phase boundary.
    /// </summary>
    public class BattleStartTimeCounter : BaseCounter
    {
        private LeagueService leagueService;


        public BattleStartTimeCounter(DateTime targetTime, LeagueService leagueService)
            : base(targetTime)
        {
            this.leagueService = leagueService;
        }

        public override System.Collections.IEnumerator TimeUp()
        {
            // Unity's WaitForSeconds puts the refresh one second after the target time.
            yield return new UnityEngine.WaitForSeconds(1f);

            if (leagueService != null)
                leagueService.GetBattleOpenState();

            yield break;
        }
    }
    /// <summary>
    /// Counter aimed at the battle end time. It works like the start counter, so the state is
    /// refreshed once the battle is over.
    /// </summary>
    public class BattleEndTimeCounter : BaseCounter
    {
        private LeagueService leagueService;


        public BattleEndTimeCounter(DateTime targetTime, LeagueService leagueService)
            : base(targetTime)
        {
            this.leagueService = leagueService;
        }

        public override System.Collections.IEnumerator TimeUp()
        {
            yield return new UnityEngine.WaitForSeconds(1f);

            if (leagueService != null)
                leagueService.GetBattleOpenState();

            yield break;
        }
    }
    #endregion

    #region league battle variable
    private DateTime joinTime;
    private DateTime pairTime;
    private DateTime openTime;
    private DateTime endTime;

    /// <summary>
    /// The server's phase from the last answer. BattleTimeState falls back to it whenever no local
    /// band matches, for example exactly on a boundary.
    /// </summary>
    private LeagueBattleTimeState timeState;

    private BattleStartTimeCounter BattleStartTimer;
    private BattleEndTimeCounter BattleEndTimer;

    #endregion

    /// <summary>
    /// Returns a reason code rather than a bool, and none lets the action go ahead. A guild not
    /// registered for battle always gets none; otherwise only the Join phase allows leaving.
    /// </summary>
    public CanNotDoReasonInLeagueBattle CanLeaveLeague()
    {
        if (IsJoinBattle == false)
            return CanNotDoReasonInLeagueBattle.none;
        switch (this.BattleTimeState)
        {
            //有報名還沒配對,報名時間
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Join:
                return CanNotDoReasonInLeagueBattle.none;

            //配對時間
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Pair:
                return CanNotDoReasonInLeagueBattle.pair_time;

            //戰爭中
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Fight:
                return CanNotDoReasonInLeagueBattle.fight_time;

            //戰爭結束
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Over:
                return CanNotDoReasonInLeagueBattle.over_counting_time;
        }

        return CanNotDoReasonInLeagueBattle.none;
    }

    public CanNotDoReasonInLeagueBattle CanDisbandLeague()
    {
        if (IsJoinBattle == false)
            return CanNotDoReasonInLeagueBattle.none;

        switch (this.BattleTimeState)
        {
            //有報名還沒配對,報名時間
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Join:
                // Stricter than leaving: even during the Join phase a registered guild cannot
                // disband and gets join_finish.
                return CanNotDoReasonInLeagueBattle.join_finish;

            //配對時間
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Pair:
                return CanNotDoReasonInLeagueBattle.pair_time;

            //戰爭中
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Fight:
                return CanNotDoReasonInLeagueBattle.fight_time;

            //戰爭結束
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Over:
                return CanNotDoReasonInLeagueBattle.over_counting_time;
        }

        return CanNotDoReasonInLeagueBattle.none;
    }

    public CanNotDoReasonInLeagueBattle CanTransgerPresident()
    {
        if (IsJoinBattle == false)
            return CanNotDoReasonInLeagueBattle.none;

        switch (this.BattleTimeState)
        {
            //有報名還沒配對,報名時間
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Join:
                return CanNotDoReasonInLeagueBattle.none;

            //配對時間
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Pair:
                return CanNotDoReasonInLeagueBattle.pair_time;

            //戰爭中
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Fight:
                return CanNotDoReasonInLeagueBattle.fight_time;

            //戰爭結束
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Over:
                return CanNotDoReasonInLeagueBattle.over_counting_time;
        }
        return CanNotDoReasonInLeagueBattle.none;
    }

    public CanNotDoReasonInLeagueBattle CanAddNewMember()
    {
        if (IsJoinBattle == false)
            return CanNotDoReasonInLeagueBattle.none;

        switch (this.BattleTimeState)
        {
            //有報名還沒配對,報名時間
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Join:
                return CanNotDoReasonInLeagueBattle.none;

            //配對時間
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Pair:
                return CanNotDoReasonInLeagueBattle.pair_time;

            //戰爭中
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Fight:
                return CanNotDoReasonInLeagueBattle.fight_time;

            //戰爭結束
            case LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Over:
                return CanNotDoReasonInLeagueBattle.over_counting_time;
        }
        return CanNotDoReasonInLeagueBattle.none;

    }

    /// <summary>
    /// 依錯誤代碼顯示公會訊息視窗
    /// </summary>
    /// <param name="i_errorCode">錯誤代碼</param>
    public void showErrorCodeMsg(int i_errorCode)
    {
        // Known codes map to localized texts under the guild title. Any other code goes to the
        // generic error-code window.
        Action<string> showMessage = (string message) =>
        {
            string title = dataModule.GetGameText("LEAGUE_TITLE_MESSAGE");
            NewMessageWindow.Basic(title, message, true);
        };

        switch (i_errorCode)
        {
            case (int)ErrorCodeNumber.LeagueDescriptionTooLong:
                showMessage(dataModule.GetGameText("LEAGUE_DESCRIPTION_TOOLONG"));
                break;
            case (int)ErrorCodeNumber.UserNotHaveLeagueToEditLeagueDescription:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTHAVELEAGUE_TOEDITLEAGUEDESCRIPTION"));
                break;
            case (int)ErrorCodeNumber.NotLeaderCantEditDescription:
                showMessage(dataModule.GetGameText("LEAGUE_NOTLEADER_CANTEDITDESCRIPTION"));
                break;
            case (int)ErrorCodeNumber.LeagueAnnouncementTooLong:
                showMessage(dataModule.GetGameText("LEAGUE_ANNOUNCEMENT_TOOLONG"));
                break;
            case (int)ErrorCodeNumber.UserNotLeagueCantEditAnnouncement:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEAGUE_CANTEDITANNOUNCEMENT"));
                break;
            case (int)ErrorCodeNumber.NotLeaderToEditAnnouncement:
                showMessage(dataModule.GetGameText("LEAGUE_NOTLEADER_TOEDITANNOUNCEMENT"));
                break;
            case (int)ErrorCodeNumber.UserNotLeagueToUpgradeLeagueLv:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEAGUE_TOUPGRADELEAGUELV"));
                break;
            case (int)ErrorCodeNumber.UserNotLeaderCantUpgradeLeagueLevel:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEADER_CANTUPGRADELEAGUELEVEL"));
                break;
            case (int)ErrorCodeNumber.FoundationOfLeagueNotEnoughToUpgradeLeagueLevel:
                showMessage(dataModule.GetGameText("LEAGUE_FOUNDATIONOFLEAGUENOTENOUGH_TOUPGRADELEAGUELEVEL"));
                break;
            case (int)ErrorCodeNumber.UserNotTaskToExecute:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTTASKTOEXECUTE"));
                break;
            case (int)ErrorCodeNumber.UserTaskExecuteTimesNotEnough:
                showMessage(dataModule.GetGameText("LEAGUE_USERTASKEXECUTETIMESNOTENOUGH"));
                break;
            case (int)ErrorCodeNumber.RequiredItemsNotEnoughToExecuteTask:
                showMessage(dataModule.GetGameText("LEAGUE_REQUIREDITEMSNOTENOUGHTOEXECUTETASK"));
                break;
            case (int)ErrorCodeNumber.ExecuteTaskChangeLeagueWaitTime:
                showMessage(dataModule.GetGameText("LEAGUE_CHANGE_LEAGUE_WAIT"));
                break;
            case (int)ErrorCodeNumber.UserNotLeagueCantGetResearchList:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEAGUE_CANTGETRESEARCHLIST"));
                break;
            case (int)ErrorCodeNumber.UserNotLeagueCantStudyResearch:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEAGUE_CANTSTUDYRESEARCH"));
                break;
            case (int)ErrorCodeNumber.LeagueNotBuyThisResearchToStudyIt:
                showMessage(dataModule.GetGameText("LEAGUE_NOTBUYTHISRESEARCHTOSTUDYIT"));
                break;
            case (int)ErrorCodeNumber.ItemsNotEnoughToStudyLeagueResearch:
                showMessage(dataModule.GetGameText("LEAGUE_ITEMSNOTENOUGHTOSTUDYLEAGUERESEARCH"));
                break;
            case (int)ErrorCodeNumber.ExpAndLevelOfResearchMaxToStudyResearch:
                showMessage(dataModule.GetGameText("LEAGUE_EXPANDLEVELOFRESEARCHMAXTOSTUDYRESEARCH"));
                break;
            case (int)ErrorCodeNumber.ResearchChangeLeagueWithTime:
                showMessage(dataModule.GetGameText("LEAGUE_CHANGE_LEAGUE_WAIT"));
                break;
            case (int)ErrorCodeNumber.UserNotLeagueToOpenFeast:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEAGUE_TOOPENFEAST"));
                break;
            case (int)ErrorCodeNumber.UserNotLeaderCantOpenFeast:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEADER_CANTOPENFEAST"));
                break;
            case (int)ErrorCodeNumber.NotFeastOpenTime:
                showMessage(dataModule.GetGameText("LEAGUE_NOTFEASTOPENTIME"));
                break;
            case (int)ErrorCodeNumber.TodayFeastIsOpen:
                showMessage(dataModule.GetGameText("LEAGUE_TODAYFEASTISOPEN"));
                break;
            case (int)ErrorCodeNumber.LeagueFoundationToOpenFeast:
                showMessage(dataModule.GetGameText("LEAGUE_LEAGUEFOUNDATION_TOOPENFEAST"));
                break;
            case (int)ErrorCodeNumber.UserNotLeagueToEatFeast:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEAGUE_TOEATFEAST"));
                break;
            case (int)ErrorCodeNumber.LeagueFeastNotOpeningToEat:
                showMessage(dataModule.GetGameText("LEAGUE_LEAGUEFEASTNOTOPENINGTOEAT"));
                break;
            case (int)ErrorCodeNumber.UserNotLeagueToBuyResearch:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEAGUETOBUYRESEARCH"));
                break;
            case (int)ErrorCodeNumber.ResearchAlreadyBuy:
                showMessage(dataModule.GetGameText("LEAGUE_RESEARCHALREADYBUY"));
                break;
            case (int)ErrorCodeNumber.FoundationNotEnoughToBuyResearch:
                showMessage(dataModule.GetGameText("LEAGUE_FOUNDATIONNOTENOUGH_TOBUYRESEARCH"));
                break;
            case (int)ErrorCodeNumber.ResearchTypeNotFoundToBuy:
                showMessage(dataModule.GetGameText("LEAGUE_RESEARCHTYPENOTFOUNDTOBUY"));
                break;
            case (int)ErrorCodeNumber.UserNotLeagueToGetTaskList:
                showMessage(dataModule.GetGameText("LEAGUE_USERNOTLEAGUE_TOGETTASKLIST"));
                break;
            case (int)ErrorCodeNumber.MoneyNotEnoughToRefreshLeagueTaskList:
                showMessage(dataModule.GetGameText("LEAGUE_MONEYNOTENOUGH_TOREFRESHLEAGUETASKLIST"));
                break;
            case (int)ErrorCodeNumber.FeastAlreadyUsed:
                showMessage(dataModule.GetGameText("LEAGUE_FEAST_EAT_ALREADY_MESSAGE"));
                break;
            default:
                NewMessageWindow.ErrorCode(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), i_errorCode);
                break;
        }

        // Runs for every code, so the loading overlay always closes once the error is shown.
        LoadingAnimation.Close();
    }

    /// <summary>
    /// NOT_IN_BATTLE and OK are aliases of none and compare equal to it.
    /// </summary>
    public enum CanNotDoReasonInLeagueBattle
    {
        none,
        join_finish,
        pair_time,
        fight_time,
        over_counting_time,
        /// <summary>
        /// No guild battle stands in the way: the action may go on.
        /// </summary>
        NOT_IN_BATTLE = none,
        OK = none,
    }
    #region err code region
    /// <summary>
    /// These are the values the server returns in errorCode. The local checks return the same
    /// values, so one switch covers both sources.
    /// </summary>
    public enum ErrorCodeNumber
    {
        ///<summary>創造公會，名字是空的 </summary>
        CreateEmpty = -390101,
        ///<summary> 創造公會，公會名稱太長了 </summary>
        CreateTooLong = -390102,
        ///<summary>創造公會，金額不足 </summary>
        CreateCostNotEnough = -390103,
        ///<summary> 創造公會，公會名稱已被使用 </summary>
        CreateHasTheSameName = -390104,
        ///<summary>創造公會，已加入公會 </summary>
        CreateAlreadyHave = -390105,
        ///<summary> 創造公會，名稱含有敏感字 </summary>
        CreateWithBanWord = -390106,

        ///<summary> 申請加入公會，公會不存在 </summary>
        JoinNotFound = -390701,
        ///<summary> 申請加入公會，申請數已達上限</summary>
        JoinAskMax = -390702,
        ///<summary> 該公會人數最大</summary>
        JoinMemberMax = -390703,
        /// <summary>
        /// Also returned locally by AskForJoin when the player is already in a guild.
        /// </summary>
        JoinAlreadyHave = -390704,

        ///<summary> 取消加入公會，申請不存在</summary>
        CancelJoinNotFound = -390901,

        ///<summary> 獲得公會資訊，未加入公會</summary>
        GetInfoNotJoin = -391101,

        ///<summary>獲得公會成員列表，未加入公會</summary>
        GetMemberListNotJoin = -391901,

        ///<summary> 退出公會，未加入公會</summary>
        ExitNotJoin = -392101,

        ///<summary> 解散公會，未加入公會</summary>
        DisbandNotJoin = -392301,
        ///<summary> 解散公會，不是會長</summary>
        DisbandNotPresident = -392302,

        AppointNotJoin = -392501,
        AppointNotPresident = -392502,
        AppointNotMember = -392503,
        /// <summary>
        /// CheckAppointRule returns this when three vice presidents are already cached.
        /// </summary>
        AppointViceMax = -392504,
        AppointTargetNotNormal = -392505,

        DismissViceNotJoin = -392701,
        DismissViceNoPower = -392702,
        DismissViceTargetNotJoin = -392703,

        TransferPresidentNotJoin = -392901,
        TransferPresidentNotPresident = -392902,
        TransferPresidentTargetNotMember = -392903,

        JoinListNotJoin = -393101,
        JoinListNoPower = -393102,

        //回覆公會加入申請
        JoinAnswerNotJoin = -393301,
        JoinAnswerNoPower = -393302,
        JoinAnswerNoAsk = -393303,
        JoinAnswerTypeNoDefine = -393304,
        JoinAnswerJoinMax = -393305,

        //祭祀
        WorshipNotJoin = -393501,
        WorshipAlready = -393502,
        WorshipItemNotEnough = -393503,
        WorshipChangeWaitTime = -393504,

        //踢除成員，不存在公會
        RemoveMemberNotJoin = -394901,
        //踢除成員，權限不足
        RemoveMemberNoPower = -394902,
        //踢除成員，目標不存在
        RemoveMemberNotMember = -3904903,

        //公會描述太長
        LeagueDescriptionTooLong = -391301,
        //編輯描述錯誤，會員沒有公會
        UserNotHaveLeagueToEditLeagueDescription = -391302,
        //編輯描述錯誤，不是會長
        NotLeaderCantEditDescription = -391303,


        //公會公告太長
        LeagueAnnouncementTooLong = -391501,
        //該會員沒有工會可以編輯公告
        UserNotLeagueCantEditAnnouncement = -391502,
        //該會員不是會長，不可編輯
        NotLeaderToEditAnnouncement = -391503,

        //強化公會等級
        ///<summary> 強化工會等級，會員沒有工會</summary>
        UserNotLeagueToUpgradeLeagueLv = -391701,
        ///<summary> 強化工會等級，該會員不是會長 </summary>
        UserNotLeaderCantUpgradeLeagueLevel = -391702,
        ///<summary> 強化工會等級，資金不足 </summary>
        FoundationOfLeagueNotEnoughToUpgradeLeagueLevel = -391703,

        //公會任務執行錯誤代碼
        ///<summary> 沒有可執行的任務 </summary>
        UserNotTaskToExecute = -393701,
        ///<summary> 次數不夠了 </summary>
        UserTaskExecuteTimesNotEnough = -393702,
        ///<summary> 執行任務需要的道具不夠 </summary>
        RequiredItemsNotEnoughToExecuteTask = -393703,
        ///<summary> 更換工會後需等待 </summary>
        ExecuteTaskChangeLeagueWaitTime = -393705,

        //公會研究取得公會清單錯誤代碼
        ///<summary> 該玩家沒有工會，無法取得工會研究清單 </summary>
        UserNotLeagueCantGetResearchList = -393901,

        //公會研究學習錯誤代碼
        ///<summary> 該玩家沒有工會,無法學習 </summary>
        UserNotLeagueCantStudyResearch = -394101,
        ///<summary> 工會沒有購買該研究，無法學習 </summary>
        LeagueNotBuyThisResearchToStudyIt = -394102,
        ///<summary> 學習研究的物品不足 </summary>
        ItemsNotEnoughToStudyLeagueResearch = -394103,
        ///<summary> 該工會研究Lv已滿無法再強化 </summary>
        ExpAndLevelOfResearchMaxToStudyResearch = -394104,
        ///<summary> 更換工會後需等待 </summary>
        ResearchChangeLeagueWithTime = -394106,

        //公會開啟宴會
        ///<summary> 該玩家沒有工會 </summary>
        UserNotLeagueToOpenFeast = -394301,
        ///<summary>該玩家不是會長 </summary>
        UserNotLeaderCantOpenFeast = -394302,
        ///<summary>不是宴會開啟時間</summary>
        NotFeastOpenTime = -394303,
        ///<summary> 今天的宴會已開啟 </summary>
        TodayFeastIsOpen = -394304,
        /// <summary>宴會未開啟，無法享用</summary>
        LeagueFeastNotOpeningToEat = -394602,
        ///<summary> 享用宴會時沒有工會 </summary>
        UserNotLeagueToEatFeast = -394601,
        /// <summary>工會資金不足，無法開啟宴會</summary>
        LeagueFoundationToOpenFeast = -394305,

        //公會購買研究
        ///<summary> 該會員沒有工會可以購買研究 </summary>
        UserNotLeagueToBuyResearch = -395101,
        ///<summary>研究已購買</summary>
        ResearchAlreadyBuy = -395102,
        ///<summary> 工會資金不足，無法購買工會研究 </summary>
        FoundationNotEnoughToBuyResearch = -395103,
        ///<summary> 該類研究並非設定清單中的研究 </summary>
        ResearchTypeNotFoundToBuy = -395104,

        //公會獲得工會任務
        ///<summary> 該會員沒有工會，無法取得任務 </summary>
        UserNotLeagueToGetTaskList = -395301,
        ///<summary> 金錢不足，無法刷新任務 </summary>
        MoneyNotEnoughToRefreshLeagueTaskList = -395302,

        //宴會已享用過
        FeastAlreadyUsed = -394603,
    }
    #endregion
}
