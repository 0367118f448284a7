/// <summary>
/// 购买体力表资料 20130621更新资料结构
/// </summary>
public class BuyApData
{
    /// <summary>
    /// 表格 id
    /// </summary>
    public long id;

    /// <summary>
    /// 花费 20130621更新
    /// </summary>
    public int costShopCoin;

    /// <summary>
    /// 恢复量 20130621更新
    /// </summary>
    public int getAp;
}
