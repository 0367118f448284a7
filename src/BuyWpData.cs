/// <summary>
/// 购买WP表資料 20140121 新增
/// </summary>
public class BuyWpData
{
    /// <summary>
    /// 表格 id
    /// </summary>
    public long id;

    /// <summary>
    /// 鑽花費 
    /// </summary>
    public int shopCoin;

    /// <summary>
    /// 恢復量
    /// </summary>
    public int wp;

    /// <summary>
    /// 加成后数量 20151120
    /// </summary>
    public int plusWp;

    /// <summary>
    /// 饰品组表Icon檔名
    /// </summary>
    public int iconIndex;
}
