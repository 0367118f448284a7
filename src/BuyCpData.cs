/// <summary>
/// 购买CP表资料 20131006
/// </summary>
public class BuyCpData
{
    /// <summary>
    /// 表格 id
    /// </summary>
    public long id;

    /// <summary>
    /// 花费
    /// </summary>
    public int shopCoin;

    /// <summary>
    /// 数量
    /// </summary>
    public int cp;

    /// <summary>
    /// 加成后数量 20151120
    /// </summary>
    public int plusBp;

    /// <summary>
    /// 饰品组表 20140411 新增檔名 20131206 rename
    /// </summary>
    public int iconIndex;
}
