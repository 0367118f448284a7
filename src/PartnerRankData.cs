/// <summary>
/// Integer partner stats for one rank: one per PartnerData ability constant, plus physical and
/// magic DPS and a power value.
/// </summary>
public class PartnerRankData
{
    public int rank;

    public int physicalDps;

    public int magicDps;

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

    public int power;
}
