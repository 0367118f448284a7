/// <summary>
/// Tabs of the achievement system, whose hint counts AchievementService keeps.
/// </summary>
public enum AchievementTitleType
{
    Daily = 1,
    LifeLong = 2,
    Commander = 3,
    DailyReward = 4,
}
