/// <summary>
/// Reset cost and daily reset cost for a given reset count.
/// </summary>
public class ResetMissionCostData
{
    public long id;

    public int resetTimes;

    public int resetCost;

    public int dailyResetCost;
}
