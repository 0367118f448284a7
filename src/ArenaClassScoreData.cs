/// <summary>
/// 竞技场职业分数资料
/// </summary>
public class ArenaClassScoreData
{
    /// <summary>
    /// 职业类型
    /// </summary>
    public long classType;

    /// <summary>
    /// 最小值
    /// </summary>
    public int scoreMin;

    /// <summary>
    /// 最大值
    /// </summary>
    public int scoreMax;

    /// <summary>
    /// 徽章贴图名称
    /// </summary>
    public string badgeAtlasName;

    /// <summary>
    /// 徽章贴图路径
    /// </summary>
    public string badgeSpriteName;

    /// <summary>
    /// 徽章名子路径
    /// </summary>
    public string badgeNameSprite;

    /// <summary>
    /// 职业名称
    /// </summary>
    public string className;
}
