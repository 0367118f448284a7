/// <summary>
/// Pairs an item with a mission and a system id, keyed by id.
/// </summary>
public class ItemSourceData
{
    public long id;
    public ItemData itemId;
    public MissionData mission;
    public SystemIdData system;
}
