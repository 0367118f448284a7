/// <summary>
/// Condition row under a group, referencing a partner, a mission list and a level.
/// </summary>
public class ConditionData
{
    public long id;

    public long group;

    public int type;

    public PartnerData partner;

    public MissionListData missionList;

    public int level;
}
