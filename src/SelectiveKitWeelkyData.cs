/// <summary>
/// One day's single item and amount, matching the first four SelectiveKitWeeklyData fields.
/// </summary>
public class SelectiveKitWeelkyData
{
    public long id;

    public int day;

    public ItemData item;

    public int amount;
}
