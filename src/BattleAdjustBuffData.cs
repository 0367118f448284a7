/// <summary>
/// 战斗调整buff数据
/// </summary>
public class BattleAdjustBuffData
{
    /// <summary>
    /// Id
    /// </summary>
    public long id;

    /// <summary>
    /// Buff名称
    /// </summary>
    public string name;

    /// <summary>
    /// Buff描述
    /// </summary>
    public string description;

    /// <summary>
    /// 效果
    /// </summary>
    public int effect;

    /// <summary>
    /// 代价类型
    /// </summary>
    public int costType;

    /// <summary>
    /// 代价数量
    /// </summary>
    public int costAmount;

    /// <summary>
    /// 资料库贴图名称
    /// </summary>
    public string atlasName;

    /// <summary>
    /// 图档名称
    /// </summary>
    public string spriteName;
}
