/// <summary>
/// 使命任務類型
/// </summary>
public class AchievementMissionType
{
    /// <summary>
    /// 成就類型ID
    /// </summary>
    public long id;

    /// <summary>
    /// 分類標題 20131219
    /// </summary>
    public string title;

    /// <summary>
    /// 內文 20131219
    /// </summary>
    public string content;
}
