/*
 * One ranking reward item and its amount, keyed by id and group.
 */
using UnityEngine;

public class InfiniteRankingRewardData
{
    public int id;
    public int group;
    public ItemData item;
    public int amount;
}
