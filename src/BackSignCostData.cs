/// <summary>
/// 補簽消耗資料
/// </summary>
public class BackSignCostData
{
    /// <summary>
    /// 累積登出次數
    /// </summary>
    public int count;

    /// <summary>
    /// 消耗道具
    /// </summary>
    public ItemData costItem;

    /// <summary>
    /// 消耗數量
    /// </summary>
    public int amount;
}
