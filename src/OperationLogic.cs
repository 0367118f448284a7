/// <summary>
/// Comparison used in HP and combo rules; the actual value is on the left, operationValue on the
/// right.
/// </summary>
public class OperationLogic
{
	/// <summary>
	/// 大於
	/// </summary>
	public const int moreThan = 1;

	/// <summary>
	/// 小於
	/// </summary>
	public const int lessThan = 2;

	/// <summary>
	/// 等於
	/// </summary>
	public const int equal = 3;

	/// <summary>
	/// 大於等於
	/// </summary>
	public const int moreOrEqual = 4;

	/// <summary>
	/// 小於等於
	/// </summary>
	public const int lessOrEqual = 5;

	/// <summary>
	/// 不等於
	/// </summary>
	public const int notEqual = 6;
}
