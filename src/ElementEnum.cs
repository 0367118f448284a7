/// <summary>
/// Partner elements (ElementData ids).
/// </summary>
public static class ElementEnum
{
    public enum Type
    {
        Earth = 1,
        Water = 2,
        Fire = 3,
        Wind = 4,
    }
}
