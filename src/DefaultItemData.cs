/*
 * Holds an id, an item, its name, count and identify status.
 */
using UnityEngine;

public class DefaultItemData
{
    public long id;
    public ItemData item;
    public string name;
    public int count;
    public int identifyStatus;
}
