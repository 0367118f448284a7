/// <summary>
/// 竞技场资料
/// </summary>
public class ArenaData
{
    /// <summary>
    /// 竞技场资料Id
    /// </summary>
    public int id;

    /// <summary>
    /// 开放时间
    /// </summary>
    public IntervalData[] time;

    /// <summary>
    /// 排名奖励组
    /// </summary>
    public ArenaClassRewardData[] rewardGroup;

    /// <summary>
    /// 排名奖励组
    /// </summary>
    public ArenaRankRewardData[] rankRewardGroup;
}
