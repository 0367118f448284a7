/*
 * Download runs as a coroutine; callers wait for isDone or yield on it. Each source is tried only
 * while assetBundle is still null. Any bundle found goes into the static cache shared by every
 * instance, replacing an older entry with the same name, so later instances for that name skip
 * loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads one asset bundle by name. It tries the in-memory cache first, then the soft-update folder,
/// then TeldatiaWWW, and the first non-null bundle wins.
/// </summary>
public class WWWRef
{
    private string assetBundleName;

    public static Dictionary<string, AssetBundle> cache { get; private set; }
    public AssetBundle assetBundle { get; private set; }

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public WWWRef(string assetBundleName)
    {
        this.assetBundleName = assetBundleName;
    }

    static WWWRef()
    {
        cache = new Dictionary<string, AssetBundle>();
    }

    public IEnumerator Download()
    {
        isDone = false;

        yield return TeldatiaThread.inst.StartCoroutine(LoadFromCache());

        if (assetBundle == null)
        {
            string url = string.Format("file:///{0}/{1}", SoftUpdateManager.softUpdatesPath, assetBundleName);
            WWW www = WWW.LoadFromCacheOrDownload(url, LoginData.patchVersion);
            yield return www;

            // A failed load leaves assetBundle null, so the TeldatiaWWW fallback runs.
            if (string.IsNullOrEmpty(www.error))
            {
                assetBundle = www.assetBundle;
            }
        }

        if (assetBundle == null)
        {
            TeldatiaWWW www = new TeldatiaWWW(assetBundleName);
            yield return TeldatiaThread.inst.StartCoroutine(www.Download());

            if (www.assetBundle != null)
            {
                assetBundle = www.assetBundle;
            }
        }

        if (assetBundle != null)
        {
            if (cache.ContainsKey(assetBundleName))
            {
                cache[assetBundleName] = assetBundle;
            }
            else
            {
                cache.Add(assetBundleName, assetBundle);
            }
        }
            

        isDone = true;
    }

    private IEnumerator LoadFromCache()
    {
        if (cache.ContainsKey(assetBundleName))
        {
            assetBundle = cache[assetBundleName];
            // progress is set only on a cache hit; the other paths leave it unchanged.
            progress = 1f;
        }

        yield break;
    }
}
