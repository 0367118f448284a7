/*
 * An item and its amount tied to a level, keyed by id.
 */
using UnityEngine;

public class GrowingUpData
{
    public long id;
    public int level;
    public ItemData itemId;
    public int amount;
}
