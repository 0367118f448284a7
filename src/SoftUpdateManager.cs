using System.IO;
using UnityEngine;

/// <summary>
/// Where the soft update keeps its files (the settings zip, game texts, story files, asset bundles,
/// index.txt and version.txt), and which download node it uses.
/// </summary>
public static class SoftUpdateManager
{
    private const string FolderName = "softupdates";

    private static int node = -1;

    /// <summary>The soft-update folder under the persistent data path; it is created on first use.</summary>
    public static string softUpdatesPath
    {
        get
        {
            string path = Path.Combine(Application.persistentDataPath, FolderName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }

    /// <summary>The download node: the one set here, else the node of the version info, else 0.</summary>
    public static int Node
    {
        get
        {
            if (node >= 0)
            {
                return node;
            }
            return LoginData.versionInfo != null ? LoginData.versionInfo.node : 0;
        }
        set
        {
            node = value;
        }
    }
}
