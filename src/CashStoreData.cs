/// <summary>
/// 單一充值服務類型(方案)資料
/// </summary>
public class CashStoreData
{
    /// <summary>
    /// 服務(方案)ID
    /// </summary>
    public int sid;
    /// <summary>
    /// 服務公告語
    /// </summary>
    public string cat_message;
}
