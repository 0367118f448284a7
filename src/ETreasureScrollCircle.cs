/// <summary>
/// Which list the treasure system shows for a partner.
/// </summary>
public enum ETreasureScrollCircle
{
    TREASURE = 0,
    HOLY_TREASURE = 1,
}
