using UnityEngine;

/// <summary>
/// Mission list with preconditions, follow-up lists and completion bonus.
/// </summary>
public class MissionListData
{
    public long id;
    public NodeData belong;
    public string preconditionDec;
    public ConditionData[] precondition;
    public string[] nextMissionList;
    public MissionListData nextStoryMissionList;
    public int storyType;
    public int chapterGroup;
    public long group;
    public int type;
    public int achievementType;
    public ItemData bonus;
    public int bonusAmount;
    public MissionData[] missionGroup;
    public AchievementMissionData achievement;
    public int sequence;
    /// <summary>
    /// Completion flag for the list, stored on the shared data row.
    /// </summary>
    public bool isCompleted;
}
