/// <summary>
/// LeagueInvestmentData.investmentType: what a league investment row is for.
/// </summary>
public enum LeagueInvestmentEnum
{
    WORSHIP = 1,
}
