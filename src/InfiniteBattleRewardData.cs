/*
 * The drop table for one stage within a reward group.
 */
using UnityEngine;

public class InfiniteBattleRewardData
{
    public int group;
    public long stage;
    public DropData reward;
}
