/*
 * One stage of a group: its name, recommended characters, boss and monster info, a mission, and
 * rank point values with a time ratio.
 */
using UnityEngine;

public class InfiniteStageData
{
    public int group;
    public int stage;
    public string stageName;
    public string[] recommendChar;
    public MonsterData bossInfo;
    public string[] monsterInfo;
    public MissionData missionData;
    public int monsterRankPoint;
    public int bossRankPoint;
    public int baseRankPoint;
    public int timeRatio;
}
