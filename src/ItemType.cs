/// <summary>
/// ItemData.type values by what the cost and exchange windows show (see Constants.ItemType):
/// slices are shown with the fragment mark, whole equipment and treasures without.
/// </summary>
public enum ItemType
{
    Partner = 6,
    Talent = 7,
    EquipWhole = 8,
    PartnerEquip = 8,
    Equip = 9,
    Fragment = 9,
    TreasureWhole = 10,
    Treasure = 11,
    TreasureFragment = 11,
    HolyTreasure = 12,
}
