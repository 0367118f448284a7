/// <summary>
/// Game text keys of the account view's exchange code, hero icon and password messages (GameTextData ids).
/// </summary>
public static class StoreText
{
    /// <summary>
    /// Every value repeats its constant's name and is used to look up game text, so a changed value
    /// needs a matching text entry.
    /// </summary>
    public const string ACCOUNT_EXCHANGE_CODE_FAIL = "ACCOUNT_EXCHANGE_CODE_FAIL";
    public const string ACCOUNT_EXCHANGE_CODE_SUCCESS = "ACCOUNT_EXCHANGE_CODE_SUCCESS";
    public const string ACCOUNT_EXCHANGE_NOT_FOUND = "ACCOUNT_EXCHANGE_NOT_FOUND";
    public const string ACCOUNT_EXCHANGE_NOT_OPENING = "ACCOUNT_EXCHANGE_NOT_OPENING";
    public const string ACCOUNT_EXCHANGE_NO_COUNTS = "ACCOUNT_EXCHANGE_NO_COUNTS";
    public const string ACCOUNT_EXCHANGE_SELF_ALREADY_USED = "ACCOUNT_EXCHANGE_SELF_ALREADY_USED";
    public const string CHANGE_HERO_ICON = "CHANGE_HERO_ICON";
    public const string CHANGE_HERO_ICON_MESSAGE = "CHANGE_HERO_ICON_MESSAGE";
    /// <summary>
    /// Both password keys are kept apart so a success reply and an error reply can use different
    /// titles.
    /// </summary>
    public const string CHANGE_PASSWORD_RES_ERROR_WINDOW_TITLE = "CHANGE_PASSWORD_RES_ERROR_WINDOW_TITLE";
    public const string CHANGE_PASSWORD_RES_SUCCESS_WINDOW_TITLE = "CHANGE_PASSWORD_RES_SUCCESS_WINDOW_TITLE";
    /// <summary>
    /// The value repeats the name letter for letter, so the game text entry must use this exact
    /// spelling for the lookup to find it.
    /// </summary>
    public const string EXCHANGECODE_ERROR_BEFORE_OB_REWARED = "EXCHANGECODE_ERROR_BEFORE_OB_REWARED";
    public const string EXCHANGECODE_ERROR_TITLE = "EXCHANGECODE_ERROR_TITLE";
    public const string LEADER_INFO = "LEADER_INFO";
}
