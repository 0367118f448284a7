/// <summary>
/// 使命達成度資料
/// </summary>
public class AchievementMissionData
{
    /// <summary>
    /// 使命達成度id 20131219
    /// </summary>
    public long id;

    /// <summary>
    /// 使命內容 20131219
    /// </summary>
    public string desc;

    /// <summary>
    /// 任務類型 20131219
    /// </summary>
    public AchievementMissionType type;

    /// <summary>
    /// 目標ID 20131219
    /// </summary>
    public long targetId;

    /// <summary>
    /// 目標次數 20131219
    /// </summary>
    public int targetCount;

    /// <summary>
    /// 達成獎勵類型 20131219
    /// </summary>
    public ItemData bonus;

    /// <summary>
    /// 達成獎勵數量 20131219
    /// </summary>
    public int bonusAmount;
}
