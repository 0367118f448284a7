/// <summary>
/// Store bridge of iOS builds: the same unavailable store as IapAndroidManager, reporting the iOS
/// platform ids.
/// </summary>
public class IapIOSManager : IapAndroidManager
{
    /// <summary>2: iOS.</summary>
    public override int OsType { get { return 2; } }

    public override int GameInfoPlatformType { get { return 2; } }
}
