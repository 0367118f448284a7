/// <summary>
/// 竞技场排名奖励道具资料
/// </summary>
public class ArenaRankingRewardData
{
    /// <summary>
    /// 道具Id
    /// </summary>
    public int id;

    /// <summary>
    /// 奖励组编号
    /// </summary>
    public int group;

    /// <summary>
    /// 道具资料
    /// </summary>
    public ItemData item;

    /// <summary>
    /// 道具数量
    /// </summary>
    public int amount;
}
