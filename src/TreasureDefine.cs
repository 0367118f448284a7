/// <summary>
/// Treasure ability types, numbered as the partner ability types (see AUTH.PARTNER_ABILITY).
/// </summary>
public static class TreasureDefine
{
    public enum Ability
    {
        PhysicalAtk = 1,
        MagicAtk = 2,
        PhysicalDef = 3,
        MagicDef = 4,
        Cri = 5,
        AtkSpeed = 6,
        Hit = 7,
        Dodge = 8,
        Hp = 9,
        Sp = 10,
        MoveSpeed = 11,
        Resistant = 12,
    }
}
