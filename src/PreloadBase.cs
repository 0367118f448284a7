/*
 * Keeps one inactive, pooled instance per asset id under a fixed parent transform. PreloadAsset is
 * a coroutine that loads the ids not yet pooled, instantiates each prefab once and stores the
 * object's T component. GetObject reparents and activates that same instance, and RecycleObject
 * returns it to the parent hidden. Because each id has a single instance, requesting an id twice
 * without recycling moves the object already in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 預載功能器，包含預載AssetBundle與讀取暫存Prefab。
/// </summary>
public class PreloadBase<T> where T : Component
{
    private Transform parent;

    public PreloadBase(Transform parent)
    {
        this.parent = parent;
    }
    
    /// <summary>
    /// Maps each asset id to the T component found on its single created object. An entry whose
    /// component is missing is treated as absent by GetObject.
    /// </summary>
    private Dictionary<string, T> poolDict = new Dictionary<string, T>();   // Pool裡面讀進來的列表
    //--------------
    // 取物件(for 已預載的)
    //--------------
    public T GetObject(string assetId, Transform parent, Vector3 localPosition)
    {
        // 有此 Pool，則取
        if (poolDict.ContainsKey(assetId) && poolDict[assetId] != null)
        {
            CreateUtils.SetParent(poolDict[assetId].transform, parent, localPosition);
            poolDict[assetId].gameObject.SetActive(true);
            return poolDict[assetId];
        }
        TeldatiaDebug.LogWarning("PreloadBase.GetObject(): 找不到資源，回傳Null。assetId = " + assetId);
        return null;
    }

    public void RecycleObject(T obj)
    {
        // Returning the object to the pool parent and deactivating it lets the next GetObject
        // reuse it.
        obj.transform.parent = parent;
        obj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 預載AssetBundle（for Sign、Monster或Emotion）
    /// </summary>
    public IEnumerator PreloadAsset(List<string> assetIds)
    {
        // 如果沒有要預載的內容，中斷
        if (assetIds == null || assetIds.Count <= 0)
        {
            yield break;
        }

        // 建立預載工作，得到工作分類的後，開始制作物件
        var assetModule = TeldatiaModuleManager.assetModule;
        AssetWork work = assetModule.CreateWork();
        // 預載之前先跑排除，籤與怪物相同id資源只作一次
        var ids = assetIds.Distinct();
        // Distinct and the ContainsKey check keep ids unique, so the later Dictionary.Add cannot
        // hit a duplicate key.
        foreach (var id in ids)
        {
            if (poolDict.ContainsKey(id))
            {
                continue;
            }
            work.Add(id);
        }

        // Waits until the asset work has finished before any prefab is loaded from it.
        yield return TeldatiaThread.inst.StartCoroutine(work.Wait());

        // 由迴圈跑每一種來複製到Pool當中
        foreach (var id in work.list)
        {
            var prefab = work.Load<GameObject>(id);

            // 防止找不到資源卡住
            if (prefab == null)
            {
                // A failed load is skipped and never pooled, so GetObject later warns and returns
                // null for that id.
                TeldatiaDebug.LogWarning("PreloadBase.PreloadAsset(): 預載資源失敗，AssetID = " + id);
                continue;
            }
            var obj = CreateUtils.CreateByPrefab(prefab, parent, Vector3.zero, true);
            var scripts = obj.GetComponent<T>();

            // 處理顯示開關
            obj.SetActive(false);
            poolDict.Add(id, scripts);
            // 防止讀取過多的資源導致卡住，因此每次讀取之後換個frame減輕機制的負擔
            yield return null;
        }
    }
}
