/// <summary>
/// Stat values for one level: dps plus one integer for each stat from physicalAtk to resistant.
/// </summary>
public class GrowthCurveData
{
    public int level;
    public int dps;
    public int physicalAtk;
    public int magicAtk;
    public int physicalDef;
    public int magicDef;
    public int cri;
    public int atkSpeed;
    public int hit;
    public int dodge;
    public int hp;
    public int spMax;
    public int moveSpeed;
    public int resistant;
}
