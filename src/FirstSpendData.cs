/*
 * A type with a partner, an item and its amount, keyed by id.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class FirstSpendData
{
    public long id;
    public int type;
    public PartnerData character;
    public ItemData item;
    public int itemAmount;
}
