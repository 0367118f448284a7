/// <summary>
/// ItemData.type groups shown by the kacha detail window (see Constants.ItemType).
/// </summary>
public static class TeldatiaItemData
{
    public enum TYPE
    {
        RUNE = 3,
        EQUIPMENT = 8,
        WEAPON = 10,
        USE = 15,
    }
}
