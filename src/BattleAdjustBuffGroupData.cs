/// <summary>
/// 战斗调整buff组数据
/// </summary>
public class BattleAdjustBuffGroupData
{
    /// <summary>
    /// 群组
    /// </summary>
    public int group;

    /// <summary>
    /// 战斗调整buff数据
    /// </summary>
    public BattleAdjustBuffData buffData;
}
