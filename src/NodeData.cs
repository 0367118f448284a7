/// <summary>
/// A node belonging to a country, with its mission lists, model, icon, group and type.
/// </summary>
public class NodeData
{
    public long id;

    public string name;

    public CountryData belong;

    public long group;

    public MissionListData[] missionListGroup;

    public string model;

    public string icon;

    public int type;
}
