/// <summary>
/// 生涯目標類型 20150623
/// </summary>
public class AchievementLifelongType
{
    /// <summary>
    /// 成就類型ID
    /// </summary>
    public long id;

    /// <summary>
    /// 分類標題 20131217
    /// </summary>
    public string title;

    /// <summary>
    /// 貼圖AtlasName 20131218
    /// </summary>
    public string atlasName;
    
    /// <summary>
    /// 成就圖片 20131218
    /// </summary>
    public string achievementIcon;

    /// <summary>
    /// 成就類型對應的流水號 20131218
    /// </summary>
    public int sequenceId;

    /// <summary>
    /// 成就對應的內容
    /// </summary>
    public string content;

    /// <summary>
    /// 對應系統表 20131222
    /// </summary>
    public SystemIdData system;

    /// <summary>
    /// 按鈕 20131222
    /// </summary>
    public int button;

    /// <summary>
    /// 類型 20151207
    /// </summary>
    public int type;
}
