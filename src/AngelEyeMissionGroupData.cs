/// <summary>
/// Pairs an exploration group number with the mission used for it.
/// </summary>
public class AngelEyeMissionGroupData
{
    /// <summary>
    /// 探索类型编号
    /// </summary>
    public int group;

    /// <summary>
    /// 关卡编号 替换物品机率组
    /// </summary>
    public MissionData mission;
}
