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
}
