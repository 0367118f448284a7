/// <summary>
/// AssetReq for assets of type T.
/// </summary>
public class AssetReq<T> : AssetReq where T : UnityEngine.Object
{
    public AssetReq(string assetId, string bundleName) : base(assetId, bundleName, typeof(T))
    {
    }

    /// <summary>The loaded asset as T, null until loaded or when not found.</summary>
    public T Asset
    {
        get { return asset as T; }
    }
}
