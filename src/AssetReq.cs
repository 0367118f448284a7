using System;

/// <summary>
/// One asset request handed to the IAssetLoader strategies: which asset of which bundle, as which type.
/// A loader that finds it sets asset; isSceneDone tells that the bundle is loaded, which is all a
/// scene bundle needs.
/// </summary>
public class AssetReq
{
    public string assetId;

    public string bundleName;

    public string assetName;

    public Type type;

    public UnityEngine.Object asset;

    public bool isSceneDone;

    public AssetReq(string assetId, string bundleName, Type type)
    {
        this.assetId = assetId;
        this.assetName = assetId;
        this.bundleName = bundleName;
        this.type = type;
    }
}
