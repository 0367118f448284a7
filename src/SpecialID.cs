/// <summary>
/// Special event ids of an angel eye one-touch exploration.
/// </summary>
public enum SpecialID
{
    GiftBox = 1,
    AngelCoin = 2,
    SandClock = 3,
    Gold = 4,
    OneTouch = 5,
}
