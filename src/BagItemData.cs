/// <summary>
/// Record type for a bag entry. The id is a per-item serial, not the item type.
/// </summary>
public class BagItemData
{
    /// <summary>
    /// 道具流水ID
    /// 20140411 新增
    /// </summary>
    public long id;

    /// <summary>
    /// Menu 中文名稱 20131206 rename
    /// </summary>
    public string nametw;

    /// <summary>
    /// 物品類型 20131206 rename
    /// </summary>
    public int type;

    /// <summary>
    /// 物品數量 20131203 rename
    /// </summary>
    public int count;
}
