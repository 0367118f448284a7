/// <summary>
/// Error codes of the serial login reward reply.
/// </summary>
public enum DailyRewardErrorTypeEnum
{
    Received = -1,
    LoginNotEnough = -2,
    ErrorIndex = -3,
    InvalidIndex = -4,
}
