/// <summary>
/// Says whether operationValue is a whole-number percent or an absolute amount.
/// </summary>
public class BuffOperationUnit
{
	/// <summary>
	/// 百分比
	/// </summary>
	public const int percent = 1;

	/// <summary>
	/// 數值
	/// </summary>
	public const int value = 2;
}
