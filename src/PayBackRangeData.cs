/// <summary>
/// A min-to-max range with a weight and group number; SelectiveKitDiamondData holds arrays of
/// these.
/// </summary>
public class PayBackRangeData
{
    public long id;

    public int group;

    public int rangeMin;

    public int rangeMax;

    public int weight;
}
