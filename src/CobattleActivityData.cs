/// <summary>
/// Activity row holding Cobattle missions, opening intervals and a text for those hours.
/// </summary>
public class CobattleActivityData
{
    public long id;

    public CobattleMissionData[] cobattleMissions;

    public IntervalData[] openingHours;

    public string openingHoursDesc;
}
