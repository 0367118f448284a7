/// <summary>
/// Actor的狀態
/// </summary>
public class ActorStates
{
    /// <summary>
    /// 是否無敵
    /// </summary>
    public bool isInvincible { get; set; }
    /// <summary>
    /// 是否封印
    /// </summary>
    public bool isSeal { get; set; }
}
