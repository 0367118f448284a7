/*
 * A mission entry with a level limit, weight, item and amount, and three coin or fund gains.
 */
using UnityEngine;

public class LeagueMissionData
{
    public long id;
    public int levelLimit;
    public int weight;
    public ItemData itemId;
    public int amount;
    public int gainSliverCoin;
    public int gainLeagueFund;
    public int gainLeagueCoin;
}
