/// <summary>
/// 商人出現時間表格資料 20130624新增
/// </summary>
public class BusinessTimeData
{
    /// <summary>
    /// id
    /// </summary>
    public long id;

    /// <summary>
    /// 非遭遇區的商人開放時間 20130624新增
    /// </summary>
    public IntervalData[] exTime;

    /// <summary>
    /// 遭遇區的開放機率 20130624新增
    /// </summary>
    public int exChance;

    /// <summary>
    /// 一般機率 20131111
    /// </summary>
    public int chance;
}
