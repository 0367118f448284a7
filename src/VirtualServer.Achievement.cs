using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;

/// <summary>
/// The achievement lists and their rewards. The server keeps each lifelong achievement's progress
/// (AddAchievementProgress) and the ones already claimed; a list shows an achievement reached
/// (type 1) once its progress meets the row's targetCount, and taken (AchievementType.HasGet) once
/// claimed. GetAchievementStatePacket still answers every state 0.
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

    private const int ACHIEVEMENT_LIST_LIFELONG = 1;
    private const int ACHIEVEMENT_LIST_VIP = 3;
    private const int ACHIEVEMENT_LIST_MONTH_CARD = 4;

    private Dictionary<long, int> achievementProgress = new Dictionary<long, int>();

    private HashSet<long> achievementTaken = new HashSet<long>();

    /// <summary>
    /// Counts amount towards an achievement's target.
    /// </summary>
    public void AddAchievementProgress(long id, int amount)
    {
        int progress;
        achievementProgress.TryGetValue(id, out progress);
        achievementProgress[id] = progress + amount;
    }

    private AchievementData GetAchievement(AchievementLifelongData row)
    {
        int progress;
        achievementProgress.TryGetValue(row.id, out progress);
        int type = achievementTaken.Contains(row.id) ? (int)AchievementType.HasGet : progress >= row.targetCount ? 1 : 0;
        return new AchievementData { id = row.id, progress = progress, type = type };
    }

    IEnumerator OnGetAchievementListPacket(GetAchievementListPacket packet)
    {
        var resPacket = new GetAchievementListPacketRes()
        {
            todayEnterTimes = 1
        };
        if (packet.type == ACHIEVEMENT_LIST_LIFELONG)
        {
            resPacket.achievementData.AddRange(TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().Select(GetAchievement));
        }
        else if (packet.type == ACHIEVEMENT_LIST_VIP || packet.type == ACHIEVEMENT_LIST_MONTH_CARD)
        {
            resPacket.achievementData.AddRange(packet.type == ACHIEVEMENT_LIST_VIP ? GetVipRewardList() : GetCardRewardList());
        }
        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Pays a reached lifelong achievement's bonus, exp and VIP exp once. The client's
    /// AchievementManager puts the items into the bag and adds the exp itself.
    /// </summary>
    IEnumerator OnGetAchievementRewardPacket(GetAchievementRewardPacket packet)
    {
        // vipExp is the account's total, which the client takes as it is.
        var resPacket = new GetAchievementRewardPacketRes() { item = new Acquisition(), vipExp = TeldatiaModuleManager.dataModule.playerService.vipExp };
        AchievementLifelongData row = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == packet.id);
        AchievementData achievement = row == null ? null : GetAchievement(row);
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
            achievementTaken.Add(row.id);
            if (row.bonus != null)
            {
                resPacket.item = NewAcquisition(row.bonus.id, row.bonusAmount);
            }
            resPacket.exp = row.exp;
            resPacket.vipExp += row.vipExp;
        }
        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
