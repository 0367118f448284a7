/*
 * Caches assets for the mission pages. It holds a pool for kingdom maps, created on first use, and
 * a dictionary of loaded FBX prefabs keyed by asset id. PreloadFBX loads only the ids that are not
 * cached yet, and GetFBX_Inst creates instances from that cache.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionPreloadManager
{
    PreloadBase<Transform> kingdomMapPool;       // Pool for KingdomMap
    Dictionary<string, GameObject> fbxPool = null;

    /// <summary>
    /// 國家 pool.
    /// </summary>
    public PreloadBase<Transform> KingdomMapPool
    {
        get
        {
            if (kingdomMapPool == null)
            {
                // Created on first access under the Kingdom transform of MissionCountryView, so
                // that view must already exist.
                kingdomMapPool = new PreloadBase<Transform>(MissionCountryView.Inst.Kingdom.transform);
            }
            return kingdomMapPool;
        }
    }

    /// <summary>
    /// fbx 的 pool 要吃 HomeImageManager 下的 fbxParent
    /// </summary>
    /// <param name="assetIds">要載入的 fbx Ids</param>
    public IEnumerator PreloadFBX(List<string> assetIds)
    {
        var mod = TeldatiaModuleManager.assetModule;
        var work = mod.CreateWork();

        if (fbxPool == null)
        {
            fbxPool = new Dictionary<string, GameObject>();
        }

        // Duplicate ids are merged and already cached ones are skipped, so each asset is requested
        // once.
        var ids = assetIds.Distinct();
        foreach (var id in ids)
        {
            if (fbxPool.ContainsKey(id))
                continue;
            work.Add(id);
        }
        
        yield return TeldatiaThread.inst.StartCoroutine(work.Wait());

        foreach (var id in work.list)
        {
            // Each id in the finished work is added to the cache. Dictionary.Add throws if an id
            // is already present.
            fbxPool.Add(id, work.Load<GameObject>(id));
        }
    }

    public GameObject GetFBX_Inst(string assetId, Transform parent)
    {
        // fbxPool stays null until PreloadFBX has run, so PreloadFBX must be called first. An id
        // that was never loaded returns null.
        if (!fbxPool.ContainsKey(assetId))
            return null;

        var go = CreateUtils.CreateByPrefab(fbxPool[assetId], parent);
        // The prefab's own scale is copied onto the new instance.
        go.transform.localScale = fbxPool[assetId].transform.localScale;
        return go;       
    }
}
