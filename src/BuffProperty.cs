/// <summary>
/// Constants for beneficial (1) or harmful (2); GetBuffTime uses DeBuff to choose its duration
/// formula.
/// </summary>
public class BuffProperty
{
	public const int Buff = 1;
	public const int DeBuff = 2;
}
