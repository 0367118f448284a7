using System.Collections;

/// <summary>
/// Store bridge of Android builds (and of every platform that is not iOS). No store service is
/// reachable from this build, so the product list is reported as unavailable and every purchase
/// fails: nothing is ever paid.
/// </summary>
public class IapAndroidManager : IIapSdkInterface
{
    public const string StoreUnavailable = "store service not available";

    protected IapSdkModule module;

    /// <summary>1: Android.</summary>
    public virtual int OsType { get { return 1; } }

    public virtual int GameInfoPlatformType { get { return 1; } }

    public IEnumerator Initialize(IapSdkModule module)
    {
        this.module = module;
        yield break;
    }

    public void Remove()
    {
        module = null;
    }

    public void GetAllProductList(string[] productIds)
    {
        module.GetProductListResponce(false, StoreUnavailable);
    }

    public void GetAllProductList(IapSdkModule.sellItemDetail[] productIds)
    {
        module.GetProductListResponce(false, StoreUnavailable);
    }

    public void GetOneProduct(string id)
    {
        module.GetProductListResponce(false, StoreUnavailable);
    }

    public void BuyProduct(string id)
    {
        module.OnBuyOneProductFail(StoreUnavailable, string.Empty);
    }

    public double GetProductPay(string productId)
    {
        return -1;
    }

    public string GetProductCurrency(string productId)
    {
        return string.Empty;
    }
}
