/*
 * One bonus item and its amount within a group.
 */
using UnityEngine;

public class LevelBonusItemData
{
    public int group;
    public ItemData item;
    public int amount;
}
