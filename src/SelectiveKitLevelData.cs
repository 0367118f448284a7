/// <summary>
/// A level kit with a display name and icons, and up to five kit items paired by number with
/// amounts. It adds a float price, VIP experience, and three goods id strings: goodIdAndroid,
/// goodIdIos and goodIdGameroom.
/// </summary>
public class SelectiveKitLevelData
{
    public long id;

    public int level;

    public string name;

    public string iconSprites;

    public string iconAtlas;

    public ItemData kitItem1;

    public int amount1;

    public ItemData kitItem2;

    public int amount2;

    public ItemData kitItem3;

    public int amount3;

    public ItemData kitItem4;

    public int amount4;

    public ItemData kitItem5;

    public int amount5;

    public float price;

    public int vipExp;

    public string goodIdAndroid;

    public string goodIdIos;

    public string goodIdGameroom;
}
