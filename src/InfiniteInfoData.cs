/*
 * Open time windows, a stage list, per-stage rewards, a rankPointRatio drop table and rank reward
 * tiers.
 */
using UnityEngine;

public class InfiniteInfoData
{
    public int id;
    public IntervalData[] time;
    public InfiniteStageData[] stageGroup;
    public InfiniteBattleRewardData[] battleRewardGroup;
    public DropData rankPointRatio;
    public InfiniteRankData[] rankRewardGroup;
}
