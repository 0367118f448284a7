/*
 * A record's name, sprite and asset ids, its linked item, and its exclusive treasure buff groups.
 */
using UnityEngine;

public class HallowsData
{
    public long id;
    public string name;
    public string atlasName;
    public string spriteName;
    public string assetShowId;
    public string assetId;
    public TreasureBuffGroupData[] exclusiveBuffGroup;
    public ItemData itemId;
}
