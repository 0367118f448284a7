/// <summary>
/// A battle round; next links to the following round, so rounds form a chain that ends where next
/// is null.
/// </summary>
public class RoundData
{
    public long id;

    public RoundData next;

    public string name;

    public int triggerEvent;

    /// <summary>
    /// delayTime holds one delay per spawn, and the monster groups spawn in order unless isRandom
    /// is set.
    /// </summary>
    public float[] delayTime;

    public int isRandom;

    public MonsterGroupData[] monsterGroup;

    public int repeat;

    public int buffID;

    public string title;

    public int[] openDoor;

    public int[] closerDoor;

    public int afterBattle;

    public int beforeBattle;

    public int bornIndex;

    public string mapAssetId;
}
