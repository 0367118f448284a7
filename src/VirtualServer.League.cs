using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using ProtoBuf;
using LeagueErrorCode = LeagueService.ErrorCodeNumber;
using MemberClass = Packet.LeagueMemberInfo.LeagueMemberClass;

/// <summary>
/// The leagues (guilds) the server keeps, with their members, applicants, research and feasts,
/// and the player's own league day (worship, study, tasks). Costs and limits come from
/// LeagueLevelData, LeagueResearchData, LeagueInvestmentData, LeagueMissionData, LeagueFeastData
/// and ParameterData. This server has one player: a league's members are the player alone at
/// first, the other players the server keeps (friends, invitations, the public list) who are in
/// no league ask to join a league the player leads as it is made, and nobody answers the player's own applications.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// League answers beyond LeagueService.ErrorCodeNumber: the president leaves instead of
    /// disbanding or handing over, the league is at its top level, the player studied today
    /// already, a member without an office buys research, every research slot of the level is
    /// taken. The client shows them as plain error codes.
    /// </summary>
    private const int LEAGUE_ERROR_EXIT_PRESIDENT = -392102;
    private const int LEAGUE_ERROR_TOP_LEVEL = -391704;
    private const int LEAGUE_ERROR_STUDIED_TODAY = -394105;
    private const int LEAGUE_ERROR_BUY_RESEARCH_NO_POWER = -395105;
    private const int LEAGUE_ERROR_RESEARCH_SLOTS_FULL = -395106;

    /// <summary>
    /// The code LeagueService shows as a banned word for a description or an announcement (the
    /// rename check's code in AccountInfoManager).
    /// </summary>
    private const int LEAGUE_ERROR_BAN_WORD = -220203;

    /// <summary>
    /// Leagues in one page of the join list, and the vice presidents a league may have (the
    /// client's CheckAppointRule counts the same three).
    /// </summary>
    private const int LEAGUE_LIST_PAGE_SIZE = 10;
    private const int LEAGUE_VICE_PRESIDENT_MAX = 3;

    /// <summary>
    /// Events in one page of the event log, and the events a league keeps.
    /// </summary>
    private const int LEAGUE_EVENT_PAGE_SIZE = 20;
    private const int LEAGUE_EVENT_MAX = 100;

    /// <summary>
    /// LeagueJoinAnswerPacket.answer values LeagueService sends.
    /// </summary>
    private const int LEAGUE_JOIN_ANSWER_REJECT = 0;
    private const int LEAGUE_JOIN_ANSWER_ACCEPT = 1;

    private const string LEAGUE_RECORD_KEY = "virtual_server_league";

    /// <summary>
    /// One league as the server keeps it. The daily fields (members' todayContribution, the
    /// feast) belong to the day whose date ticks are in day.
    /// </summary>
    [ProtoContract]
    public class LeagueRecord
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string name = string.Empty;
        [ProtoMember(3)] public int lv;
        [ProtoMember(4)] public string description = string.Empty;
        [ProtoMember(5)] public string announcement = string.Empty;
        [ProtoMember(6)] public int foundation;
        [ProtoMember(7)] public long exp;
        [ProtoMember(8)] public long totalContribution;
        /// <summary>
        /// The hour the feast opens by itself each day; 0 or less: it does not.
        /// </summary>
        [ProtoMember(9)] public int feastOpenHour;
        [ProtoMember(10)] public List<LeagueMemberInfo> members = new List<LeagueMemberInfo>();
        [ProtoMember(11)] public List<LeagueApplicantInfo> applicants = new List<LeagueApplicantInfo>();
        [ProtoMember(12)] public List<LeagueResearch> researchs = new List<LeagueResearch>();
        [ProtoMember(13)] public long day;
        /// <summary>
        /// Today's feast in server time; 0 while it has not opened.
        /// </summary>
        [ProtoMember(14)] public long feastStartTime;
        [ProtoMember(15)] public long feastEndTime;
        /// <summary>
        /// Today's feast was due at feastOpenHour but the foundation could not pay for it.
        /// </summary>
        [ProtoMember(16)] public bool feastFailed;
        [ProtoMember(17)] public List<int> feastEaters = new List<int>();
        /// <summary>
        /// What happened in the league, newest first.
        /// </summary>
        [ProtoMember(18)] public List<LeagueEventLog> events = new List<LeagueEventLog>();
    }

    /// <summary>
    /// Everything the league system keeps: the leagues, and the player's applications and day
    /// (the date ticks in day, whether the player worshiped and studied, tasks done, the task
    /// list). The day goes with the player, not with a league, so leaving and joining again does
    /// not give a second worship.
    /// </summary>
    [ProtoContract]
    public class LeagueServerRecord
    {
        [ProtoMember(1)] public List<LeagueRecord> leagues = new List<LeagueRecord>();
        [ProtoMember(2)] public int lastLeagueId;
        [ProtoMember(3)] public List<int> appliedLeagueIds = new List<int>();
        [ProtoMember(4)] public long day;
        [ProtoMember(5)] public bool worshiped;
        [ProtoMember(6)] public bool studied;
        [ProtoMember(7)] public int tasksDone;
        [ProtoMember(8)] public List<long> taskIds = new List<long>();
    }

    private LeagueServerRecord leagueState;

    /// <summary>
    /// The league state, read back on first use, with the day started. On a new server it holds
    /// the league the account's login announced (LeagueInitPacket, as the client's league service
    /// took it in), with the player as its president and only member. From the first use on
    /// while connected, the server watches the player's feast.
    /// </summary>
    private LeagueServerRecord LeagueState
    {
        get
        {
            if (leagueState == null)
            {
                leagueState = LoadRecord<LeagueServerRecord>(LEAGUE_RECORD_KEY);
                if (leagueState == null)
                {
                    leagueState = new LeagueServerRecord();
                    var leagueService = TeldatiaModuleManager.dataModule.leagueService;
                    if (leagueService.LeagueId >= 1)
                    {
                        LeagueRecord league = NewLeagueRecord(leagueService.LeagueId, leagueService.LeagueName, Math.Max(leagueService.LeagueLevel, GetLowestLeagueLevel()));
                        leagueState.leagues.Add(league);
                        leagueState.lastLeagueId = league.id;
                    }
                    SaveLeagueState();
                }
            }
            if (!watchingLeagueFeast)
            {
                TeldatiaThread.Start(WatchLeagueFeast());
            }
            StartLeagueDay();
            return leagueState;
        }
    }

    private void SaveLeagueState()
    {
        SaveRecord(LEAGUE_RECORD_KEY, leagueState);
    }

    /// <summary>
    /// On the first request of a new day the player may worship, study and do tasks again, the
    /// leagues' members start a new day's contribution, and today's feasts are not open yet.
    /// Feasts due at their hour open then.
    /// </summary>
    private void StartLeagueDay()
    {
        long today = TeldatiaModuleManager.timeModule.Now.Date.Ticks;
        bool changed = false;
        if (leagueState.day != today)
        {
            leagueState.day = today;
            leagueState.worshiped = false;
            leagueState.studied = false;
            leagueState.tasksDone = 0;
            changed = true;
        }
        foreach (LeagueRecord league in leagueState.leagues)
        {
            if (league.day != today)
            {
                league.day = today;
                foreach (LeagueMemberInfo member in league.members)
                {
                    member.todayContribution = 0;
                }
                league.feastStartTime = 0;
                league.feastEndTime = 0;
                league.feastFailed = false;
                league.feastEaters.Clear();
                changed = true;
            }
            changed |= OpenScheduledFeast(league);
        }
        if (changed)
        {
            SaveLeagueState();
        }
    }

    #region League records
    /// <summary>
    /// The player of this server, as the account's player service knows it.
    /// </summary>
    private static int LeaguePlayerId
    {
        get { return TeldatiaModuleManager.dataModule.playerService.playerId; }
    }

    private LeagueRecord NewLeagueRecord(int id, string name, int lv)
    {
        LeagueRecord league = new LeagueRecord
        {
            id = id,
            name = name ?? string.Empty,
            lv = lv,
            day = TeldatiaModuleManager.timeModule.Now.Date.Ticks
        };
        league.members.Add(NewMyMemberInfo(MemberClass.PRESIDENT));
        league.applicants.AddRange(GetKnownPlayers().Where(x => !leagueState.leagues.Any(l => l.members.Any(m => m.playerId == x.playerId))).Select(x => new LeagueApplicantInfo
        {
            playerId = x.playerId,
            nickname = x.nickname,
            lv = x.lv,
            partnerId = x.leaderPartnerId,
            partnerPower = GetKnownPlayerPower(x.playerId)
        }));
        OnLeagueLevelReached(league);
        return league;
    }

    /// <summary>
    /// The battle power of another player's leader partner, as the helper list computes it; 0
    /// for a player with none.
    /// </summary>
    private int GetKnownPlayerPower(int playerId)
    {
        Friend player = friends.Concat(friendInvitations).Concat(friendPlayers).FirstOrDefault(x => x.id == playerId);
        if (player == null || player.partnerId <= 0)
        {
            return 0;
        }
        return GetBattleHelperPower(NewBattleHelperInfo(player));
    }

    /// <summary>
    /// The league the player is a member of; null when none.
    /// </summary>
    private LeagueRecord GetMyLeague()
    {
        return LeagueState.leagues.FirstOrDefault(x => x.members.Any(m => m.playerId == LeaguePlayerId));
    }

    /// <summary>
    /// The player's member record in the league, brought up to date with the player's name,
    /// level and leader partner, and seen now.
    /// </summary>
    private LeagueMemberInfo GetMyMemberInfo(LeagueRecord league)
    {
        LeagueMemberInfo member = league.members.FirstOrDefault(x => x.playerId == LeaguePlayerId);
        if (member != null)
        {
            var playerService = TeldatiaModuleManager.dataModule.playerService;
            member.nickname = playerService.Nickname;
            member.lv = playerService.Level;
            member.partnerId = playerService.playerIconID;
            member.lastLoginTime = ServerNow;
        }
        return member;
    }

    private LeagueMemberInfo NewMyMemberInfo(MemberClass memberClass)
    {
        var playerService = TeldatiaModuleManager.dataModule.playerService;
        return new LeagueMemberInfo
        {
            playerId = playerService.playerId,
            nickname = playerService.Nickname,
            lv = playerService.Level,
            partnerId = playerService.playerIconID,
            lastLoginTime = ServerNow,
            leagueMemberClass = memberClass
        };
    }

    private LeagueApplicantInfo NewMyApplicantInfo()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        var playerService = dataModule.playerService;
        Partner leader = dataModule.partnerService.GetMyPartnerByID(playerService.playerIconID);
        return new LeagueApplicantInfo
        {
            playerId = playerService.playerId,
            nickname = playerService.Nickname,
            lv = playerService.Level,
            vipLv = playerService.vipLevel,
            partnerId = playerService.playerIconID,
            partnerPower = leader == null ? 0 : dataModule.partnerService.GetMyPartnerTotalAbility(leader).battlePower
        };
    }

    private static bool IsLeagueOfficer(LeagueMemberInfo member)
    {
        return member != null && (member.leagueMemberClass == MemberClass.PRESIDENT || member.leagueMemberClass == MemberClass.VICE_PRESIDENT);
    }

    private static LeagueMemberInfo GetPresident(LeagueRecord league)
    {
        return league.members.FirstOrDefault(x => x.leagueMemberClass == MemberClass.PRESIDENT);
    }

    private static LeagueInfo ToLeagueInfo(LeagueRecord league)
    {
        LeagueMemberInfo president = GetPresident(league);
        return new LeagueInfo
        {
            id = league.id,
            name = league.name,
            lv = league.lv,
            description = league.description,
            memberCount = league.members.Count,
            presidentName = president == null ? string.Empty : president.nickname,
            presidentLv = president == null ? 0 : president.lv
        };
    }

    private LeagueMyInfo ToLeagueMyInfo(LeagueRecord league, LeagueMemberInfo member)
    {
        return new LeagueMyInfo
        {
            isWorshiped = LeagueState.worshiped,
            isStudyResearch = LeagueState.studied,
            leagueMemberClass = (LeagueMyInfo.LeagueMemberClass)member.leagueMemberClass,
            remainTaskTimes = GetRemainTaskTimes(league)
        };
    }

    private static LeagueLevelData GetLeagueLevelData(int lv)
    {
        LeagueLevelData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueLevelData>() ?? new LeagueLevelData[0];
        return datas.FirstOrDefault(x => x.level == lv);
    }

    private static int GetLowestLeagueLevel()
    {
        LeagueLevelData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueLevelData>() ?? new LeagueLevelData[0];
        return datas.Length == 0 ? 1 : (int)datas.Min(x => x.level);
    }

    private static int GetLeagueMemberMax(LeagueRecord league)
    {
        LeagueLevelData levelData = GetLeagueLevelData(league.lv);
        return levelData == null ? 0 : levelData.members;
    }

    /// <summary>
    /// Reaching the level that opens the feast gives the feast its default opening hour, as the
    /// client's league service sets it on that level-up; a research whose investment filled at
    /// the old level rises, as a study would raise it.
    /// </summary>
    private static void OnLeagueLevelReached(LeagueRecord league)
    {
        if (league.lv == ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_FEAST) && league.feastOpenHour <= 0)
        {
            league.feastOpenHour = (int)ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_OFF);
        }
        league.researchs.ForEach(x => RaiseLeagueResearch(league, x));
    }

    /// <summary>
    /// Matches the client's name check: a banned word anywhere in the text.
    /// </summary>
    private static bool ContainsBanWord(string text)
    {
        return TeldatiaModuleManager.dataModule.playerService.GetBanWord().Any(x => !string.IsNullOrEmpty(x) && text.IndexOf(x) != -1);
    }

    /// <summary>
    /// Takes the player's applications back, when the player has a league.
    /// </summary>
    private void WithdrawMyApplications()
    {
        foreach (LeagueRecord league in LeagueState.leagues)
        {
            league.applicants.RemoveAll(x => x.playerId == LeaguePlayerId);
        }
        LeagueState.appliedLeagueIds.Clear();
    }

    /// <summary>
    /// Members in the order of office (president, vice presidents, the others), then by
    /// contribution.
    /// </summary>
    private static IEnumerable<LeagueMemberInfo> OrderMembers(LeagueRecord league)
    {
        Func<LeagueMemberInfo, int> rank = x => x.leagueMemberClass == MemberClass.PRESIDENT ? 0 : x.leagueMemberClass == MemberClass.VICE_PRESIDENT ? 1 : 2;
        return league.members.OrderBy(rank).ThenByDescending(x => x.totalContribution);
    }
    #endregion

    #region Creating, finding and joining
    /// <summary>
    /// Creates a league with the player as its president. The client takes the creation cost
    /// from the bag itself when this succeeds, so the server only checks it.
    /// </summary>
    private IEnumerator OnLeagueCreatePacket(LeagueCreatePacket packet)
    {
        LeagueCreatePacketRes resPacket = new LeagueCreatePacketRes();
        LeagueServerRecord state = LeagueState;
        string name = packet.leagueName ?? string.Empty;
        if (name.Length == 0)
        {
            resPacket.errorCode = (int)LeagueErrorCode.CreateEmpty;
        }
        else if (name.Length > ParameterData.Find(ParameterEnum.LEAGUE_NAME_MAX_CHARACTER))
        {
            resPacket.errorCode = (int)LeagueErrorCode.CreateTooLong;
        }
        else if (ContainsBanWord(name))
        {
            resPacket.errorCode = (int)LeagueErrorCode.CreateWithBanWord;
        }
        else if (GetMyLeague() != null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.CreateAlreadyHave;
        }
        else if (state.leagues.Any(x => x.name == name))
        {
            resPacket.errorCode = (int)LeagueErrorCode.CreateHasTheSameName;
        }
        else if (GetItemAmount(Constants.ItemId.SHOP_COIN) < ParameterData.Find(ParameterEnum.LEAGUE_CREAT_COST))
        {
            resPacket.errorCode = (int)LeagueErrorCode.CreateCostNotEnough;
        }
        else
        {
            resPacket.errorCode = 0;
            WithdrawMyApplications();
            state.lastLeagueId = Math.Max(state.lastLeagueId, state.leagues.Select(x => x.id).DefaultIfEmpty(0).Max()) + 1;
            LeagueRecord league = NewLeagueRecord(state.lastLeagueId, name, GetLowestLeagueLevel());
            state.leagues.Add(league);
            AddLeagueEvent(league, "{0} 建立了公會", TeldatiaModuleManager.dataModule.playerService.Nickname);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The leagues the player applied to, and one page (from nowCount) of the others, highest
    /// level first.
    /// </summary>
    private IEnumerator OnLeagueGetListPacket(LeagueGetListPacket packet)
    {
        LeagueGetListPacketRes resPacket = new LeagueGetListPacketRes { errorCode = 0 };
        LeagueServerRecord state = LeagueState;
        LeagueRecord myLeague = GetMyLeague();
        resPacket.alreadyAskJoinLeagues.AddRange(state.leagues.Where(x => state.appliedLeagueIds.Contains(x.id)).Select(ToLeagueInfo));
        resPacket.leagues.AddRange(state.leagues
            .Where(x => x != myLeague && !state.appliedLeagueIds.Contains(x.id))
            .OrderByDescending(x => x.lv).ThenBy(x => x.id)
            .Skip(Math.Max(0, packet.nowCount))
            .Take(LEAGUE_LIST_PAGE_SIZE)
            .Select(ToLeagueInfo));

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// One page (from nowCount) of the leagues whose name holds the keyword or whose id it is.
    /// </summary>
    private IEnumerator OnLeagueSearchListPacket(LeagueSearchPacket packet)
    {
        LeagueSearchPacketRes resPacket = new LeagueSearchPacketRes { errorCode = 0 };
        string keyword = packet.keyword == null ? string.Empty : packet.keyword.Trim();
        resPacket.leagues.AddRange(LeagueState.leagues
            .Where(x => x.name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) != -1 || x.id.ToString() == keyword)
            .OrderByDescending(x => x.lv).ThenBy(x => x.id)
            .Skip(Math.Max(0, packet.nowCount))
            .Take(LEAGUE_LIST_PAGE_SIZE)
            .Select(ToLeagueInfo));

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Applies to a league. The application waits for an officer of that league to answer it.
    /// </summary>
    private IEnumerator OnLeagueJoinPacket(LeagueJoinPacket packet)
    {
        LeagueJoinPacketRes resPacket = new LeagueJoinPacketRes();
        LeagueServerRecord state = LeagueState;
        LeagueRecord league = state.leagues.FirstOrDefault(x => x.id == packet.leagueId);
        if (GetMyLeague() != null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinAlreadyHave;
        }
        else if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinNotFound;
        }
        else if (state.appliedLeagueIds.Contains(league.id))
        {
            resPacket.errorCode = 0;
        }
        else if (state.appliedLeagueIds.Count >= ParameterData.Find(ParameterEnum.LEAGUE_APPLICATION_MAX))
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinAskMax;
        }
        else if (league.members.Count >= GetLeagueMemberMax(league))
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinMemberMax;
        }
        else
        {
            resPacket.errorCode = 0;
            state.appliedLeagueIds.Add(league.id);
            league.applicants.Add(NewMyApplicantInfo());
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnLeagueCancelJoinPacket(LeagueCancelJoinPacket packet)
    {
        LeagueCancelJoinPacketRes resPacket = new LeagueCancelJoinPacketRes();
        LeagueServerRecord state = LeagueState;
        if (!state.appliedLeagueIds.Contains(packet.leagueId))
        {
            resPacket.errorCode = (int)LeagueErrorCode.CancelJoinNotFound;
        }
        else
        {
            resPacket.errorCode = 0;
            state.appliedLeagueIds.Remove(packet.leagueId);
            LeagueRecord league = state.leagues.FirstOrDefault(x => x.id == packet.leagueId);
            if (league != null)
            {
                league.applicants.RemoveAll(x => x.playerId == LeaguePlayerId);
            }
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The applicants to the player's league, for its officers.
    /// </summary>
    private IEnumerator OnLeagueJoinListPacket(LeagueJoinListPacket packet)
    {
        LeagueJoinListPacketRes resPacket = new LeagueJoinListPacketRes();
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinListNotJoin;
        }
        else if (!IsLeagueOfficer(GetMyMemberInfo(league)))
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinListNoPower;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.applicants.AddRange(league.applicants.Select(x => CopyOf(x)));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// An officer accepts (the applicant becomes a member and its other applications end) or
    /// rejects an applicant.
    /// </summary>
    private IEnumerator OnLeagueJoinAnswerPacket(LeagueJoinAnswerPacket packet)
    {
        LeagueJoinAnswerPacketRes resPacket = new LeagueJoinAnswerPacketRes();
        LeagueServerRecord state = LeagueState;
        LeagueRecord league = GetMyLeague();
        LeagueApplicantInfo applicant = league == null ? null : league.applicants.FirstOrDefault(x => x.playerId == packet.playerId);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinAnswerNotJoin;
        }
        else if (!IsLeagueOfficer(GetMyMemberInfo(league)))
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinAnswerNoPower;
        }
        else if (packet.answer != LEAGUE_JOIN_ANSWER_ACCEPT && packet.answer != LEAGUE_JOIN_ANSWER_REJECT)
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinAnswerTypeNoDefine;
        }
        else if (applicant == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinAnswerNoAsk;
        }
        else if (packet.answer == LEAGUE_JOIN_ANSWER_REJECT)
        {
            resPacket.errorCode = 0;
            league.applicants.Remove(applicant);
            SaveLeagueState();
        }
        else if (state.leagues.Any(x => x.members.Any(m => m.playerId == applicant.playerId)))
        {
            // The applicant has a league by now; its application is void.
            resPacket.errorCode = (int)LeagueErrorCode.JoinAnswerNoAsk;
            league.applicants.Remove(applicant);
            SaveLeagueState();
        }
        else if (league.members.Count >= GetLeagueMemberMax(league))
        {
            resPacket.errorCode = (int)LeagueErrorCode.JoinAnswerJoinMax;
        }
        else
        {
            resPacket.errorCode = 0;
            foreach (LeagueRecord other in state.leagues)
            {
                other.applicants.RemoveAll(x => x.playerId == applicant.playerId);
            }
            league.members.Add(new LeagueMemberInfo
            {
                playerId = applicant.playerId,
                nickname = applicant.nickname,
                lv = applicant.lv,
                partnerId = applicant.partnerId,
                lastLoginTime = ServerNow,
                leagueMemberClass = MemberClass.NORMAL
            });
            AddLeagueEvent(league, "{0} 加入了公會", applicant.nickname);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
    #endregion

    #region The player's league
    /// <summary>
    /// The league, its foundation, experience and contribution, and the player's own standing.
    /// </summary>
    private IEnumerator OnLeagueGetInfomationPacket(LeagueGetInfomationPacket packet)
    {
        LeagueGetInfomationPacketRes resPacket = new LeagueGetInfomationPacketRes();
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.GetInfoNotJoin;
        }
        else
        {
            LeagueMemberInfo me = GetMyMemberInfo(league);
            resPacket.errorCode = 0;
            resPacket.leagueInfo = ToLeagueInfo(league);
            resPacket.myInfo = ToLeagueMyInfo(league, me);
            resPacket.announcement = league.announcement;
            resPacket.foundation = league.foundation;
            resPacket.exp = league.exp;
            resPacket.totalContribution = league.totalContribution;
            resPacket.feastOpenHour = league.feastOpenHour;
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnLeagueGetMemberListPacket(LeagueGetMemberListPacket packet)
    {
        LeagueGetMemberListPacketRes resPacket = new LeagueGetMemberListPacketRes();
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.GetMemberListNotJoin;
        }
        else
        {
            GetMyMemberInfo(league);
            resPacket.errorCode = 0;
            resPacket.members.AddRange(OrderMembers(league).Select(x => CopyOf(x)));
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// An officer removes a member: the president anyone but himself, a vice president only the
    /// members without an office.
    /// </summary>
    private IEnumerator OnLeagueRemoveMemberPacket(LeagueRemoveMemberPacket packet)
    {
        LeagueRemoveMemberPacketRes resPacket = new LeagueRemoveMemberPacketRes();
        LeagueRecord league = GetMyLeague();
        LeagueMemberInfo me = league == null ? null : GetMyMemberInfo(league);
        LeagueMemberInfo target = league == null ? null : league.members.FirstOrDefault(x => x.playerId == packet.playerId);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.RemoveMemberNotJoin;
        }
        else if (!IsLeagueOfficer(me))
        {
            resPacket.errorCode = (int)LeagueErrorCode.RemoveMemberNoPower;
        }
        else if (target == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.RemoveMemberNotMember;
        }
        else if (target == me || target.leagueMemberClass == MemberClass.PRESIDENT
            || (me.leagueMemberClass != MemberClass.PRESIDENT && target.leagueMemberClass == MemberClass.VICE_PRESIDENT))
        {
            resPacket.errorCode = (int)LeagueErrorCode.RemoveMemberNoPower;
        }
        else
        {
            resPacket.errorCode = 0;
            league.members.Remove(target);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnLeagueAppointVicePresidentPacket(LeagueAppointVicePresidentPacket packet)
    {
        LeagueAppointVicePresidentPacketRes resPacket = new LeagueAppointVicePresidentPacketRes();
        LeagueRecord league = GetMyLeague();
        LeagueMemberInfo target = league == null ? null : league.members.FirstOrDefault(x => x.playerId == packet.playerId);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.AppointNotJoin;
        }
        else if (GetMyMemberInfo(league).leagueMemberClass != MemberClass.PRESIDENT)
        {
            resPacket.errorCode = (int)LeagueErrorCode.AppointNotPresident;
        }
        else if (target == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.AppointNotMember;
        }
        else if (target.leagueMemberClass != MemberClass.NORMAL)
        {
            resPacket.errorCode = (int)LeagueErrorCode.AppointTargetNotNormal;
        }
        else if (league.members.Count(x => x.leagueMemberClass == MemberClass.VICE_PRESIDENT) >= LEAGUE_VICE_PRESIDENT_MAX)
        {
            resPacket.errorCode = (int)LeagueErrorCode.AppointViceMax;
        }
        else
        {
            resPacket.errorCode = 0;
            target.leagueMemberClass = MemberClass.VICE_PRESIDENT;
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnLeagueDismissVicePresidentPacket(LeagueDismissVicePresidentPacket packet)
    {
        LeagueDismissVicePresidentPacketRes resPacket = new LeagueDismissVicePresidentPacketRes();
        LeagueRecord league = GetMyLeague();
        LeagueMemberInfo target = league == null ? null : league.members.FirstOrDefault(x => x.playerId == packet.playerId);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.DismissViceNotJoin;
        }
        else if (GetMyMemberInfo(league).leagueMemberClass != MemberClass.PRESIDENT)
        {
            resPacket.errorCode = (int)LeagueErrorCode.DismissViceNoPower;
        }
        else if (target == null || target.leagueMemberClass != MemberClass.VICE_PRESIDENT)
        {
            resPacket.errorCode = (int)LeagueErrorCode.DismissViceTargetNotJoin;
        }
        else
        {
            resPacket.errorCode = 0;
            target.leagueMemberClass = MemberClass.NORMAL;
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The president hands the office to another member and becomes a member without an office.
    /// </summary>
    private IEnumerator OnLeagueTransferPresidentPacket(LeagueTransferPresidentPacket packet)
    {
        LeagueTransferPresidentPacketRes resPacket = new LeagueTransferPresidentPacketRes();
        LeagueRecord league = GetMyLeague();
        LeagueMemberInfo me = league == null ? null : GetMyMemberInfo(league);
        LeagueMemberInfo target = league == null ? null : league.members.FirstOrDefault(x => x.playerId == packet.playerId);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.TransferPresidentNotJoin;
        }
        else if (me.leagueMemberClass != MemberClass.PRESIDENT)
        {
            resPacket.errorCode = (int)LeagueErrorCode.TransferPresidentNotPresident;
        }
        else if (target == null || target == me)
        {
            resPacket.errorCode = (int)LeagueErrorCode.TransferPresidentTargetNotMember;
        }
        else
        {
            resPacket.errorCode = 0;
            target.leagueMemberClass = MemberClass.PRESIDENT;
            me.leagueMemberClass = MemberClass.NORMAL;
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A member leaves. The president cannot: the client offers him only to disband, or he
    /// hands the office over first.
    /// </summary>
    private IEnumerator OnLeagueExitPacket(LeagueExitPacket packet)
    {
        LeagueExitPacketRes resPacket = new LeagueExitPacketRes();
        LeagueRecord league = GetMyLeague();
        LeagueMemberInfo me = league == null ? null : GetMyMemberInfo(league);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.ExitNotJoin;
        }
        else if (me.leagueMemberClass == MemberClass.PRESIDENT)
        {
            resPacket.errorCode = LEAGUE_ERROR_EXIT_PRESIDENT;
        }
        else
        {
            resPacket.errorCode = 0;
            league.members.Remove(me);
            AddLeagueEvent(league, "{0} 離開了公會", me.nickname);
            // The tasks were drawn for this league.
            LeagueState.taskIds.Clear();
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The president disbands the league: it and its applications are gone.
    /// </summary>
    private IEnumerator OnLeagueDisbandPacket(LeagueDisbandPacket packet)
    {
        LeagueDisbandPacketRes resPacket = new LeagueDisbandPacketRes();
        LeagueServerRecord state = LeagueState;
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.DisbandNotJoin;
        }
        else if (GetMyMemberInfo(league).leagueMemberClass != MemberClass.PRESIDENT)
        {
            resPacket.errorCode = (int)LeagueErrorCode.DisbandNotPresident;
        }
        else
        {
            resPacket.errorCode = 0;
            state.leagues.Remove(league);
            state.appliedLeagueIds.Remove(league.id);
            state.taskIds.Clear();
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnLeagueEditDescriptionPacket(LeagueEditDescriptionPacket packet)
    {
        LeagueEditDescriptionPacketRes resPacket = new LeagueEditDescriptionPacketRes();
        LeagueRecord league = GetMyLeague();
        string description = packet.description ?? string.Empty;
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotHaveLeagueToEditLeagueDescription;
        }
        else if (!IsLeagueOfficer(GetMyMemberInfo(league)))
        {
            resPacket.errorCode = (int)LeagueErrorCode.NotLeaderCantEditDescription;
        }
        else if (description.Length > ParameterData.Find(ParameterEnum.LEAGUE_DESCRIPTION_MAX_CHARACTER))
        {
            resPacket.errorCode = (int)LeagueErrorCode.LeagueDescriptionTooLong;
        }
        else if (ContainsBanWord(description))
        {
            resPacket.errorCode = LEAGUE_ERROR_BAN_WORD;
        }
        else
        {
            resPacket.errorCode = 0;
            league.description = description;
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnLeagueEditAnnouncementPacket(LeagueEditAnnouncementPacket packet)
    {
        LeagueEditAnnouncementPacketRes resPacket = new LeagueEditAnnouncementPacketRes();
        LeagueRecord league = GetMyLeague();
        string announcement = packet.announcement ?? string.Empty;
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueCantEditAnnouncement;
        }
        else if (!IsLeagueOfficer(GetMyMemberInfo(league)))
        {
            resPacket.errorCode = (int)LeagueErrorCode.NotLeaderToEditAnnouncement;
        }
        else if (announcement.Length > ParameterData.Find(ParameterEnum.LEAGUE_ANNOUNCEMENT_MAX_CHARACTER))
        {
            resPacket.errorCode = (int)LeagueErrorCode.LeagueAnnouncementTooLong;
        }
        else if (ContainsBanWord(announcement))
        {
            resPacket.errorCode = LEAGUE_ERROR_BAN_WORD;
        }
        else
        {
            resPacket.errorCode = 0;
            league.announcement = announcement;
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// An officer raises the league a level for the current level's requireExp of league
    /// experience (-1 marks the top level), which the client's league service takes off its
    /// experience as well.
    /// </summary>
    private IEnumerator OnLeagueUpgradeLvPacket(LeagueUpgradeLvPacket packet)
    {
        LeagueUpgradeLvPacketRes resPacket = new LeagueUpgradeLvPacketRes();
        LeagueRecord league = GetMyLeague();
        LeagueLevelData levelData = league == null ? null : GetLeagueLevelData(league.lv);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueToUpgradeLeagueLv;
        }
        else if (!IsLeagueOfficer(GetMyMemberInfo(league)))
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeaderCantUpgradeLeagueLevel;
        }
        else if (levelData == null || levelData.requireExp < 0 || GetLeagueLevelData(league.lv + 1) == null)
        {
            resPacket.errorCode = LEAGUE_ERROR_TOP_LEVEL;
        }
        else if (league.exp < levelData.requireExp)
        {
            resPacket.errorCode = (int)LeagueErrorCode.FoundationOfLeagueNotEnoughToUpgradeLeagueLevel;
        }
        else
        {
            resPacket.errorCode = 0;
            league.exp -= levelData.requireExp;
            league.lv += 1;
            OnLeagueLevelReached(league);
            AddLeagueEvent(league, "公會升到 {0} 級", league.lv);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The league's territory war standing: today's war as the battle server holds it
    /// (VirtualServer.LeagueBattle).
    /// </summary>
    private IEnumerator OnLeagueBattleGetBattleOpenStatePacket(LeagueBattleGetBattleOpenStateByLeaguePacket packet)
    {
        LeagueBattleGetBattleOpenStateByLeaguePacketRes resPacket = new LeagueBattleGetBattleOpenStateByLeaguePacketRes();
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.GetInfoNotJoin;
        }
        else
        {
            LeagueMemberInfo president = GetPresident(league);
            resPacket.errorCode = 0;
            var timeModule = TeldatiaModuleManager.timeModule;
            resPacket.state = (LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState)(int)GetLeagueWarState();
            resPacket.isJoin = GetLeagueWar().joined;
            resPacket.joinTime = timeModule.ConvertToServerTime(LeagueWarTime(0));
            resPacket.pairTime = timeModule.ConvertToServerTime(LeagueWarTime(LEAGUE_WAR_PAIR_HOUR));
            resPacket.openTime = timeModule.ConvertToServerTime(LeagueWarTime(LEAGUE_WAR_OPEN_HOUR));
            resPacket.endTime = timeModule.ConvertToServerTime(LeagueWarTime(LEAGUE_WAR_END_HOUR));
            resPacket.leagueMoney = league.foundation;
            resPacket.leagueData = new LeagueBattleLeagueData
            {
                leagueName = league.name,
                isLeader = GetMyMemberInfo(league).leagueMemberClass == MemberClass.PRESIDENT,
                leaguePartnerId = president == null ? 0 : president.partnerId
            };
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
    #endregion

    #region Event log and feast time
    private static void AddLeagueEvent(LeagueRecord league, string format, params object[] args)
    {
        league.events.Insert(0, new LeagueEventLog { content = string.Format(format, args), time = ServerNow });
        if (league.events.Count > LEAGUE_EVENT_MAX)
        {
            league.events.RemoveAt(league.events.Count - 1);
        }
    }

    /// <summary>
    /// One page of the league's events, newest first, from the nowCount-th.
    /// </summary>
    private IEnumerator OnLeagueGetEventLogPacket(LeagueGetEventLogPacket packet)
    {
        LeagueGetEventLogPacketRes resPacket = new LeagueGetEventLogPacketRes();
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.GetInfoNotJoin;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.logs.AddRange(league.events.Skip(Math.Max(0, packet.nowCount)).Take(LEAGUE_EVENT_PAGE_SIZE).Select(x => CopyOf(x)));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// An officer sets the hour (0 to 23; 0: none) at which the feast opens by itself each day.
    /// </summary>
    private IEnumerator OnLeagueSetFeastOpenTimePacket(LeagueSetFeastOpenTimePacket packet)
    {
        LeagueSetFeastOpenTimePacketRes resPacket = new LeagueSetFeastOpenTimePacketRes();
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueToOpenFeast;
        }
        else if (!IsLeagueOfficer(GetMyMemberInfo(league)))
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeaderCantOpenFeast;
        }
        else if (packet.openHour < 0 || packet.openHour > 23)
        {
            resPacket.errorCode = (int)LeagueErrorCode.NotFeastOpenTime;
        }
        else
        {
            resPacket.errorCode = 0;
            league.feastOpenHour = packet.openHour;
            AddLeagueEvent(league, "{0} 將宴會時間設為 {1} 點", GetMyMemberInfo(league).nickname, packet.openHour);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
    #endregion
}
