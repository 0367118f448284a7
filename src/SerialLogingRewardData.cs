/// <summary>
/// One reward item and amount for a day count within a month.
/// </summary>
public class SerialLogingRewardData
{
    public int indexId;

    public int month;

    public int days;

    public ItemData item;

    public int amount;
}
