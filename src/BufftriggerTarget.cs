/// <summary>
/// Which side a triggered buff lands on, relative to the actor that triggers it.
/// </summary>
public class BufftriggerTarget
{
	/// <summary>
	/// 自己
	/// </summary>
	public const int Myself = 1;
	/// <summary>
	/// 敵方目標
	/// </summary>
	public const int EnemyTarget = 2;
	/// <summary>
	/// 我方目標
	/// </summary>
	public const int OurTarget = 3;
}
