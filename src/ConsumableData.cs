/// <summary>
/// Row listing an ItemData and its amount under a numeric group.
/// </summary>
public class ConsumableData
{
    public long id;

    public int group;

    public ItemData item;

    public int amount;
}
