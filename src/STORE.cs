/// <summary>
/// Game text keys used by the account view (GameTextData ids).
/// </summary>
public static class STORE
{
    /// <summary>
    /// Each value repeats its constant's name letter for letter, so changing one means changing the
    /// game text key it looks up too.
    /// </summary>
    public const string ARENA_PARTNER_LV = "ARENA_PARTNER_LV";
    public const string BATTLE_VIEW_QUIT_GAME = "BATTLE_VIEW_QUIT_GAME";
    /// <summary>
    /// This is a text key; the looked-up text holds whatever it names, not this string.
    /// </summary>
    public const string CONTACT_CUSTOMER_SERVICE_URL = "CONTACT_CUSTOMER_SERVICE_URL";
    public const string ERROR_MESSAGE_TITLE = "ERROR_MESSAGE_TITLE";
    public const string EXIT_GAME_MESSAGE = "EXIT_GAME_MESSAGE";
    public const string NICKNAME_HAS_BAN_WORD = "NICKNAME_HAS_BAN_WORD";
    public const string NICKNAME_TOO_LONG = "NICKNAME_TOO_LONG";
    public const string TITLE_ACTION_DIVIDE = "TITLE_ACTION_DIVIDE";
}
