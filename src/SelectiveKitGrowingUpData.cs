/// <summary>
/// One item reference and amount tied to a level number.
/// </summary>
public class SelectiveKitGrowingUpData
{
    public long id;

    public int level;

    public ItemData itemId;

    public int amount;
}
