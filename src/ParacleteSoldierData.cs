/// <summary>
/// Settings for a soldier paraclete, a smaller set than the archer's. They cover combo and damage
/// strings, battle actions, base and combo 2 and 3 attack rates, motion speed, range, and one
/// attack buff with its trigger value. They add thrown attack type, rate, interval, move speed and
/// buff, but no delay, basic attack speed or bullet fields.
/// </summary>
public class ParacleteSoldierData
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

    public float atkBuffTriggerPr;

    public BuffData atkBuff;

    public int thrownAttackType;

    public float thrownAtkRate;

    public float thrownAtkInterval;

    public int thrownMoveSpeed;

    public float thrownBuff1TriggerPr;

    public BuffData thrownBuff1;
}
