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

    /// <summary>
    /// Kinds of list a country's nodes hold (type): the main story and its replay, the branch
    /// stories and their replay, and the normal and difficult explorations (the same numbers as
    /// Constants.MissionPlayerPrefs.MissionListType).
    /// </summary>
    public enum MissionListType
    {
        Story = 0,
        Branch = 1,
        BranchReset = 2,
        Normal = 3,
        Difficult = 4,
        StoryReset = 5,
    }

    /// <summary>
    /// Place of a list in its story chain (storyType): 1 is the list that clears the chapter.
    /// </summary>
    public enum MissionListStoryType
    {
        Normal = 0,
        Last = 1,
        Firest = 2,
    }
}
