/// <summary>
/// 商品表格資料 20130624更新資料結構
/// </summary>
public class BusinessmanData
{
    /// <summary>
    /// id
    /// </summary>
    public long id;

    /// <summary>
    /// group id 20130624新增
    /// </summary>
    public int group;

    /// <summary>
    /// 物品表 id 20130624更新 20131203 rename
    /// </summary>
    public ItemData itemId;

    /// <summary>
    /// 數量 20130624更新 20131203 rename
    /// </summary>
    public int amount;

    /// <summary>
    /// 機率 20130624更新
    /// </summary>
    public int chance;

    /// <summary>
    /// 貨幣類型 20130624新增 1:銀幣,2:鑽石,3:P幣,4:功勳(暫)
    /// </summary>
    public int coinType;

    /// <summary>
    /// 售價 20130624更新
    /// </summary>
    public int sellPrice;

    /// <summary>
    /// 是否開放 20151130
    /// </summary>
    public int isOpen;
}
