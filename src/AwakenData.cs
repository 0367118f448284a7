/// <summary>
/// 觉醒表格资料
/// </summary>
public class AwakenData
{
    /// <summary>
    /// 觉醒表ID
    /// </summary>
    public long id;

    /// <summary>
    /// 伙伴表
    /// </summary>
    public PartnerData partner;

    /// <summary>
    /// 达成等级
    /// </summary>
    public int lv;

    /// <summary>
    /// 解锁技能表
    /// </summary>
    public SkillData skill;
}
