/// <summary>
/// 购买BP表资料 20130621更新资料结构
/// </summary>
public class BuyBpData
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
    /// 数量 20130621更新
    /// </summary>
    public int bp;

    /// <summary>
    /// 加成后数量 20151120
    /// </summary>
    public int plusBp;

    /// <summary>
    /// 饰品组表 20140411 新增檔名 20131206 rename
    /// </summary>
    public int iconIndex;
}
