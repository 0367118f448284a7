/// <summary>
/// A gem's rank, level and icon, two identify values, an ability type string, and one integer for
/// each stat from physicalAtk to resistant.
/// </summary>
public class GemAbilityData
{
    public long id;
    public int rank;
    public int level;
    public string atlasName;
    public string gemIcon;
    public int identifyPr;
    public int normalIdentifyPr;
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
