/// <summary>
/// 竞技场排名奖励资料
/// </summary>
public class ArenaRankRewardData
{
    /// <summary>
    /// 排名奖励Id
    /// </summary>
    public int id;

    /// <summary>
    /// 排名方式
    /// </summary>
    public int rankType;

    /// <summary>
    /// 奖励组编号
    /// </summary>
    public int group;

    /// <summary>
    /// 排名开始
    /// </summary>
    public long rankStart;

    /// <summary>
    /// 排名结束
    /// </summary>
    public long rankEnd;

    /// <summary>
    /// 道具群组
    /// </summary>
    public ArenaRankingRewardData[] itemGroup;
 
    /// <summary>
    /// 是否连续奖励
    /// 1：已领取
    /// 0：未领取
    /// </summary>
    public int uncommon;
}
