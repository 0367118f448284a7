/// <summary>
/// 活動進度詳細表
/// </summary>
public class ActivityAchievementDetailData
{
    /// <summary>
    /// 活動類型
    /// </summary>
    public int activityType;

    /// <summary>
    /// 活動進度詳細類型
    /// </summary>
    public int activityDetailType;

    /// <summary>
    /// 標題
    /// </summary>
    public string title;
    
    /// <summary>
    /// 貼圖AtlasName
    /// </summary>
    public string atlasName;

    /// <summary>
    /// 成就圖片
    /// </summary>
    public string achievementIcon;
}
