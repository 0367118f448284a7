/// <summary>
/// Row binding one MissionData to a type, opening intervals and an opening level.
/// </summary>
public class CobattleMissionData
{
    public long id;

    public int type;

    public IntervalData[] openingHours;

    public MissionData mission;

    public int openingLevel;
}
