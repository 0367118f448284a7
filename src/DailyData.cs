/// <summary>
/// Daily stage entry with a cooldown, opening intervals and a raw state value.
/// </summary>
public class DailyData
{
    public long id;

    public MissionListData missionListData;

    public NodeData nodeData;

    public int coolDown;

    public IntervalData[] openingHours;

    public int state;

    public int type;

    /// <summary>
    /// type: a normal daily mission, or one only testers see.
    /// </summary>
    public static class DailyTestEnum
    {
        public const int Normal = 0;
        public const int Test = 1;
    }

    /// <summary>
    /// state: whether the daily mission is open.
    /// </summary>
    public static class DailyState
    {
        public const int Close = 0;
        public const int Open = 1;
    }
}
