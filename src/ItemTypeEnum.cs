/// <summary>
/// ItemData.type values of the consumables that take no bag space (the other item types are in
/// Constants.ItemType).
/// </summary>
public enum ItemTypeEnum
{
    HasGold_EXP = 22,
    SetLock = 23,
    HasAttrConsumable_CostHp = 24,
    HasAttrConsumable_DelayCd = 25,
    SpeedUp = 26,
}
