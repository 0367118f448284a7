/// <summary>
/// State of a VIP reward entry.
/// </summary>
public enum VIPScrollItemType
{
    NotReach = 0,
    Receive = 1,
    Received = 2,
}
