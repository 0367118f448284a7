/// <summary>
/// Limits for each league level: members, mission times, required exp and investment maximum.
/// </summary>
public class LeagueLevelData
{
    public long level;
    public int members;
    public int missionTimes;
    public int requireExp;
    public int investmentMax;
}
