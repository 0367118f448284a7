/*
 * Asset module contract: string-keyed lookups through the indexer and AssetTable, loading of
 * single assets, batches, resources and scenes, and AssetWork units that can be unloaded one at a
 * time or all together.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public interface IAssetModule
{
    UnityEngine.Object this[string key] { get; }

    IDictionary<string, AssetBundleData> AssetTable { get; }

    AssetWork CreateWork();

    void UnloadAll();

    void Unload(AssetWork work);

    IEnumerator LoadAsset(string assetID, Action<GameObject> endFunc);

    /// <summary>
    /// Generic twin of the GameObject overload, with T limited to UnityEngine.Object types.
    /// </summary>
    IEnumerator LoadAsset<T>(string assetID, Action<T> endFunc) where T : UnityEngine.Object;

    IEnumerator LoadAssets(string[] assetIds, Action<bool> endFunc = null);

    T LoadResource<T>(string path) where T : UnityEngine.Object;

    void LoadEmptyScene();

    IEnumerator LoadScene(string name);

    AssetReq<T> Parse<T>(string assetId) where T : UnityEngine.Object;
}
