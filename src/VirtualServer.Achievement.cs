using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;

/// <summary>
/// The achievement lists and their rewards: the daily tasks (AchievementEveryDayData, counted
/// per day), the lifelong achievements and the commander tasks (AchievementLifelongData without
/// and with a commanderType). The server counts what each achievement's type counts as it handles
/// the request (CountAchievement), and keeps the ones claimed; a list shows an achievement reached
/// (type 1) once its progress meets the row's targetCount, and taken (AchievementType.HasGet) once
/// claimed.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// No such achievement, or its target is not reached yet.
    /// </summary>
    private const int ACHIEVEMENT_ERROR_NOT_REACHED = -1;

    /// <summary>
    /// The reward was taken already.
    /// </summary>
    private const int ACHIEVEMENT_ERROR_ALREADY_TAKEN = -2;

    private const int ACHIEVEMENT_LIST_EVERYDAY = 0;
    private const int ACHIEVEMENT_LIST_LIFELONG = 1;
    private const int ACHIEVEMENT_LIST_COMMANDER = 2;
    private const int ACHIEVEMENT_LIST_VIP = 3;
    private const int ACHIEVEMENT_LIST_MONTH_CARD = 4;

    /// <summary>
    /// What an achievement counts (AchievementLifelongType.type, AchievementEveryDayData.type) and
    /// an activity entry counts (ActivityAchievementDetail.type): missions won (a sweep counts
    /// each run), kacha draws, partners fed experience.
    /// </summary>
    public const int ACHIEVEMENT_COUNT_MISSION_WIN = 1;
    public const int ACHIEVEMENT_COUNT_KACHA_DRAW = 2;
    public const int ACHIEVEMENT_COUNT_PARTNER_EXP = 3;

    /// <summary>
    /// The noon and night roll calls (AchievementEveryDayData, as AchievementService keys them) and their windows
    /// (IntervalData): each is offered as reached inside its window only, once a day.
    /// </summary>
    private static readonly Dictionary<long, long> ROLL_CALL_INTERVALS = new Dictionary<long, long> { { 5000001, 1800000201 }, { 5000002, 1800000202 } };

    private Dictionary<long, int> achievementProgress = new Dictionary<long, int>();

    private HashSet<long> achievementTaken = new HashSet<long>();

    /// <summary>
    /// The daily tasks' progress and the ones taken, for the day they count.
    /// </summary>
    private DateTime achievementDay;
    private Dictionary<long, int> dailyTaskProgress = new Dictionary<long, int>();
    private HashSet<long> dailyTaskTaken = new HashSet<long>();

    /// <summary>
    /// How many times the daily list was asked for that day (todayEnterTimes: the challenge joins the list from the third).
    /// </summary>
    private int dailyListTimes;

    /// <summary>
    /// Counts amount towards an achievement's target.
    /// </summary>
    public void AddAchievementProgress(long id, int amount)
    {
        int progress;
        achievementProgress.TryGetValue(id, out progress);
        achievementProgress[id] = progress + amount;
    }

    /// <summary>
    /// The player did amount of what countType counts: every achievement, daily task and open
    /// activity entry of that type moves on.
    /// </summary>
    private void CountAchievement(int countType, int amount)
    {
        StartAchievementDay();
        var dataModule = TeldatiaModuleManager.dataModule;
        foreach (AchievementLifelongData row in dataModule.LoadSourceData<AchievementLifelongData>().Where(x => x.type != null && x.type.type == countType))
        {
            AddAchievementProgress(row.id, amount);
        }
        foreach (AchievementEveryDayData row in dataModule.LoadSourceData<AchievementEveryDayData>().Where(x => x.type == countType))
        {
            int progress;
            dailyTaskProgress.TryGetValue(row.id, out progress);
            dailyTaskProgress[row.id] = progress + amount;
        }
        CountActivities(countType, amount);
    }

    /// <summary>
    /// The daily tasks start again each day.
    /// </summary>
    private void StartAchievementDay()
    {
        DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
        if (achievementDay != today)
        {
            achievementDay = today;
            dailyTaskProgress.Clear();
            dailyTaskTaken.Clear();
            dailyListTimes = 0;
        }
    }

    private AchievementData GetAchievement(AchievementLifelongData row)
    {
        int progress;
        achievementProgress.TryGetValue(row.id, out progress);
        int type = achievementTaken.Contains(row.id) ? (int)AchievementType.HasGet : progress >= row.targetCount ? 1 : 0;
        return new AchievementData { id = row.id, progress = progress, type = type };
    }

    private AchievementData GetDailyTask(AchievementEveryDayData row)
    {
        int progress;
        dailyTaskProgress.TryGetValue(row.id, out progress);
        if (ROLL_CALL_INTERVALS.ContainsKey(row.id))
        {
            progress = IsRollCallOpen(row.id) ? row.targetCount : 0;
        }
        int type = dailyTaskTaken.Contains(row.id) ? (int)AchievementType.HasGet : progress >= row.targetCount ? 1 : 0;
        return new AchievementData { id = row.id, progress = progress, type = type };
    }

    private static bool IsRollCallOpen(long id)
    {
        IntervalData window = TeldatiaModuleManager.dataModule.LoadSourceData<IntervalData>().FirstOrDefault(x => x.id == ROLL_CALL_INTERVALS[id]);
        return window != null && window.IsOpening();
    }

    /// <summary>
    /// The list of a kind: daily tasks, lifelong achievements or commander tasks.
    /// </summary>
    private IEnumerable<AchievementData> GetAchievementList(int listType)
    {
        StartAchievementDay();
        var dataModule = TeldatiaModuleManager.dataModule;
        if (listType == ACHIEVEMENT_LIST_EVERYDAY)
        {
            return dataModule.LoadSourceData<AchievementEveryDayData>().Where(x => !ROLL_CALL_INTERVALS.ContainsKey(x.id) || IsRollCallOpen(x.id)).Select(GetDailyTask);
        }
        bool commander = listType == ACHIEVEMENT_LIST_COMMANDER;
        return dataModule.LoadSourceData<AchievementLifelongData>().Where(x => (x.commanderType != 0) == commander).Select(GetAchievement);
    }

    IEnumerator OnGetAchievementListPacket(GetAchievementListPacket packet)
    {
        StartAchievementDay();
        if (packet.type == ACHIEVEMENT_LIST_EVERYDAY)
        {
            dailyListTimes++;
        }
        var resPacket = new GetAchievementListPacketRes()
        {
            todayEnterTimes = dailyListTimes
        };
        if (packet.type == ACHIEVEMENT_LIST_EVERYDAY || packet.type == ACHIEVEMENT_LIST_LIFELONG || packet.type == ACHIEVEMENT_LIST_COMMANDER)
        {
            resPacket.achievementData.AddRange(GetAchievementList(packet.type));
        }
        else if (packet.type == ACHIEVEMENT_LIST_VIP || packet.type == ACHIEVEMENT_LIST_MONTH_CARD)
        {
            resPacket.achievementData.AddRange(packet.type == ACHIEVEMENT_LIST_VIP ? GetVipRewardList() : GetCardRewardList());
        }
        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Pays a reached lifelong achievement's or commander task's bonus, exp and VIP exp once, and
    /// a daily task's once a day. The client's AchievementManager puts the items into the bag and
    /// adds the exp itself.
    /// </summary>
    IEnumerator OnGetAchievementRewardPacket(GetAchievementRewardPacket packet)
    {
        StartAchievementDay();
        var dataModule = TeldatiaModuleManager.dataModule;
        // vipExp is the account's total, which the client takes as it is.
        var resPacket = new GetAchievementRewardPacketRes() { item = new Acquisition(), vipExp = dataModule.playerService.vipExp };
        AchievementLifelongData row = dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == packet.id);
        AchievementEveryDayData task = row != null ? null : dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == packet.id);
        AchievementData achievement = row != null ? GetAchievement(row) : task != null ? GetDailyTask(task) : null;
        if (achievement == null || achievement.type == 0)
        {
            resPacket.errorCode = ACHIEVEMENT_ERROR_NOT_REACHED;
        }
        else if (achievement.type == (int)AchievementType.HasGet)
        {
            resPacket.errorCode = ACHIEVEMENT_ERROR_ALREADY_TAKEN;
        }
        else
        {
            (row != null ? achievementTaken : dailyTaskTaken).Add(achievement.id);
            ItemData bonus = row != null ? row.bonus : task.bonus;
            if (bonus != null)
            {
                int amount = row != null ? row.bonusAmount : task.bonusAmount;
                resPacket.item = NewAcquisition(bonus.id, amount);
                if (bonus.id == Constants.ItemId.ACTION_POINT)
                {
                    // The client keeps AP out of its bag (AchievementManager), so the server puts it there.
                    GrantToBag(NewAcquisition(bonus.id, amount));
                }
            }
            resPacket.exp = row != null ? row.exp : task.exp;
            GrantLevelUpAp(resPacket.exp);
            resPacket.vipExp += row != null ? row.vipExp : task.vipExp;
        }
        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
