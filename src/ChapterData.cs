/// <summary>
/// 故事的章節資料
/// </summary>
public class ChapterData
{
    /// <summary>
    /// 章節的ID
    /// </summary>
    public int id;

    /// <summary>
    /// 章節的標題名稱
    /// </summary>
    public string title;

    /// <summary>
    /// 故事的名稱
    /// </summary>
    public string storyName;

    /// <summary>
    /// 任務集合 20130703
    /// </summary>
    public MissionListData[] missionListGroup;

    /// <summary>
    /// 指揮官檔案資料庫 20140109
    /// </summary>
    public bool hasReadable;
}
