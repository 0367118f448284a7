using System;
using UnityEngine;

/// <summary>
/// One good of the diamond store (IAPStoreSystem's row): its name, price, diamonds and bonus, tag, icon, buy message
/// and the time a card has left. Its buy button's tap buys it (IAPStoreSystem.OnBuyClick with productId).
/// </summary>
public class IAPStoreItem : MonoBehaviour
{
	[Tooltip("商品名稱")] public UILabel nameLabel;
	[Tooltip("售價")] public UILabel moneyLabel;
	[Tooltip("鑽石+贈送")] public UILabel amountLabel;
	[Tooltip("標籤")] public UISprite tagSprite;
	[Tooltip("圖示")] public UISprite iconSprite;
	[Tooltip("商品介紹")] public UILabel buyMessageLabel;
	[Tooltip("月季卡剩餘時間")] public UILabel timeLeftLabel;
	[Tooltip("購買")] public UIButton buyButton;

	[HideInInspector]
	public int productId;

	public void SetData(IapSdkModule.sellItemDetail item)
	{
		var iapModule = TeldatiaModuleManager.iapSdkModule;
		var dataModule = TeldatiaModuleManager.dataModule;
		productId = item.product_Id;
		GUIModule.SetupText(nameLabel, item.name);
		// As BuyDiamondWindow: the store's currency and price, else TWD and the goods' costAmount.
		string productCurrency = iapModule.GetProductCurrency(item.Platrome_Product_Id);
		double productPay = iapModule.GetProductPay(item.Platrome_Product_Id);
		GUIModule.SetupText(moneyLabel, (string.IsNullOrEmpty(productCurrency) ? "TWD." : productCurrency + ".") + (productPay == -1 ? item.costAmount.ToString() : productPay.ToString("F2")));
		GUIModule.SetupText(amountLabel, string.Format(dataModule.GetGameText("SHOW_AMOUNT_TYPE"), item.changeAmount, item.GetBonusAmount(item.itemType)));
		GUIModule.SetSprite(tagSprite, item.tagAtlas, item.tagSprite);
		GUIModule.SetSprite(iconSprite, item.iconSprite);
		GUIModule.SetupText(buyMessageLabel, item.buyMessage);
		TimeSpan left = item.timeLeft - TeldatiaModuleManager.timeModule.Now;
		GUIModule.SetupText(timeLeftLabel, item.timeLeft == DateTime.MinValue ? string.Empty : dataModule.GetGameText("INFINITE_RECIPROCAL_DAY_HOUR", left.Days, left.Hours));
	}
}
