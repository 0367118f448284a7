/// <summary>
/// Stat values for one rank and level pair. It adds diamond and slice-item temper values and an
/// abilityType string, with one integer per stat including sp.
/// </summary>
public class RandomAbilityData
{
    public long id;

    public int rank;

    public int level;

    public int temperDiamondPr;

    public int temperSliceItemPr;

    public string abilityType;

    public int physicalAtk;

    public int magicAtk;

    public int physicalDef;

    public int magicDef;

    public int cri;

    public int atkSpeed;

    public int hit;

    public int dodge;

    public int hp;

    public int sp;

    public int moveSpeed;

    public int resistant;
}
