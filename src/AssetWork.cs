using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A batch of asset ids loaded together: add the ids, yield Wait(), then take each with Load. The
/// assets stay with the work so that AssetModule.Unload(work) can release them together.
/// </summary>
public class AssetWork
{
    private AssetModule module;

    /// <summary>The ids of this work; duplicates are loaded once.</summary>
    public IList<string> list = new List<string>();

    /// <summary>The loaded assets by id; an id that was not found maps to null.</summary>
    private Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

    public AssetWork(AssetModule module)
    {
        this.module = module;
    }

    public IEnumerable<string> LoadedIds
    {
        get { return assets.Keys; }
    }

    public void Add(string assetId)
    {
        list.Add(assetId);
    }

    /// <summary>Loads every id of the list not loaded yet by this work.</summary>
    public IEnumerator Wait()
    {
        foreach (string id in list.Distinct().ToArray())
        {
            if (string.IsNullOrEmpty(id) || assets.ContainsKey(id))
            {
                continue;
            }

            UnityEngine.Object asset = null;
            yield return TeldatiaThread.inst.StartCoroutine(module.LoadAsset<UnityEngine.Object>(id, x => asset = x));
            assets[id] = asset;
        }
    }

    /// <summary>The asset loaded for id, or null when it was not found or is not a T.</summary>
    public T Load<T>(string assetId) where T : UnityEngine.Object
    {
        UnityEngine.Object asset;
        if (assetId != null && assets.TryGetValue(assetId, out asset))
        {
            return asset as T;
        }
        return module[assetId] as T;
    }
}
