using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using LeagueErrorCode = LeagueService.ErrorCodeNumber;
using MemberClass = Packet.LeagueMemberInfo.LeagueMemberClass;

/// <summary>
/// The league's research, the daily worship, the league tasks and the feast. The client's league
/// views take the costs from the bag and add the rewards the replies carry themselves, so these
/// handlers check what is paid and change only the server's league state.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// LeagueInvestmentData.investmentType of study investments; worship is
    /// LeagueInvestmentEnum.WORSHIP. LeagueStudyView reads the study rows as (2, studyType + 1).
    /// </summary>
    private const int LEAGUE_INVESTMENT_STUDY = 2;

    /// <summary>
    /// Tasks offered at a time; LeagueMissionView shows three.
    /// </summary>
    private const int LEAGUE_TASK_COUNT = 3;

    #region Research
    private IEnumerator OnLeagueGetResearchListPacket(LeagueGetResearchListPacket packet)
    {
        LeagueGetResearchListPacketRes resPacket = new LeagueGetResearchListPacketRes();
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueCantGetResearchList;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.researchs.AddRange(league.researchs.Select(x => CopyOf(x)));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// An officer buys a research for the league out of its foundation, into one of the slots
    /// of its level; it starts at level 1.
    /// </summary>
    private IEnumerator OnLeagueBuyResearchPacket(LeagueBuyResearchPacket packet)
    {
        LeagueBuyResearchPacketRes resPacket = new LeagueBuyResearchPacketRes();
        LeagueRecord league = GetMyLeague();
        LeagueResearchData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueResearchData>() ?? new LeagueResearchData[0];
        LeagueLevelData levelData = league == null ? null : GetLeagueLevelData(league.lv);
        long cost = ParameterData.Find(ParameterEnum.LEAGUE_RESEARCH_OPEN_COST);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueToBuyResearch;
        }
        else if (!IsLeagueOfficer(GetMyMemberInfo(league)))
        {
            resPacket.errorCode = LEAGUE_ERROR_BUY_RESEARCH_NO_POWER;
        }
        else if (!datas.Any(x => x.researchType == packet.researchType))
        {
            resPacket.errorCode = (int)LeagueErrorCode.ResearchTypeNotFoundToBuy;
        }
        else if (league.researchs.Any(x => x.researchType == packet.researchType))
        {
            resPacket.errorCode = (int)LeagueErrorCode.ResearchAlreadyBuy;
        }
        else if (levelData == null || league.researchs.Count >= levelData.investmentMax)
        {
            resPacket.errorCode = LEAGUE_ERROR_RESEARCH_SLOTS_FULL;
        }
        else if (league.foundation < cost)
        {
            resPacket.errorCode = (int)LeagueErrorCode.FoundationNotEnoughToBuyResearch;
        }
        else
        {
            resPacket.errorCode = 0;
            league.foundation -= (int)cost;
            league.researchs.Add(new LeagueResearch { researchType = packet.researchType, lv = 1, exp = 0 });
            AddLeagueEvent(league, "{0} 開啟了研究 {1}", GetMyMemberInfo(league).nickname, datas.First(x => x.researchType == packet.researchType).projectName);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The player invests in one of the league's research, once a day, at one of the three study
    /// rows of LeagueInvestmentData. The research gains the row's investment and rises a level
    /// each time it reaches its level's requireInvestment, up to the league's level; the league
    /// gains the row's experience and fund, the player contribution, and the reply carries the
    /// row's league coins. The client pays the row's cost and adds the coins itself.
    /// </summary>
    private IEnumerator OnLeagueStudyResearchPacket(LeagueStudyResearchPacket packet)
    {
        LeagueStudyResearchPacketRes resPacket = new LeagueStudyResearchPacketRes();
        LeagueServerRecord state = LeagueState;
        LeagueRecord league = GetMyLeague();
        LeagueResearch research = league == null ? null : league.researchs.FirstOrDefault(x => x.researchType == packet.researchType);
        LeagueInvestmentData investment = GetLeagueInvestmentData(LEAGUE_INVESTMENT_STUDY, (int)packet.studyType + 1);
        LeagueResearchData researchData = research == null ? null : GetLeagueResearchData(research.researchType, research.lv);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueCantStudyResearch;
        }
        else if (research == null || researchData == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.LeagueNotBuyThisResearchToStudyIt;
        }
        else if (state.studied)
        {
            resPacket.errorCode = LEAGUE_ERROR_STUDIED_TODAY;
        }
        else if (researchData.requireInvestment < 0 || (research.lv >= league.lv && research.exp >= researchData.requireInvestment))
        {
            resPacket.errorCode = (int)LeagueErrorCode.ExpAndLevelOfResearchMaxToStudyResearch;
        }
        else if (investment == null || investment.useMoney == null || GetItemAmount(investment.useMoney.id) < investment.cost)
        {
            resPacket.errorCode = (int)LeagueErrorCode.ItemsNotEnoughToStudyLeagueResearch;
        }
        else
        {
            resPacket.errorCode = 0;
            state.studied = true;
            research.exp += investment.gainResearchInvestment;
            RaiseLeagueResearch(league, research);
            AddLeagueGains(league, GetMyMemberInfo(league), investment.gainLeagueExp, investment.gainLeagueFund);
            resPacket.leagueCoin = NewPack(Constants.ItemId.LEAGUE, investment.gainLeagueCoin, new Dictionary<long, int>());
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A research whose investment has reached its level's requireInvestment rises a level, below
    /// the league's level and while a next level's row exists; the investment over it carries over.
    /// </summary>
    private static void RaiseLeagueResearch(LeagueRecord league, LeagueResearch research)
    {
        LeagueResearchData researchData = GetLeagueResearchData(research.researchType, research.lv);
        if (researchData != null && research.exp >= researchData.requireInvestment && research.lv < league.lv && GetLeagueResearchData(research.researchType, research.lv + 1) != null)
        {
            research.exp -= researchData.requireInvestment;
            research.lv += 1;
        }
    }

    private static LeagueInvestmentData GetLeagueInvestmentData(int investmentType, int investmentNumber)
    {
        LeagueInvestmentData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueInvestmentData>() ?? new LeagueInvestmentData[0];
        return datas.FirstOrDefault(x => x.investmentType == investmentType && x.investmentNumber == investmentNumber);
    }

    private static LeagueResearchData GetLeagueResearchData(int researchType, int projectLevel)
    {
        LeagueResearchData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueResearchData>() ?? new LeagueResearchData[0];
        return datas.FirstOrDefault(x => x.researchType == researchType && x.projectLevel == projectLevel);
    }

    /// <summary>
    /// League experience and fund from a member's investment; the member's contribution counts
    /// the experience, as the client's league service counts it.
    /// </summary>
    private static void AddLeagueGains(LeagueRecord league, LeagueMemberInfo member, int exp, int fund)
    {
        league.exp += exp;
        league.foundation += fund;
        league.totalContribution += exp;
        if (member != null)
        {
            member.todayContribution += exp;
            member.totalContribution += exp;
        }
    }
    #endregion

    #region Worship
    /// <summary>
    /// The daily worship at one of the worship rows of LeagueInvestmentData (the packet's type is
    /// the row's investmentNumber): the league gains the row's experience and fund, the player
    /// contribution, and the reply carries the row's league coins. The client pays the row's cost
    /// and adds the coins itself.
    /// </summary>
    private IEnumerator OnLeagueWorshipPacket(LeagueWorshipPacket packet)
    {
        LeagueWorshipPacketRes resPacket = new LeagueWorshipPacketRes();
        LeagueServerRecord state = LeagueState;
        LeagueRecord league = GetMyLeague();
        LeagueInvestmentData investment = GetLeagueInvestmentData((int)LeagueInvestmentEnum.WORSHIP, (int)packet.type);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.WorshipNotJoin;
        }
        else if (state.worshiped)
        {
            resPacket.errorCode = (int)LeagueErrorCode.WorshipAlready;
        }
        else if (investment == null || investment.useMoney == null || GetItemAmount(investment.useMoney.id) < investment.cost)
        {
            resPacket.errorCode = (int)LeagueErrorCode.WorshipItemNotEnough;
        }
        else
        {
            resPacket.errorCode = 0;
            state.worshiped = true;
            AddLeagueGains(league, GetMyMemberInfo(league), investment.gainLeagueExp, investment.gainLeagueFund);
            resPacket.leagueCoin = NewPack(Constants.ItemId.LEAGUE, investment.gainLeagueCoin, new Dictionary<long, int>());
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
    #endregion

    #region Tasks
    /// <summary>
    /// Runs of tasks left to the player today: the league level's missionTimes less those done.
    /// </summary>
    private int GetRemainTaskTimes(LeagueRecord league)
    {
        LeagueLevelData levelData = GetLeagueLevelData(league.lv);
        return levelData == null ? 0 : Math.Max(0, levelData.missionTimes - LeagueState.tasksDone);
    }

    /// <summary>
    /// A task of the league's level, drawn by weight among those not already offered.
    /// </summary>
    private static long DrawLeagueTask(LeagueRecord league, ICollection<long> offered)
    {
        LeagueMissionData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueMissionData>() ?? new LeagueMissionData[0];
        List<LeagueMissionData> candidates = datas.Where(x => x.levelLimit <= league.lv && x.weight > 0 && !offered.Contains(x.id)).ToList();
        int total = candidates.Sum(x => x.weight);
        if (total <= 0)
        {
            return 0;
        }
        int roll = UnityEngine.Random.Range(0, total);
        foreach (LeagueMissionData data in candidates)
        {
            if (roll < data.weight)
            {
                return data.id;
            }
            roll -= data.weight;
        }
        return 0;
    }

    /// <summary>
    /// Fills the player's task list up to LEAGUE_TASK_COUNT with tasks drawn for the league.
    /// </summary>
    private void FillLeagueTasks(LeagueRecord league)
    {
        List<long> taskIds = LeagueState.taskIds;
        while (taskIds.Count < LEAGUE_TASK_COUNT)
        {
            long taskId = DrawLeagueTask(league, taskIds);
            if (taskId == 0)
            {
                break;
            }
            taskIds.Add(taskId);
        }
    }

    /// <summary>
    /// The player's tasks; REFRESH_WITH_DAIMOND draws a new list for the diamonds of
    /// LEAGUE_REFRESH_MISSION_COST, which the client takes from the bag itself.
    /// </summary>
    private IEnumerator OnLeagueGetTaskListPacket(LeagueGetTaskListPacket packet)
    {
        LeagueGetTaskListPacketRes resPacket = new LeagueGetTaskListPacketRes();
        LeagueServerRecord state = LeagueState;
        LeagueRecord league = GetMyLeague();
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueToGetTaskList;
        }
        else if (packet.getTaskType == LeagueGetTaskListPacket.GetTaskType.REFRESH_WITH_DAIMOND
            && GetItemAmount(Constants.ItemId.SHOP_COIN) < ParameterData.Find(ParameterEnum.LEAGUE_REFRESH_MISSION_COST))
        {
            resPacket.errorCode = (int)LeagueErrorCode.MoneyNotEnoughToRefreshLeagueTaskList;
        }
        else
        {
            resPacket.errorCode = 0;
            if (packet.getTaskType == LeagueGetTaskListPacket.GetTaskType.REFRESH_WITH_DAIMOND)
            {
                state.taskIds.Clear();
            }
            FillLeagueTasks(league);
            resPacket.taskIds.AddRange(state.taskIds);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Hands in the items of one of the player's tasks: the league gains the task's fund, the
    /// reply carries its league coins, and a new task takes its place. The client takes the items
    /// and adds the coins and the task's silver itself.
    /// </summary>
    private IEnumerator OnLeagueExecuteTaskPacket(LeagueExecuteTaskPacket packet)
    {
        LeagueExecuteTaskPacketRes resPacket = new LeagueExecuteTaskPacketRes();
        LeagueServerRecord state = LeagueState;
        LeagueRecord league = GetMyLeague();
        LeagueMissionData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueMissionData>() ?? new LeagueMissionData[0];
        LeagueMissionData mission = datas.FirstOrDefault(x => x.id == packet.taskId);
        if (league == null || mission == null || !state.taskIds.Contains(packet.taskId))
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotTaskToExecute;
        }
        else if (GetRemainTaskTimes(league) <= 0)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserTaskExecuteTimesNotEnough;
        }
        else if (mission.itemId == null || GetItemAmount(mission.itemId.id) < mission.amount)
        {
            resPacket.errorCode = (int)LeagueErrorCode.RequiredItemsNotEnoughToExecuteTask;
        }
        else
        {
            resPacket.errorCode = 0;
            state.tasksDone += 1;
            league.foundation += mission.gainLeagueFund;
            GetMyMemberInfo(league);
            state.taskIds.Remove(packet.taskId);
            long next = DrawLeagueTask(league, state.taskIds.Concat(new[] { packet.taskId }).ToList());
            if (next != 0)
            {
                state.taskIds.Add(next);
            }
            resPacket.leagueCoin = NewPack(Constants.ItemId.LEAGUE, mission.gainLeagueCoin, new Dictionary<long, int>());
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
    #endregion

    #region Feast
    private static LeagueFeastData GetLeagueFeastData(int lv)
    {
        LeagueFeastData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueFeastData>() ?? new LeagueFeastData[0];
        return datas.FirstOrDefault(x => x.level != null && x.level.level == lv);
    }

    /// <summary>
    /// Opens today's feast at start, out of the foundation, for LEAGUE_FEAST_TIME minutes.
    /// </summary>
    private static void OpenLeagueFeast(LeagueRecord league, LeagueFeastData feast, DateTime start)
    {
        var timeModule = TeldatiaModuleManager.timeModule;
        league.foundation -= feast.feastOpen;
        league.feastStartTime = timeModule.ConvertToServerTime(start);
        league.feastEndTime = timeModule.ConvertToServerTime(start.AddMinutes(ParameterData.Find(ParameterEnum.LEAGUE_FEAST_TIME)));
    }

    /// <summary>
    /// A league with a feast hour opens its feast by itself once that hour of the day has come,
    /// if its foundation pays for it; if not, today's feast is marked as failed. True when the
    /// league changed.
    /// </summary>
    private static bool OpenScheduledFeast(LeagueRecord league)
    {
        if (league.feastOpenHour <= 0 || league.feastOpenHour > 23 || league.feastStartTime != 0 || league.feastFailed
            || league.lv < ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_FEAST))
        {
            return false;
        }
        DateTime now = TeldatiaModuleManager.timeModule.Now;
        DateTime openAt = now.Date.AddHours(league.feastOpenHour);
        if (now < openAt)
        {
            return false;
        }
        LeagueFeastData feast = GetLeagueFeastData(league.lv);
        if (feast == null || league.foundation < feast.feastOpen)
        {
            league.feastFailed = true;
        }
        else
        {
            OpenLeagueFeast(league, feast, openAt);
        }
        return true;
    }

    /// <summary>
    /// The feast state as LeagueService keeps it in the end time: -1 not open yet, -2 could not
    /// open for the foundation, 0 the player ate already, else the end time.
    /// </summary>
    private LeagueOpenFeastPacketBc NewLeagueFeastPacketBc(LeagueRecord league)
    {
        LeagueOpenFeastPacketBc feastPacket = new LeagueOpenFeastPacketBc { feastStartTime = league.feastStartTime };
        if (league.feastFailed)
        {
            feastPacket.feastEndTime = -2;
        }
        else if (league.feastStartTime == 0)
        {
            feastPacket.feastEndTime = -1;
        }
        else if (league.feastEaters.Contains(LeaguePlayerId))
        {
            feastPacket.feastEndTime = 0;
        }
        else
        {
            feastPacket.feastEndTime = league.feastEndTime;
        }
        return feastPacket;
    }

    /// <summary>
    /// How often the server looks whether the player's feast changed by itself.
    /// </summary>
    private const float LEAGUE_FEAST_WATCH_SECONDS = 10f;

    /// <summary>
    /// Pushes the feast broadcast when the feast of the player's league opens by itself at its
    /// hour (or fails to, for the foundation), as LeagueService takes it once when the feast opens
    /// on schedule, and on its first look when today's feast is open (or failed) already, as for a
    /// player who logs in after the hour. It watches while the connection is open, as the server's
    /// loop runs, and starts again with the next league request after the connection has closed.
    /// </summary>
    private IEnumerator WatchLeagueFeast()
    {
        watchingLeagueFeast = true;
        string lastState = null;
        while (isConnected)
        {
            yield return new WaitForSeconds(LEAGUE_FEAST_WATCH_SECONDS);
            if (!isConnected)
            {
                break;
            }
            LeagueRecord league = GetMyLeague();
            LeagueOpenFeastPacketBc feastPacket = league == null ? null : NewLeagueFeastPacketBc(league);
            string state = feastPacket == null ? null : league.id + ":" + league.feastStartTime + ":" + league.feastFailed;
            if (state != null && state != lastState && feastPacket.feastEndTime != -1)
            {
                AddPacket(feastPacket);
            }
            lastState = state;
        }
        watchingLeagueFeast = false;
    }

    /// <summary>
    /// Whether WatchLeagueFeast runs.
    /// </summary>
    private bool watchingLeagueFeast;

    /// <summary>
    /// Pushes the feast state of the player's league, opening a feast due at its hour first.
    /// </summary>
    private IEnumerator OnLeagueOpenFeastPacketBc()
    {
        LeagueRecord league = GetMyLeague();
        if (league != null)
        {
            AddPacket(NewLeagueFeastPacketBc(league));
        }
        yield break;
    }

    /// <summary>
    /// An officer opens today's feast within the opening hours (strictly between
    /// LEAGUE_FEAST_OPENING_HOURS_ON and _OFF, as LeagueFoodView checks them), once a day, out of
    /// the foundation, which the client lowers by feastOpen as well. The members learn the feast
    /// times from the broadcast.
    /// </summary>
    private IEnumerator OnLeagueOpenFeastPacket(LeagueOpenFeastPacket packet)
    {
        LeagueOpenFeastPacketRes resPacket = new LeagueOpenFeastPacketRes();
        LeagueRecord league = GetMyLeague();
        DateTime now = TeldatiaModuleManager.timeModule.Now;
        DateTime openFrom = now.Date.AddHours(ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_ON));
        DateTime openTill = now.Date.AddHours(ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_OFF));
        LeagueFeastData feast = league == null ? null : GetLeagueFeastData(league.lv);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueToOpenFeast;
        }
        else if (!IsLeagueOfficer(GetMyMemberInfo(league)))
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeaderCantOpenFeast;
        }
        else if (feast == null || !(now > openFrom && now < openTill))
        {
            resPacket.errorCode = (int)LeagueErrorCode.NotFeastOpenTime;
        }
        else if (league.feastStartTime != 0)
        {
            resPacket.errorCode = (int)LeagueErrorCode.TodayFeastIsOpen;
        }
        else if (league.foundation < feast.feastOpen)
        {
            resPacket.errorCode = (int)LeagueErrorCode.LeagueFoundationToOpenFeast;
        }
        else
        {
            resPacket.errorCode = 0;
            league.feastFailed = false;
            OpenLeagueFeast(league, feast, now);
            AddLeagueEvent(league, "{0} 開啟了{1}", GetMyMemberInfo(league).nickname, feast.feastName);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
        if (resPacket.errorCode == 0)
        {
            AddPacket(NewLeagueFeastPacketBc(league));
        }
    }

    /// <summary>
    /// The player eats at the open feast, once: the reply carries the points of the league
    /// level's LeagueFeastData, which the client adds to the bag itself.
    /// </summary>
    private IEnumerator OnLeagueEatFeastPacket(LeagueEatFeastPacket packet)
    {
        LeagueEatFeastPacketRes resPacket = new LeagueEatFeastPacketRes();
        LeagueRecord league = GetMyLeague();
        long now = ServerNow;
        LeagueFeastData feast = league == null ? null : GetLeagueFeastData(league.lv);
        if (league == null)
        {
            resPacket.errorCode = (int)LeagueErrorCode.UserNotLeagueToEatFeast;
        }
        else if (league.feastEaters.Contains(LeaguePlayerId))
        {
            resPacket.errorCode = (int)LeagueErrorCode.FeastAlreadyUsed;
        }
        else if (feast == null || league.feastStartTime == 0 || now < league.feastStartTime || now >= league.feastEndTime)
        {
            resPacket.errorCode = (int)LeagueErrorCode.LeagueFeastNotOpeningToEat;
        }
        else
        {
            resPacket.errorCode = 0;
            league.feastEaters.Add(LeaguePlayerId);
            var points = new[]
            {
                new KeyValuePair<long, int>(Constants.ItemId.ACTION_POINT, feast.apRecover),
                new KeyValuePair<long, int>(Constants.ItemId.PVP_COIN, feast.bpRecover),
                new KeyValuePair<long, int>(Constants.ItemId.INFINITE_TICKET, feast.ipRecover),
                new KeyValuePair<long, int>(ParameterData.Find(ParameterEnum.POINT_ID_CP), feast.cpRecover),
                new KeyValuePair<long, int>(Constants.ItemId.LP_ITEM_ID, feast.lpRecover)
            };
            resPacket.point.AddRange(NewAcquisition(points, new Dictionary<long, int>()).packs);
            SaveLeagueState();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
    #endregion
}
