/// <summary>
/// 天使之眼资料
/// </summary>
public class AngelEyeData
{
    /// <summary>
    /// 等级
    /// </summary>
    public int level;

    /// <summary>
    /// 采矿银币量最小值
    /// </summary>
    public int sliverCoinMineMin;

    /// <summary>
    /// 采矿银币量最大值
    /// </summary>
    public int sliverCoinMineMax;

    /// <summary>
    /// 可获得采矿银币量最小值
    /// </summary>
    public int sliverCoinAmountMin;

    /// <summary>
    /// 可获得采矿银币量最大值
    /// </summary>
    public int sliverCoinAmountMax;

    /// <summary>
    /// 采矿钻石量最小值
    /// </summary>
    public int diamondMineMin;

    /// <summary>
    /// 采矿钻石量最大值
    /// </summary>
    public int diamondMineMax;

    /// <summary>
    /// 可获得钻石量最小值
    /// </summary>
    public int diamondAmountMin;

    /// <summary>
    /// 可获得钻石量最大值
    /// </summary>
    public int diamondAmountMax;

    #region 探索结果链表

    /// <summary>
    /// 关卡根节点
    /// </summary>
    public AngelEyeMissionGroupData[] angelEyeMissionGroup;

	#endregion


	#region 物品机率

	/// <summary>
	/// 物品几率
	/// </summary>
	public int giftPr;
	/// <summary>
	/// 金宝箱几率
	/// </summary>
	public int goldenChestPr;
	/// <summary>
	/// 什么都没有几率
	/// </summary>
	public int nothingPr;

	/// <summary>
	/// 物品包
	/// </summary>
	public DropData giftDrop;
	/// <summary>
	/// 金宝箱包
	/// </summary>
	public DropData goldenChestDrop;
	/// <summary>
	/// 什么都没有银币
	/// </summary>
	public int nothingSliver;

	#endregion
}
