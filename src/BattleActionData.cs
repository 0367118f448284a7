/// <summary>
/// 战斗动作资料
/// </summary>
public class BattleActionData
{
    /// <summary>
    /// 表格id
    /// </summary>
    public long id;

    /// <summary>
    /// 群组
    /// </summary>
    public int group;

    /// <summary>
    /// 攻击者动作
    /// </summary>
    public int attackerAction;

    /// <summary>
    /// 使用攻击力倍数
    /// </summary>
    public int attackValue;

    /// <summary>
    /// 暴击动作编号
    /// </summary>
    public int crit;

    /// <summary>
    /// 接受者受击表情
    /// </summary>
    public int recipientStatus;

    /// <summary>
    /// 接受者受击动作
    /// </summary>
    public int action;

    /// <summary>
    /// 硬值时间
    /// </summary>
    public int stiffTime;

    /// <summary>
    /// 特写摄影机
    /// </summary>
    public int camera;
}
