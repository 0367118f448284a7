/// <summary>
/// One mission: its list, group, story, battle, progress, titles and icons, consumable requirements
/// and a VIP level.
/// </summary>
public class MissionData
{
    public long id;
    public MissionListData belong;
    public long group;
    public long story;
    public BattleData battle;
    public int storyToBattle;
    public int progress;
    public string title;
    public string name;
    public string iconAtlas;
    public string icon;
    public ConsumableData[] requires;
    public int requireVIP;
}
