/*
 * Contract for a loader that processes one AssetReq as a coroutine and can be cleared.
 */
using System.Collections;

public interface IAssetLoader
{
    IEnumerator Process(AssetReq req);

    void Clear();
}
