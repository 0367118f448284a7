using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The diamond store (prefab IAPStoreSystem): lists the products the IAP module sells, a row (listItem, IAPStoreItem)
/// each, and buys one through it.
/// </summary>
public class IAPStoreSystem : View
{
	[SerializeField] private UIGrid grid;
	[SerializeField] private GameObject listItem;

	public List<IapSdkModule.sellItemDetail> Goods
	{
		get { return TeldatiaModuleManager.iapSdkModule.SellItemList; }
	}

	protected override IEnumerator OnStart(object param)
	{
		LoadingAnimation.Close();
		foreach (var goods in Goods)
		{
			GameObject add = NGUITools.AddChild(grid.gameObject, listItem);
			add.SetActive(true);
			add.GetComponent<IAPStoreItem>().SetData(goods);
		}
		grid.Reposition();
		yield break;
	}

	public void OnBuyClick(int productId)
	{
		// The store's answer: success, or (the purchase refused or not paid) that buying is not possible now.
		TeldatiaModuleManager.iapSdkModule.BuyOneProduct(productId, errorCode =>
			FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText(errorCode == 0 ? "IAP_BUY_SUCCESS" : "IAP_CANNOT_BUY_CHECK_STORE")));
	}
}
