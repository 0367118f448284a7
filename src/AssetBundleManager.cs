/*
 * Downloads asset bundles together with their manifest dependencies and keeps one entry per bundle
 * name, so repeated requests share a download. Download starts a worker coroutine for the main
 * bundle and for each dependency. It then polls the downloading list until none of those names is
 * pending. Callbacks gathered for the main bundle run once it finishes. Clear unloads cached
 * bundles through WWWRef.cache, except names on the ignore list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class AssetBundleManager
{
    /// <summary>
    /// Per-bundle record: the download wrapper plus a multicast delegate of callbacks waiting for
    /// that bundle.
    /// </summary>
    private class AssetBundleRef
    {
        public WWWRef www;
        public Action<AssetBundle> callbacks = null;

        public bool isDone
        {
            get { return www == null ? false : www.isDone; }
        }

        public IEnumerator Wait()
        {
            while (!isDone)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Entries stay here after their download finishes, so the indexer and later requests can reuse
    /// them until Clear removes them.
    /// </summary>
    private Dictionary<string, AssetBundleRef> threads = new Dictionary<string, AssetBundleRef>();
    /// <summary>
    /// Holds names whose download is still in progress; IsDownloading checks this list, not the
    /// entries in threads.
    /// </summary>
    private List<string> downloading = new List<string>();
    private AssetBundleManifest manifest;

    private string[] ignore;

    public AssetBundleManager(AssetBundleManifest manifest, string[] ignore)
    {
        this.manifest = manifest;
        // A null ignore list becomes empty, so the Contains checks in both Clear overloads need no
        // null test.
        this.ignore = ignore == null ? new string[] { } : ignore;
    }

    public AssetBundle this[string key]
    {
        get
        {
            if (!threads.ContainsKey(key))
                return null;

            return threads[key].www.assetBundle;
        }
    }

    public string[] Keys
    {
        get { return threads.Keys.ToArray<string>(); }
    }

    public IEnumerator Download(string assetBundleName, Action<AssetBundle> callback = null)
    {
        string[] dependencies = GetAllDependencies(assetBundleName);
        return Download(assetBundleName, dependencies, callback);
    }

    public void Clear()
    {
        threads.Clear();

        // Keys are copied to an array first because entries are removed from the cache inside the
        // loop.
        foreach (string key in WWWRef.cache.Keys.ToArray<string>())
        {
            if (ignore.Contains(key))
                continue;

            WWWRef.cache[key].Unload(false);
            WWWRef.cache.Remove(key);
        }
    }

    public void Clear(string bundleName)
    {
        if (ignore.Contains(bundleName))
            return;

        WWWRef.cache[bundleName].Unload(false);
        WWWRef.cache.Remove(bundleName);
        threads.Remove(bundleName);
    }

    private string[] GetAllDependencies(string assetBundleName)
    {
        return manifest == null ? null : manifest.GetAllDependencies(assetBundleName);
    }

    /// <summary>
    /// Workers are started but not awaited here. Unity runs a started coroutine up to its first
    /// yield before StartCoroutine returns, so _Download has already added the main bundle's entry
    /// when threads is read just below.
    /// </summary>
    private IEnumerator Download(string mainAssetBundleName, string[] dependencies, Action<AssetBundle> callback)
    {
        TeldatiaThread.inst.StartCoroutine(_Download(mainAssetBundleName, callback));

        if (dependencies != null)
        {
            foreach (string dependency in dependencies)
            {
                TeldatiaThread.inst.StartCoroutine(_Download(dependency));
            }
        }

        AssetBundleRef mainAssetBundleRef = threads[mainAssetBundleName];

        while (IsDownloading(mainAssetBundleName, dependencies))
        {
            yield return null;
        }

        // The stored callbacks run once the main bundle and its dependencies are done, and are
        // then cleared so a later request cannot invoke them again.
        if (mainAssetBundleRef.callbacks != null)
        {
            mainAssetBundleRef.callbacks(mainAssetBundleRef.www.assetBundle);
        }

        mainAssetBundleRef.callbacks = null;
    }

    private bool IsDownloading(string mainAssetBundleName, string[] dependencies)
    {
        if (downloading.Contains(mainAssetBundleName))
            return true;

        if (dependencies != null && dependencies.Where(x => downloading.Contains(x)).Count() > 0)
            return true;

        return false;
    }

    /// <summary>
    /// The first request for a name creates the entry and performs the download. Later requests for
    /// the same name add their callback to it and wait until it reports done.
    /// </summary>
    private IEnumerator _Download(string assetBundleName, Action<AssetBundle> callback = null)
    {
        if (threads.ContainsKey(assetBundleName))
        {
            AssetBundleRef abRef = threads[assetBundleName];
            abRef.callbacks += callback;
            yield return TeldatiaThread.inst.StartCoroutine(abRef.Wait());
            
        }
        else
        {
            AssetBundleRef abRef = new AssetBundleRef();

            threads.Add(assetBundleName, abRef);
            downloading.Add(assetBundleName);

            abRef.www = new WWWRef(assetBundleName);
            abRef.callbacks = callback;

            yield return TeldatiaThread.inst.StartCoroutine(abRef.www.Download());

            downloading.Remove(assetBundleName);
        }
    }
}
