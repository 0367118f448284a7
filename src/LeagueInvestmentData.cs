/// <summary>
/// An investment's type, number, money item and cost, with its league exp, fund, coin and research
/// gains.
/// </summary>
public class LeagueInvestmentData
{
    public long id;
    public string name;
    public int investmentType;
    public int investmentNumber;
    public ItemData useMoney;
    public int cost;
    public int gainLeagueExp;
    public int gainLeagueFund;
    public int gainLeagueCoin;
    public int gainResearchInvestment;
}
