/// <summary>
/// A research project's name, icon, type, level, required investment, value and description.
/// </summary>
public class LeagueResearchData
{
    public long id;
    public string projectName;
    public string iconsprite;
    public int researchType;
    public int projectLevel;
    public int requireInvestment;
    public int value;
    public string description;
}
