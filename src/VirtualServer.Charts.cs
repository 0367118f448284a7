using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The charts (ranking) activities: their list, the player's contribution and rank, the rank
/// rewards, and the personal and global exchanges. Kacha draws add contribution to the running
/// kacha activities.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The charts answers ChartsService shows (MessageWindow.OpenServerError).
    /// </summary>
    private const int CHARTS_ERROR_NOT_FOUND = -281101;
    private const int CHARTS_ERROR_REWARD_NOT_FOUND = -281102;
    private const int CHARTS_ERROR_CONTRIBUTION_NOT_ENOUGH = -281103;
    private const int CHARTS_ERROR_EXCHANGE_MAX = -281104;

    /// <summary>
    /// The rank reward answers: nothing to claim (not ended, or not ranked), taken already.
    /// </summary>
    private const int CHARTS_ERROR_RANK_REWARD_NONE = -281301;
    private const int CHARTS_ERROR_RANK_REWARD_TAKEN = -281303;

    /// <summary>
    /// Days an ended activity stays listed, so that the client can still claim its rank reward.
    /// </summary>
    private const int CHARTS_LISTED_DAYS_AFTER_END = 7;

    /// <summary>
    /// One ranking activity the server runs: what the client shows of it, its rank rewards, its
    /// exchanges, and the player's contribution (all of it, and what is left to exchange). The
    /// global contribution is that of every player, here the only one.
    /// </summary>
    public class ChartsActivity
    {
        public ChartsActivityDetail detail = new ChartsActivityDetail();
        public List<ChartsRankReward> rankRewards = new List<ChartsRankReward>();
        public int requiredContribution;
        public List<ChartsExchangeReward> personalExchanges = new List<ChartsExchangeReward>();
        public List<ChartsExchangeReward> globalExchanges = new List<ChartsExchangeReward>();
        public int myContribution;
        public int myRemainContribution;
        public int globalContribution;
        public bool rankRewardTaken;
    }

    /// <summary>
    /// The activities the server runs, as its operators set them up (Resources/VirtualServer/Operations).
    /// </summary>
    public List<ChartsActivity> chartsActivities = new List<ChartsActivity>();

    /// <summary>
    /// The rank reward of an ended activity, once: the rewards of the player's rank come by mail.
    /// </summary>
    private IEnumerator OnChartsGetRankRewardPacket(ChartsGetRankRewardPacket packet)
    {
        ChartsGetRankRewardPacketRes resPacket = new ChartsGetRankRewardPacketRes();
        ChartsActivity activity = FindChartsActivity(packet.activityId);
        int rank = activity == null ? 0 : GetChartsRank(activity);
        ChartsRankReward reward = activity == null ? null : activity.rankRewards.FirstOrDefault(x => x.startRank <= rank && rank <= x.endRank);
        if (activity == null || IsChartsRunning(activity) || rank == 0 || reward == null)
        {
            resPacket.errorCode = CHARTS_ERROR_RANK_REWARD_NONE;
        }
        else if (activity.rankRewardTaken)
        {
            resPacket.errorCode = CHARTS_ERROR_RANK_REWARD_TAKEN;
        }
        else
        {
            resPacket.errorCode = 0;
            activity.rankRewardTaken = true;
            SendMail(MailSenderType.System, string.Empty, activity.detail.title, string.Empty,
                reward.rewards.Select(x => new MailAttachment { itemId = x.itemId, amount = x.amount }));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The activities shown: started, and not ended more than a few days ago.
    /// </summary>
    private IEnumerable<ChartsActivity> GetListedChartsActivities()
    {
        long now = ServerNow;
        long keep = (long)TimeSpan.FromDays(CHARTS_LISTED_DAYS_AFTER_END).TotalMilliseconds;
        return chartsActivities.Where(x => x.detail.startTime <= now && now < x.detail.endTime + keep);
    }

    private static bool IsChartsRunning(ChartsActivity activity)
    {
        long now = ServerNow;
        return activity.detail.startTime <= now && now < activity.detail.endTime;
    }

    private ChartsActivity FindChartsActivity(long activityId)
    {
        return GetListedChartsActivities().FirstOrDefault(x => x.detail.activityId == activityId);
    }

    private IEnumerator OnChartsGetActivityPacket(ChartsGetActivityPacket packet)
    {
        ChartsGetActivityPacketRes resPacket = new ChartsGetActivityPacketRes
        {
            errorCode = 0
        };
        foreach (ChartsActivity activity in GetListedChartsActivities())
        {
            resPacket.details.Add(CopyOf(activity.detail));
            if (HasGlobalChartsReward(activity))
            {
                resPacket.hasGlobalRewardToGet = true;
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnChartsGetMyContributionPacket(ChartsGetMyContributionPacket packet)
    {
        ChartsGetMyContributionPacketRes resPacket = new ChartsGetMyContributionPacketRes
        {
            errorCode = 0
        };
        foreach (ChartsActivity activity in GetListedChartsActivities())
        {
            resPacket.myActivityInfos.Add(new ChartsMyActivityInfo
            {
                activityId = activity.detail.activityId,
                myContribution = activity.myContribution,
                myRemainContribution = activity.myRemainContribution,
                globalContribution = activity.globalContribution,
                myRank = GetChartsRank(activity),
                hasGlobalReward = HasGlobalChartsReward(activity) ? 1 : 0
            });
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnChartsGetActivityRewardListPacket(ChartsGetActivityRewardListPacket packet)
    {
        ChartsGetActivityRewardListPacketRes resPacket = new ChartsGetActivityRewardListPacketRes();
        ChartsActivity activity = FindChartsActivity(packet.activityId);
        if (activity == null)
        {
            resPacket.errorCode = CHARTS_ERROR_NOT_FOUND;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.rewards.AddRange(activity.rankRewards.Select(x => CopyOf(x)));
            resPacket.requiredContribution = activity.requiredContribution;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The ranking of an activity: the players with contribution, best first. The server has one
    /// player, the account.
    /// </summary>
    private IEnumerator OnGetChartsPacket(GetChartsPacket packet)
    {
        GetChartsPacketRes resPacket = new GetChartsPacketRes();
        ChartsActivity activity = FindChartsActivity(packet.activityId);
        if (activity == null)
        {
            resPacket.errorCode = CHARTS_ERROR_NOT_FOUND;
        }
        else
        {
            resPacket.errorCode = 0;
            if (activity.myContribution > 0)
            {
                resPacket.players.Add(NewChartsPlayerInfo(activity));
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The exchanges of an activity: type 2 the global ones, else the personal ones (the personal
    /// list's own refresh asks with type 0).
    /// </summary>
    private IEnumerator OnChartsGetExchangeListPacket(ChartsGetExchangeListPacket packet)
    {
        ChartsGetExchangeListPacketRes resPacket = new ChartsGetExchangeListPacketRes();
        ChartsActivity activity = FindChartsActivity(packet.activityId);
        if (activity == null)
        {
            resPacket.errorCode = CHARTS_ERROR_NOT_FOUND;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.rewards.AddRange(GetChartsExchanges(activity, packet.type).Select(x => CopyOf(x)));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Exchanges one reward: a personal one spends the player's remaining contribution, a global
    /// one needs the global contribution to have reached its requirement. The client adds the
    /// reward and takes the contribution itself.
    /// </summary>
    private IEnumerator OnChartsExchangeRewardPacket(ChartsExchangeRewardPacket packet)
    {
        ChartsExchangeRewardPacketRes resPacket = new ChartsExchangeRewardPacketRes();
        ChartsActivity activity = FindChartsActivity(packet.activityId);
        bool isGlobal = packet.type == (int)ChartsTypeId.EXCHANGE_TYPE_GLOBAL;
        ChartsExchangeReward reward = activity == null ? null
            : GetChartsExchanges(activity, packet.type).FirstOrDefault(x => x.reward != null && x.reward.id == packet.itemSid);
        int errorCode = 0;

        if (activity == null)
        {
            errorCode = CHARTS_ERROR_NOT_FOUND;
        }
        else if (reward == null)
        {
            errorCode = CHARTS_ERROR_REWARD_NOT_FOUND;
        }
        else if (reward.maxExchangeTimes != -1 && reward.alreadyExchangeTimes >= reward.maxExchangeTimes)
        {
            errorCode = CHARTS_ERROR_EXCHANGE_MAX;
        }
        else if (isGlobal ? activity.globalContribution < reward.requiredContribution
                          : activity.myRemainContribution < reward.requiredContribution)
        {
            errorCode = CHARTS_ERROR_CONTRIBUTION_NOT_ENOUGH;
        }

        if (errorCode == 0)
        {
            reward.alreadyExchangeTimes++;
            if (!isGlobal)
            {
                activity.myRemainContribution -= reward.requiredContribution;
            }
            resPacket.item = NewAcquisition(reward.reward.itemId, reward.reward.amount);
        }
        resPacket.errorCode = errorCode;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private static List<ChartsExchangeReward> GetChartsExchanges(ChartsActivity activity, int type)
    {
        return type == (int)ChartsTypeId.EXCHANGE_TYPE_GLOBAL ? activity.globalExchanges : activity.personalExchanges;
    }

    /// <summary>
    /// Whether a global exchange is left that the global contribution reaches.
    /// </summary>
    private static bool HasGlobalChartsReward(ChartsActivity activity)
    {
        return activity.globalExchanges.Any(x =>
            (x.maxExchangeTimes == -1 || x.alreadyExchangeTimes < x.maxExchangeTimes)
            && activity.globalContribution >= x.requiredContribution);
    }

    /// <summary>
    /// The player's rank: first when he has contribution, else unranked (0).
    /// </summary>
    private static int GetChartsRank(ChartsActivity activity)
    {
        return activity.myContribution > 0 ? 1 : 0;
    }

    /// <summary>
    /// The account as a ranking row: its level, leader and that partner's strength.
    /// </summary>
    private static ChartsPlayerInfo NewChartsPlayerInfo(ChartsActivity activity)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        var playerService = dataModule.playerService;
        ChartsPlayerInfo info = new ChartsPlayerInfo
        {
            id = playerService.playerId,
            nickname = playerService.Nickname,
            playerLv = playerService.Level,
            rank = GetChartsRank(activity),
            rankPoint = activity.myContribution,
            leaderId = playerService.playerIconID,
            leaderTreasure = -1,
            leaderHolyTreasure = -1
        };
        Partner leader = dataModule.partnerService.GetMyPartnerByID(info.leaderId);
        if (leader != null)
        {
            int power = dataModule.partnerService.GetMyPartnerTotalAbility(leader).battlePower;
            info.partnerId.Add(leader.id);
            info.partnerlv.Add(leader.lv);
            info.partnerPower.Add(power);
            info.partnerStarRank.Add(leader.starRank);
            info.power = power;
            info.leaderTreasure = leader.treasureSid;
            info.leaderHolyTreasure = leader.holyTreasureSid;
        }
        return info;
    }

    /// <summary>
    /// Adds the points of a kacha draw to the running activities that rank its kind of machine
    /// (partner or equipment draws, or all draws), and tells the client the remaining
    /// contribution of each. Points come from the leaderboard parameters: per friendship draw,
    /// per single diamond draw, per ten-draw.
    /// </summary>
    private void AddKachaChartsContribution(int kachaType, int drawType, int draws)
    {
        int chartType = KachaPlayerPrefs.IsEquipKacha(kachaType) ? KachaPlayerPrefs.Chart_Type_Equip : KachaPlayerPrefs.Chart_Type_Char;
        int points;
        if (KachaPlayerPrefs.IsFriendKacha(kachaType))
        {
            points = (int)ParameterData.Find(ParameterEnum.LEADER_BOARD_GASHAPON_FRIENDSHIP) * draws;
        }
        else if (drawType == KACHA_DRAW_TEN || drawType == KACHA_DRAW_PARTNER_TEN_TICKET || drawType == KACHA_DRAW_EQUIP_TEN_TICKET)
        {
            points = (int)ParameterData.Find(ParameterEnum.LEADER_BOARD_GASHAPON_DIAMOND_TEN);
        }
        else
        {
            points = (int)ParameterData.Find(ParameterEnum.LEADER_BOARD_GASHAPON_DIAMOND_SINGAL) * draws;
        }
        foreach (ChartsActivity activity in chartsActivities.Where(x => IsChartsRunning(x)
            && (x.detail.type == chartType || x.detail.type == KachaPlayerPrefs.Chart_Type_All)))
        {
            activity.myContribution += points;
            activity.myRemainContribution += points;
            activity.globalContribution += points;
            AddPacket(new ChartsRemainContributionSyncPacket
            {
                activityId = activity.detail.activityId,
                remainContribution = activity.myRemainContribution
            });
        }
    }

    /// <summary>
    /// The player's rank and points in the running kacha ranking, 0 and 0 when none runs.
    /// </summary>
    private void GetKachaChartsRank(out int rank, out long point)
    {
        ChartsActivity activity = chartsActivities.FirstOrDefault(x => IsChartsRunning(x) && KachaPlayerPrefs.IsActiviting(x.detail.type));
        rank = activity == null ? 0 : GetChartsRank(activity);
        point = activity == null ? 0 : activity.myContribution;
    }
}
