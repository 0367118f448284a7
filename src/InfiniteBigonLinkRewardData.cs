/*
 * The reward entries for one link count within a group.
 */
using UnityEngine;

public class InfiniteBigonLinkRewardData
{
    public int group;
    public int link;
    public InfiniteBigonRewardData[] rewardGroup;
}
