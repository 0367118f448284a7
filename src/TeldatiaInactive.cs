/// <summary>
/// Which store platform this client was started for; the logo scene sets it once the platform is known.
/// </summary>
public static class TeldatiaInactive
{
    public static VersionInfo.Platform platform = VersionInfo.Platform.Android;
}
