/// <summary>
/// Per-id characteristic values: one integer for each of twelve stats, from physicalDps to
/// resistant.
/// </summary>
public class ItemCharacteristicData
{
    public long id;
    public int physicalDps;
    public int magicDps;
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
