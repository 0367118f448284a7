/// <summary>
/// Settings for a magician paraclete. It shares the archer's combo, rate, delay and thrown-attack
/// fields up to thrownMoveSpeed, but has no final attack amount and no thrown buff. In place of
/// bullet timing it adds residue settings: a residueEffect string list, a born way, born and life
/// times, and a residue buff with its trigger value. An integer CircleMaxScale ends the entry.
/// </summary>
public class ParacleteMagicianData
{
    public long id;

    public string name;

    public int weaponType;

    public string assetId;

    public string[] combo;

    public string combo1Dmage;

    public string combo2Dmage;

    public string combo3Dmage;

    public BattleActionData[] battleAction;

    public int attackType;

    public float atkRate;

    public float combo2AtkRate;

    public float combo3AtkRate;

    public float motionSpeedAverge;

    public float atkRange;

    public float atkSpeedBasic;

    public int atkBuffTarget;

    public float atkBuffTriggerPr;

    public BuffData atkBuff;

    public float firstAtkDelay;

    public float secondAtkDelay;

    public float thirdAtkDelay;

    public int thrownAttackType;

    public int thrownSpecially;

    public float thrownAtkRate;

    public int[] thrownAtkRateInterval;

    public float thrownAtkInterval;

    public int thrownAtkRange;

    public int thrownMoveSpeed;

    public string[] residueEffect;

    public int residueBornWay;

    public float residueBornTime;

    public float residueLifeTime;

    public float residueBuffTriggerPr;

    public BuffData residueBuff;

    public int CircleMaxScale;
}
