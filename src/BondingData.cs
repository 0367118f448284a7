/// <summary>
/// 羈絆資料 20130819
/// </summary>
public class BondingData
{
    /// <summary>
    /// 羈絆ID
    /// </summary>
    public long id;

    /// <summary>
    /// 對應羈絆群組
    /// </summary>
    public int group;

    /// <summary>
    /// 羈絆名稱
    /// </summary>
    public string bondingName;

    /// <summary>
    /// 於【羈絆資訊】中顯示之順序 20131226
    /// </summary>
    public int sequence;

    /// <summary>
    /// partner1
    /// </summary>
    public PartnerData partner1;
    
    /// <summary>
    /// 第一位伙伴羈絆對應等級
    /// 1-99
    /// </summary>
    public int levelCondition1;

    /// <summary>
    /// partner2
    /// </summary>
    public PartnerData partner2;

    /// <summary>
    /// 第二位伙伴羈絆對應等級
    /// 1-99
    /// </summary>
    public int levelCondition2;

    /// <summary>
    /// partner3
    /// </summary>
    public PartnerData partner3;

    /// <summary>
    /// 第三位伙伴羈絆對應等級
    /// 1-99
    /// </summary>
    public int levelCondition3;

    /// <summary>
    /// 物攻
    /// </summary>
    public int physicalAtk;

    /// <summary>
    /// 魔攻
    /// </summary>
    public int magicAtk;

    /// <summary>
    /// 物防
    /// </summary>
    public int physicalDef;

    /// <summary>
    /// 魔防
    /// </summary>
    public int magicDef;

    /// <summary>
    /// 暴击率
    /// </summary>
    public int cri;

    /// <summary>
    /// 攻击速度
    /// </summary>
    public int atkSpeed;

    /// <summary>
    /// 命中
    /// </summary>
    public int hit;

    /// <summary>
    /// 閃躲
    /// </summary>
    public int dodge;

    /// <summary>
    /// 血量
    /// </summary>
    public int hp;

    /// <summary>
    /// 怒氣
    /// </summary>
    public int sp;

    /// <summary>
    /// 移動速度
    /// </summary>
    public int moveSpeed;

    /// <summary>
    /// 抗暈
    /// </summary>
    public int resistant;

    /// <summary>
    /// 每級增加支出銀幣數量
    /// </summary>
    public int bondingLevelCost;
}
