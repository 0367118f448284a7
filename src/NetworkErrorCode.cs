/// <summary>
/// Error codes of the invite code replies (GetInviteInfo, SendInviteCode).
/// </summary>
public static class NetworkErrorCode
{
    public const int OK = 0;
    public const int REFERRER_CODE_NOT_EXIST = -1;
    public const int INVITED_MYSELF_MY_OWN = -2;
}
