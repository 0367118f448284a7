/*
 * The item and amount that a raid entry costs, keyed by id.
 */
using UnityEngine;

public class InfiniteRaidData
{
    public int id;
    public ItemData costItem;
    public int costAmount;
}
