/// <summary>
/// Record type for a lifelong achievement (生涯目標) table row.
/// </summary>
public class AchievementLifelongData
{
    public long id;

    public int index;

    public int first;

    /// <summary>
    /// 生涯目標描述 20150623
    /// </summary>
    public string desc;

    /// <summary>
    /// Kept as a raw number as read from the table.
    /// </summary>
    public int commanderType;

    /// <summary>
    /// 生涯目標類型 20150623
    /// </summary>
    public AchievementLifelongType type;

    /// <summary>
    /// 生涯目標對象
    /// 依照目標類型對應的id
    /// 20150623
    /// </summary>
    public long targetId;

    /// <summary>
    /// 生涯目標次數 20150623
    /// </summary>
    public int targetCount;

    /// <summary>
    /// 獎勵物品類型 20150623
    /// </summary>
    public ItemData bonus;

    /// <summary>
    /// 獎勵物品數量 20150623
    /// </summary>
    public int bonusAmount;

    /// <summary>
    /// 獎勵經驗值 20150623
    /// </summary>
    public int exp;

    /// <summary>
    /// 獎勵VIP經驗值 20150623
    /// </summary>
    public int vipExp;

    /// <summary>
    /// GoolgePlay對應的成就ID 20131216
    /// </summary>
    public GoogleAchievementData googleId;
}
