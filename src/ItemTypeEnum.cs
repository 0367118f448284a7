/// <summary>
/// ItemData.type values of the consumables that take no bag space (the other item types are in
/// Constants.ItemType).
/// </summary>
public enum ItemTypeEnum
{
    HasGold_EXP = 17,
    SetLock = 18,
    HasAttrConsumable_CostHp = 21,
    HasAttrConsumable_DelayCd = 22,
    SpeedUp = 23,
}
