/// <summary>
/// Base paraclete entry: type, weapon, asset and base treasure string, plus attack type and rate
/// for normal and thrown attacks.
/// </summary>
public class ParacleteData
{
    public long id;

    public string name;

    public int paracleteType;

    public int weaponType;

    public string assetId;

    public string baseTreasure;

    public int attackType;

    public float atkRate;

    public int thrownAttackType;

    public float thrownAtkRate;
}
