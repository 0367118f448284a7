/// <summary>
/// A bonus group's title and context keys, its type, and its items.
/// </summary>
public class LevelBonusGroupData
{
    public int group;
    public int titleKey;
    public int contextKey;
    public int type;
    public LevelBonusItemData[] levelBonusItem;
}
