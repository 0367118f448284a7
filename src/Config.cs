/*
 * Global client settings: the language enum with its display names, the chosen area code and
 * language, and the virtual-server switch. The properties build remote resource addresses and
 * local file names from areaCode and i18n when they are read, so later changes to either are
 * picked up.
 */
using UnityEngine;

public static class Config
{
    public enum I18n
    {
        zhtw,
        zhcn,
        enus,
    }

    /// <summary>
    /// Indexed by the I18n enum's integer value, so entries must stay in the same order as the enum
    /// members.
    /// </summary>
    public static readonly string[] I18n_Text = new[]
    {
        "繁中", "简中", "English",
    };

    public const I18n DefaultI18n = I18n.zhtw;
    public static string areaCode;
    /// <summary>
    /// Starts equal to DefaultI18n; the const keeps the default available after this field changes.
    /// </summary>
    public static I18n i18n = I18n.zhtw;

    /// <summary>
    /// The game server: false for the real one over the network (MOMNetwork), true for the in-process VirtualServer.
    /// </summary>
    public static bool useVirtualServer;
    
    /// <summary>
    /// Each URL property puts areaCode in the path and the language name before the file name; if
    /// areaCode is null, that segment is empty.
    /// </summary>
    public static string VersionInfoURL
    {
        get { return string.Format("https://assets.example/server-list/{0}/{1}_VersionInfo.txt", areaCode, i18n.ToString()); }
    }
    public static string ServerInfoURL
    {
        get { return string.Format("https://assets.example/server-list/{0}/{1}_ServerInfo.txt", areaCode, i18n.ToString()); }
    }
    public static string AnnouncementURL
    {
        get { return string.Format("https://assets.example/server-list/{0}/{1}_Announcement.txt", areaCode, i18n.ToString()); }
    }
    public static string TermsMD5_URL
    {
        get { return string.Format("https://assets.example/server-list/{0}/{1}_terms.md5", areaCode, i18n.ToString()); }
    }
    public static string TermsURL
    {
        get { return string.Format("https://assets.example/server-list/{0}/{1}_terms.txt", areaCode, i18n.ToString()); }
    }
    
    public static string SettingsFileName
    {
        // Formatting the enum directly gives the same member name as the ToString call in
        // I18nFileName.
        get { return string.Format("{0}_settings", i18n); }
    }

    public static string I18nFileName
    {
        get { return string.Format("{0}_gametext", i18n.ToString()); }
    }
}
