/// <summary>
/// 每日獎勵表資料
/// </summary>
public class DailyRewardData
{
    /// <summary>
    /// 流水號
    /// </summary>
    public int indexId;

    /// <summary>
    /// 月份
    /// </summary>
    public int month;

    /// <summary>
    /// 日期
    /// </summary>
    public int day;

    /// <summary>
    /// 物品類型
    /// </summary>
    public ItemData item;

    /// <summary>
    /// 數量
    /// </summary>
    public int amount;
}
