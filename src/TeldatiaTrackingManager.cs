/// <summary>
/// Starts install tracking when the game starts, with the version of the build.
/// </summary>
public static class TeldatiaTrackingManager
{
    public static string version { get; private set; }

    public static void Initialize(string version)
    {
        TeldatiaTrackingManager.version = version;
        SocialModule.PartytrackStart();
    }
}
