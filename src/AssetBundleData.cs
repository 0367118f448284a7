/// <summary>
/// Asset AssetBundle对应表
/// </summary>
public class AssetBundleData
{
    /// <summary>
    /// AssetId
    /// </summary>
    public string assetId;

    /// <summary>
    /// BundleName(不包含副档名)
    /// </summary>
    public string bundleName;
}
