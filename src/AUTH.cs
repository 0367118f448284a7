/// <summary>
/// Ability type numbers as PartnerService.GetPartnerAbilityTypeName takes them (the order of the
/// ability columns of SuitData, TreasureData and the partner tables).
/// </summary>
public static class AUTH
{
    public enum PARTNER_ABILITY
    {
        ATK_P = 1,
        ATK_M = 2,
        DEF_P = 3,
        DEF_M = 4,
        CRITICAL = 5,
        ATK_SPEED = 6,
        HIT = 7,
        DODGE = 8,
        HP = 9,
        SP_MAX = 10,
        MOVE_SPEED = 11,
        RESISTANT = 12,
    }
}
