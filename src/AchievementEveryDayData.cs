/// <summary>
/// 每日達成度資料
/// </summary>
public class AchievementEveryDayData
{
    /// <summary>
    /// 達成度id 20131217
    /// </summary>
    public long id;

    /// <summary>
    /// 任務名稱 20131217
    /// </summary>
    public string title;

    /// <summary>
    /// 任務內容 20131217
    /// </summary>
    public string content;

    /// <summary>
    /// 貼圖AtlasName 20131218
    /// </summary>
    public string atlasName;

    /// <summary>
    /// 成就圖片 20131218
    /// </summary>
    public string achievementIcon;

    /// <summary>
    /// 流水號 20131220
    /// </summary>
    public int sequenceId;

    /// <summary>
    /// 系統 20131222
    /// </summary>
    public SystemIdData system;

    /// <summary>
    /// 按鈕 20131222
    /// </summary>
    public int button;

    /// <summary>
    /// 任務類型 20131217
    /// </summary>
    public int type;

    /// <summary>
    /// 增加形式
    /// 0：累加1
    /// 1：成功時直接達成
    /// 2：減少
    /// 20131217
    /// </summary>
    public int countPlus;

    /// <summary>
    /// 目標次數 20131217
    /// </summary>
    public int targetCount;

    /// <summary>
    /// 序號 20131218
    /// </summary>
    public long serial;

    /// <summary>
    /// 達成獎勵類型 20131218
    /// </summary>
    public ItemData bonus;

    /// <summary>
    /// 達成獎勵數量 20131218
    /// </summary>
    public int bonusAmount;

    /// <summary>
    /// 獎勵指揮官經驗 20131219
    /// </summary>
    public int exp;

    /// <summary>
    /// 獎勵指揮官VIP經驗 20131219
    /// </summary>
    public int vipExp;
}
