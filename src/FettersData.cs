/// <summary>
/// A numbered entry tied to a mission list, with a read flag.
/// </summary>
public class FettersData
{
    public int id;
    public string number;
    public MissionListData missionList;
    public bool hasReadable;
}
