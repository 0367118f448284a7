/// <summary>
/// KachaInitPacket.firstTopupStatus: whether the player has not topped up yet.
/// </summary>
public enum FirstTopupStatus
{
    NotFirstTime = 0,
    FirstTime = 1,
}
