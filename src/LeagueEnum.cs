/// <summary>
/// Holds league enums for study panel states, the investment state and research types. The first
/// two start at None = -1, research types are numbered 0 to 11, and each ends in MAX, one above the
/// member before it (4, 3 and 12).
/// </summary>
public class LeagueEnum {
    public enum eLeagueStudyStatic
    {
       None = -1,
       LeagueStudySelect,
       LeagueStudyOver,
       LeagueStudyleaderInfo,
       LeagueStudyInfo,
       MAX,
    }
    public enum eLeagueInvestmentStatic
    {
        None = -1,
        LeagueInvestment = 2,
        MAX,
    }
    public enum eLeagueResearchType
    {
        None = 0,
        LeagueStoryMoney = 1,
        LeagueGroundExp = 2,
        LeagueStyleWaterExp = 3,
        LeagueStyleFireExp = 4,
        LeagueStyleWindExp = 5,
        LeagueGround = 6,
        LeagueStyleWater = 7,
        LeagueStyleFire = 8,
        LeagueStyleWind = 9,
        LeagueRaceKiller = 10,
        LeagueStyleKiller = 11,
        MAX,
    }
}
