using System.IO;

/// <summary>
/// Assets that the soft update delivers as plain files.
/// </summary>
public static class TeldatiaAsset
{
    /// <summary>The text of a file in the soft-update folder, or null when it has not been downloaded.</summary>
    public static string GetSoftupdateText(string fileName)
    {
        return TeldatiaFile.ReadAllText(Path.Combine(SoftUpdateManager.softUpdatesPath, fileName));
    }
}
