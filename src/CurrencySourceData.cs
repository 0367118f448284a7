/// <summary>
/// 虚拟钱币来源资料
/// </summary>
public class CurrencySourceData
{
    /// <summary>
    /// 系统表Id
    /// </summary>
    public long id;

    /// <summary>
    /// 物件资料
    /// </summary>
    public ItemData itemId;

    /// <summary>
    /// 对应系统资料
    /// </summary>
    public SystemIdData system;
}
