/// <summary>
/// ItemData.type values that packs are sorted by (see Constants.ItemType for the item types in
/// full): currencies, treasure slices, and the kinds that cannot be doubled or that can be used.
/// </summary>
public static class PackType
{
    /// <summary>Currencies (silver, diamonds, the trial coin...).</summary>
    public const int Money = 0;
    public const int CONSUME = 0;
    public const int treasureSlice = 11;
    public const int RECHARGE_DOUBLE_GIFT = 16;
    public const int VIP_SHOP = 17;
    public const int FRIEND_WITHING_PACK = 18;
    public const int FARM_PRODUCT = 21;
}
