using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// The activity list and its rewards (GetActivityListPacket, GetActivityRewardPacket). The
/// activities are the server's own content, set in the operators' file: the client's tables hold
/// only how each kind looks. An entry's progress moves as the player does what its type counts
/// (CountAchievement).
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The reward answers: no such open activity or entry, and an entry not finished or already
    /// taken. ActivityManager shows either in its error window.
    /// </summary>
    private const int ACTIVITY_REWARD_ERROR_NOT_FOUND = -240101;
    private const int ACTIVITY_REWARD_ERROR_NOT_READY = -240102;

    /// <summary>
    /// Entry states as ActivityService counts them: not finished, finished and waiting, taken.
    /// </summary>
    private const int ACTIVITY_DETAIL_UNFINISHED = 0;
    private const int ACTIVITY_DETAIL_FINISHED = 1;
    private const int ACTIVITY_DETAIL_RECEIVED = 2;

    /// <summary>
    /// The activities the server runs, each shown until its endTime (server time), as the
    /// operators' file sets them. activitySerialId changes whenever the list does, so that a client with the
    /// same serial keeps the list it has.
    /// </summary>
    public List<ActivityAchievementData> activities = new List<ActivityAchievementData>();
    public int activitySerialId = 1;

    /// <summary>
    /// The player's progress in each activity's entries (type 2 once the reward is taken).
    /// </summary>
    public List<PlayerActivityAchievementData> playerActivities = new List<PlayerActivityAchievementData>();

    private List<ActivityAchievementData> OpenActivities()
    {
        long now = ServerNow;
        return activities.Where(x => x.endTime > now).ToList();
    }

    private PlayerActivityAchievementDetail GetPlayerActivityDetail(int activityId, int detailId)
    {
        PlayerActivityAchievementData player = playerActivities.FirstOrDefault(x => x.id == activityId);
        if (player == null)
        {
            player = new PlayerActivityAchievementData { id = activityId };
            playerActivities.Add(player);
        }
        PlayerActivityAchievementDetail detail = player.detail.FirstOrDefault(x => x.id == detailId);
        if (detail == null)
        {
            detail = new PlayerActivityAchievementDetail { id = detailId };
            player.detail.Add(detail);
        }
        return detail;
    }

    /// <summary>
    /// Moves every open activity entry of the type on, until its reward is taken.
    /// </summary>
    private void CountActivities(int countType, int amount)
    {
        foreach (ActivityAchievementData activity in OpenActivities())
        {
            foreach (ActivityAchievementDetail detail in activity.detail.Where(x => x.type == countType))
            {
                PlayerActivityAchievementDetail progress = GetPlayerActivityDetail(activity.id, detail.id);
                if (progress.type != ACTIVITY_DETAIL_RECEIVED)
                {
                    progress.progress += amount;
                }
            }
        }
    }

    private int GetActivityDetailState(ActivityAchievementDetail detail, PlayerActivityAchievementDetail progress)
    {
        if (progress.type == ACTIVITY_DETAIL_RECEIVED)
        {
            return ACTIVITY_DETAIL_RECEIVED;
        }
        return progress.progress >= detail.maxProgress ? ACTIVITY_DETAIL_FINISHED : ACTIVITY_DETAIL_UNFINISHED;
    }

    /// <summary>
    /// The open activities (only when the client's serial is not the server's) and the player's
    /// state in every entry of them.
    /// </summary>
    private IEnumerator OnGetActivityListPacket(GetActivityListPacket packet)
    {
        GetActivityListPacketRes resPacket = new GetActivityListPacketRes { newSerialId = activitySerialId };
        foreach (ActivityAchievementData activity in OpenActivities())
        {
            if (packet.serialId != activitySerialId)
            {
                resPacket.activityData.Add(CopyOf(activity));
            }
            PlayerActivityAchievementData player = new PlayerActivityAchievementData { id = activity.id };
            foreach (ActivityAchievementDetail detail in activity.detail)
            {
                PlayerActivityAchievementDetail progress = GetPlayerActivityDetail(activity.id, detail.id);
                player.detail.Add(new PlayerActivityAchievementDetail
                {
                    id = detail.id,
                    progress = progress.progress,
                    type = GetActivityDetailState(detail, progress)
                });
            }
            resPacket.playerActivityData.Add(player);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Gives a finished entry's items (the client puts them in the bag) and VIP experience once.
    /// </summary>
    private IEnumerator OnGetActivityRewardPacket(GetActivityRewardPacket packet)
    {
        GetActivityRewardPacketRes resPacket = new GetActivityRewardPacketRes();
        ActivityAchievementData activity = OpenActivities().FirstOrDefault(x => x.id == packet.id);
        ActivityAchievementDetail detail = activity == null ? null : activity.detail.FirstOrDefault(x => x.id == packet.detailId);
        if (detail == null)
        {
            resPacket.errorCode = ACTIVITY_REWARD_ERROR_NOT_FOUND;
        }
        else
        {
            PlayerActivityAchievementDetail progress = GetPlayerActivityDetail(activity.id, detail.id);
            if (GetActivityDetailState(detail, progress) != ACTIVITY_DETAIL_FINISHED)
            {
                resPacket.errorCode = ACTIVITY_REWARD_ERROR_NOT_READY;
            }
            else
            {
                progress.type = ACTIVITY_DETAIL_RECEIVED;
                resPacket.items = NewAcquisition(detail.items.Select(x => new KeyValuePair<long, int>(x.itemId, x.amount)), new Dictionary<long, int>());
                if (detail.vipExp > 0)
                {
                    var playerService = TeldatiaModuleManager.dataModule.playerService;
                    resPacket.vipLv = playerService.vipLevel;
                    resPacket.vipExp = playerService.vipExp + detail.vipExp;
                }
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
