/// <summary>
/// Places one mission in a numbered group, one row per pair.
/// </summary>
public class ItemSourceGroupData
{
    public int group;
    public MissionData mission;
}
