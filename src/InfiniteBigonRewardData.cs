/*
 * One reward item and its amount within a group.
 */
using UnityEngine;

public class InfiniteBigonRewardData
{
    public int group;
    public ItemData item;
    public int amount;
}
