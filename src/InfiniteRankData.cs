/*
 * The reward entries for ranks from rankStart to rankEnd within a group.
 */
using UnityEngine;

public class InfiniteRankData
{
    public int group;
    public long rankStart;
    public long rankEnd;
    public InfiniteRankingRewardData[] rewardGroup;
}
