/// <summary>
/// Refine abilities that can be kept when refining a treasure, numbered as the partner ability
/// types (see AUTH.PARTNER_ABILITY); pt is the hit points.
/// </summary>
public enum TreasureAbilityType
{
    physicalAtk = 1,
    magicAtk = 2,
    physicalDef = 3,
    magicDef = 4,
    cri = 5,
    hit = 7,
    dodge = 8,
    pt = 9,
    spMax = 10,
    resistance = 12,
}
