/*
 * A buff, and the item and amount that buying it costs.
 */
using UnityEngine;

public class InfiniteBuffData
{
    public int id;
    public ItemData costItem;
    public int costAmount;
    public BuffData buff;
}
