namespace TeldatiaData
{
    /// <summary>
    /// ItemData.type values by their item-data names (see Constants.ItemType).
    /// </summary>
    public enum ITEM_TYPE
    {
        EQUIP = 8,
        EQUIPMENT = 8,
        HALLOW = 12,
    }
}
