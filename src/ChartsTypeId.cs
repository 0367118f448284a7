/// <summary>
/// Exchange list types of the charts activities.
/// </summary>
public enum ChartsTypeId
{
    EXCHANGE_TYPE_PERSON = 1,
    EXCHANGE_TYPE_GLOBAL = 2,
}
