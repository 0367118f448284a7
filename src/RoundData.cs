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
    /// Values of triggerEvent: how a round passes (a delay, or the monsters left alive).
    /// </summary>
    public static class TriggerEvent
    {
        public const int TimeWait = 0;
        public const int AllClear = 1;
        public const int HalfClear = 2;
        public const int ThirdClear = 3;
        public const int BossDead = 4;
    }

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
