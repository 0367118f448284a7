/// <summary>
/// AI表格資料
/// </summary>
public class AIData
{
    /// <summary>
    /// ai群組 20140107
    /// </summary>
    public int aiGroup;

    /// <summary>
    /// 順序 20140107
    /// </summary>
    public int order;

    /// <summary>
    /// 行動權重 20140107
    /// </summary>
    public int actionWeight;

    /// <summary>
    /// 索敵範圍 20140107
    /// </summary>
    public int viewRange;

    /// <summary>
    /// 目標 20140107
    /// </summary>
    public int target;

    /// <summary>
    /// 搜敵條件 20140107
    /// </summary>
    public int searchCondition;

    /// <summary>
    /// 條件值 20140107
    /// </summary>
    public float[] conditionValue;

    /// <summary>
    /// 跳躍至下個執行的順序 20140107
    /// </summary>
    public int orderJump;

    /// <summary>
    /// 觸發動作 20140107
    /// </summary>
    public int triggerAction;

    /// <summary>
    /// 數值 20140107
    /// </summary>
    public float[] value;

    /// <summary>
    /// 連鎖動作1 20151103
    /// </summary>
    public int continueAction1;

    /// <summary>
    /// 連鎖1權重 20151103
    /// </summary>
    public float[] value1;

    /// <summary>
    /// 連鎖動作2 20151103
    /// </summary>
    public int continueAction2;

    /// <summary>
    /// 連鎖2權重 20151103
    /// </summary>
    public float[] value2;
}
