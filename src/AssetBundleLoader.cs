/*
 * Implements the asset-loader interface on top of AssetBundleManager: it downloads a bundle with
 * its manifest dependencies, then loads the named asset from it into the request.
 */
using System.Collections;
using UnityEngine;

public class AssetBundleLoader : IAssetLoader
{
    private AssetBundleManager abManager;

    public AssetBundleLoader(AssetBundleManifest manifest, string[] ignore)
    {
        abManager = new AssetBundleManager(manifest, ignore);
    }

	/// <summary>
	/// The download is awaited on the shared TeldatiaThread runner. If no bundle is registered
	/// under that name afterwards, the request's asset and isSceneDone are not set.
	/// </summary>
	public IEnumerator Process(AssetReq req)
	{
		yield return TeldatiaThread.inst.StartCoroutine(abManager.Download(req.bundleName));

        if (abManager[req.bundleName] != null)
        {
            req.asset = abManager[req.bundleName].LoadAsset(req.assetName, req.type);
			req.isSceneDone = true;
		}
	}

    public void Clear()
    {
        abManager.Clear();
    }

    public void Clear(string bundleName)
    {
        abManager.Clear(bundleName);
    }
}
