/// <summary>
/// ConditionData.type values of mission list preconditions.
/// </summary>
public static class PreconditionType
{
    public const int Partner = 0;
    public const int Lv = 1;
}
