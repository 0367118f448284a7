/// <summary>
/// Table row giving a cost and additional percent per group and times.
/// </summary>
public class CloverCostData
{
    public int group;

    public int times;

    public int cost;

    public int additionalPercent;
}
