/// <summary>
/// 活动表格资料
/// </summary>
public class ActivityData
{
    /// <summary>
    /// 系统表Id
    /// </summary>
    public long id;

    /// <summary>
    /// 节点资料
    /// </summary>
    public NodeData nodeData;

    /// <summary>
    /// 开放时间
    /// </summary>
    public IntervalData[] openingHours;

    /// <summary>
    /// 可用状态
    /// 1：可用
    /// 99：不可用
    /// </summary>
    public int state;
}
