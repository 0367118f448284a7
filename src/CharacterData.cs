/// <summary>
/// 角色资料表资料类
/// </summary>
public class CharacterData
{
    /// <summary>
    /// 角色流水号
    /// </summary>
    public int id;

    /// <summary>
    /// 解锁编号
    /// </summary>
    public string number;

    /// <summary>
    /// 关卡列表资料
    /// </summary>
    public MissionListData missionList;

    /// <summary>
    /// 伙伴资料
    /// </summary>
    public PartnerData partner;

    /// <summary>
    /// 图鉴 20140109
    /// </summary>
    public bool hasReadable;

    /// <summary>
    /// 角色拥有指挥官 20150624
    /// </summary>
    public bool hasPartner;

    /// <summary>
    /// 觉醒查看资料 20150624
    /// </summary>
    public int[] hasDetailData;
}
