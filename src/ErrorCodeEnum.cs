/// <summary>
/// Error codes of the partner level-up reply (add experience by item).
/// </summary>
public static class ErrorCodeEnum
{
    public enum Code
    {
        OK = 0,
        MONEY_NOT_ENOUGH = -1,
        NO_SUCH_DAMO = -2,
        DAMO_AMOUNT_NOT_ENOUGH = -3,
        COST_ITEM_AMOUNT_NOT_ENOUGH = -4,
    }
}
