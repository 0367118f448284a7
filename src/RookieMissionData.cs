/// <summary>
/// One rookie mission entry: a mission, a condition mission, open hours, a type, and character,
/// progress and title text. It has up to five reward items, each paired with the amount field of
/// the same number.
/// </summary>
public class RookieMissionData
{
    public long id;

    public MissionData mission;

    public MissionData missionCondition;

    public int openHours;

    public int type;

    public string character;

    public string progressTitle;

    public string progressDescription;

    public string title;

    public ItemData item1;

    public int amount1;

    public ItemData item2;

    public int amount2;

    public ItemData item3;

    public int amount3;

    public ItemData item4;

    public int amount4;

    public ItemData item5;

    public int amount5;
}
