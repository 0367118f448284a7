/// <summary>
/// How the player signs in to the account server: a guest (try) account, a registered account, or a
/// social account; the *Bind kinds bind the current guest account to that social account.
/// </summary>
public enum LoginType
{
    Try,
    Register,
    Facebook,
    FacebookBind,
    Google,
    GoogleBind,
    GameCenter,
    GameCenterBind,
}
