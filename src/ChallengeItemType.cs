/// <summary>
/// State of an achievement entry of the challenge list: go and do it, or take its reward.
/// </summary>
public enum ChallengeItemType
{
    Goto = 0,
    Receive = 1,
    Received = 2,
}
