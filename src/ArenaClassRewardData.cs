/// <summary>
/// 竞技场职业排名奖励资料
/// </summary>
public class ArenaClassRewardData
{
    /// <summary>
    /// 奖励Id
    /// </summary>
    public int id;

    /// <summary>
    /// 奖励组编号
    /// </summary>
    public int group;

    /// <summary>
    /// 职业类型
    /// </summary>
    public long classType;

    /// <summary>
    /// 物件类型
    /// </summary>
    public int type;

    /// <summary>
    /// 物件资料
    /// </summary>
    public ItemData item;

    /// <summary>
    /// 物件数量
    /// </summary>
    public int amount;

    /// <summary>
    /// 是否连续奖励
    /// 1：已领取
    /// 0：未领取
    /// </summary>
    public int uncommon;
}
