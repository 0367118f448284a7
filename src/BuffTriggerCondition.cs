/// <summary>
/// Trigger events; each matches one list on ActorTriggerBuffs, with hits, critical and the others
/// sharing the same order.
/// </summary>
public class BuffTriggerCondition
{
	/// <summary>
	/// 血量
	/// </summary>
	public const int hpRate = 1;

	/// <summary>
	/// 連段數
	/// </summary>
	public const int hits = 2;

	/// <summary>
	/// 會心
	/// </summary>
	public const int critical = 3;

	/// <summary>
	/// 攻擊接觸進行時
	/// </summary>
	public const int hit = 4;

	/// <summary>
	/// 受攻擊時
	/// </summary>
	public const int hurt = 5;

	/// <summary>
	/// 使用技能時
	/// </summary>
	public const int skill = 6;

	/// <summary>
	/// 使用技能命中時
	/// </summary>
	public const int skillHit = 7;

	/// <summary>
	/// 擲出道具時
	/// </summary>
	public const int thownHit = 8;
}
