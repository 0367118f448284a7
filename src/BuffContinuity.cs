/// <summary>
/// Values of buffData.continuity; these decide how Buff.OnUpdate ends the buff.
/// </summary>
public class BuffContinuity
{
	/// <summary>
	/// 一次性作用，如增加速度
	/// </summary>
	public const int OnceTime = 1;
	/// <summary>
	/// 時效性作用，如耀眼粉
	/// </summary>
	public const int Timeliness = 2;
	/// <summary>
	/// 單場戰鬥，如水滴方塊
	/// </summary>
	public const int SingleBattle = 3;
	/// <summary>
	/// 與技能的時效同步,如心臟（主動）
	/// </summary>
	public const int TeanTimeliness = 4;
}
