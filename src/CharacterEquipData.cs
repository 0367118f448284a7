/// <summary>
/// Record type for an equipped item row. It has the same fields as a bag entry, plus a lock type
/// and an equip part.
/// </summary>
public class CharacterEquipData
{
    public int lockType;

    public int equipPart;

    /// <summary>
    /// 道具流水ID
    /// 20140411 新增
    /// </summary>
    public long id;

    /// <summary>
    /// Menu 中文名稱 20131127 rename
    /// </summary>
    public string nametw;

    /// <summary>
    /// 物品類型 20131127 rename
    /// </summary>
    public int type;

    /// <summary>
    /// 物品數量 20131127 rename
    /// </summary>
    public int count;
}
