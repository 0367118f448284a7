using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads an asset bundle that ships with the application (under the streaming assets folder), the
/// last place WWWRef looks after its cache and the soft-update folder.
/// </summary>
public class TeldatiaWWW
{
    private string assetBundleName;

    public AssetBundle assetBundle { get; private set; }

    public TeldatiaWWW(string assetBundleName)
    {
        this.assetBundleName = assetBundleName;
    }

    public IEnumerator Download()
    {
        string path = Path.Combine(Application.streamingAssetsPath, assetBundleName);
        if (File.Exists(path))
        {
            assetBundle = AssetBundle.LoadFromFile(path);
        }
        yield break;
    }
}
