/// <summary>
/// Settings for an archer paraclete, with no methods. They cover a combo string list and damage
/// strings for three combos, battle actions, and attack rates for the base attack and combos 2 and
/// 3. They also hold motion speed, range, basic attack speed, and an attack buff with its target
/// and trigger value. Then come delays for the first three attacks, a final attack amount, and
/// thrown-attack type, rates, interval, range, move speed and buff. Last are residue effects and
/// born time, plus bullet life, shooting interval and count, bullet interval and penetrate values.
/// </summary>
public class ParacleteArcherData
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

    public int finalAtkAmount;

    public int thrownAttackType;

    public int thrownSpecially;

    public float thrownAtkRate;

    public int[] thrownAtkRateInterval;

    public float thrownAtkInterval;

    public int thrownAtkRange;

    public int thrownMoveSpeed;

    public float thrownBuff1TriggerPr;

    public BuffData thrownBuff1;

    public string[] residueEffect;

    public float residueBornTime;

    public float bulletLifeTime;

    public float ShootingInterval;

    public int ShootingBullets;

    public float bulletInterval;

    public int penetrate;
}
