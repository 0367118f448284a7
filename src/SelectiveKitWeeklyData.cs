/// <summary>
/// One day's weekly kit with a name and icon sprites. It holds up to five items: the first pair is
/// item and amount, the rest use suffixes 02 to 05.
/// </summary>
public class SelectiveKitWeeklyData
{
    public long id;

    public int day;

    public ItemData item;

    public int amount;

    public ItemData item02;

    public int amount02;

    public ItemData item03;

    public int amount03;

    public ItemData item04;

    public int amount04;

    public ItemData item05;

    public int amount05;

    public string name;

    public string iconSprites;
}
