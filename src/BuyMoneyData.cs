/// <summary>
/// 购买银币表格资料 20130621更新资料结构
/// </summary>
public class BuyMoneyData
{
    /// <summary>
    /// 表格 id
    /// </summary>
    public long id;

    /// <summary>
    /// 花费 20130621更新
    /// </summary>
    public int shopCoin;

    /// <summary>
    /// 恢复量 20130621更新
    /// </summary>
    public int money;

    /// <summary>
    /// 加成后数量 20151120
    /// </summary>
    public int plusMoney;

    /// <summary>
    /// 饰品组表 20140411 新增檔名 20131206 rename
    /// </summary>
    public int iconIndex;

    /// <summary>
    /// 指挥官等级 20131203 rename
    /// </summary>
    public int level;
}
