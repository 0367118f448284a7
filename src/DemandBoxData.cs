/*
 * One demanded item and its amount, placed by exchange group and index.
 */
using UnityEngine;

public class DemandBoxData
{
    public int exchangeGroup;
    public int index;
    public ItemData itemId;
    public int amount;
}
