using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The diamond store (prefab IAPStoreSystem): lists the products the IAP module sells and buys one through it.
/// </summary>
public class IAPStoreSystem : View
{
	public List<IapSdkModule.sellItemDetail> Goods
	{
		get { return TeldatiaModuleManager.iapSdkModule.SellItemList; }
	}

	protected override IEnumerator OnStart(object param)
	{
		LoadingAnimation.Close();
		yield break;
	}

	public void OnBuyClick(int productId)
	{
		TeldatiaModuleManager.iapSdkModule.BuyOneProduct(productId, null);
	}
}
