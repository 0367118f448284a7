using System.Linq;
using Packet;
using UnityEngine;
using Xunit;
using static Constants;

/// <summary>
/// The diamond store (job 15): IapSdkModule's purchase flow against the in-process server, with the billing
/// stand-in answering unpaid, so that no purchase is granted.
/// </summary>
[Collection("Game")]
public class CashTests
{
	private readonly GameSession game;
	private readonly IapSdkModule iap;

	public CashTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		iap = (IapSdkModule)TeldatiaModuleManager.iapSdkModule;
	}

	// The store, opened by the home page's store box, lists a row for each good (CashGoodsData); a month card's row's tap asks
	// the IAP module to buy it, which stays unpaid like the diamonds: the store shows the refusal.
	[Fact]
	public void AnUnpaidPurchaseGrantsNothingAndTheBuyerGetsTheFailure()
	{
		OpenStore();
		HomepageView home = HomeTests.Home(game);
		// The home page offers the store by the box its answer shows: first top-up, event or store.
		GameObject box = null;
		Assert.True(game.RunUntil(() => (box = new[] { home.firstTimeTopUpBox, home.actionBox, home.iapBox }.FirstOrDefault(x => x.activeSelf)) != null));
		GameSession.Tap(home, box.name);
		IAPStoreItem[] rows = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is IAPStoreSystem && (rows = ViewManager.Inst.CurrentView.GetComponentsInChildren<IAPStoreItem>()).Length > 0));
		IAPStoreSystem page = (IAPStoreSystem)ViewManager.Inst.CurrentView;
		Assert.Equal(new[] { "60鑽石 TWD.30", "月卡 TWD.150", "季卡 TWD.400" }, rows.Select(x => x.nameLabel.text + " " + x.moneyLabel.text));
		IapSdkModule.sellItemDetail goods = page.Goods.First(x => x.itemType == IapSdkModule.sellItemDetail.enumItemType.month_month);
		int diamonds = Amount(ItemId.SHOP_COIN);
		int vipExp = TeldatiaModuleManager.dataModule.playerService.vipExp;

		GameSession.Tap(rows.Single(x => x.productId == goods.product_Id), "buyButton");

		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<FloatingMessage>() != null
			&& UnityEngine.Object.FindObjectOfType<FloatingMessage>().transform.Find("floatingMessageText").GetComponent<UILabel>().text == "目前無法購買，請確認商店狀態。"));
		FloatingMessage.FastClose();
		Assert.Equal(diamonds, Amount(ItemId.SHOP_COIN));
		Assert.Equal(vipExp, TeldatiaModuleManager.dataModule.playerService.vipExp);
		Assert.Equal(System.DateTime.MinValue, iap.GetLeftTime((int)goods.itemType));
	}

	[Fact]
	public void AReceiptTheBillingDoesNotConfirmIsRefused()
	{
		IapSdkModule.sellItemDetail goods = OpenStore();
		int diamonds = Amount(ItemId.SHOP_COIN);
		long? result = null;
		iap.BuyOneProduct(goods.product_Id, x => result = x);
		Assert.True(game.RunUntil(() => result != null));
		int vipExp = TeldatiaModuleManager.dataModule.playerService.vipExp;
		var hooks = ((NetworkModule)TeldatiaModuleManager.networkModule).network.GetAllHooks();
		int waiting = hooks.Count;

		// A made-up receipt reported as a store success, as the store bridge would report a paid one.
		iap.OnBuyOneProductSuccess("bm90IGEgcmVjZWlwdA==", "{}");

		// The reply has been handled once its hook is gone.
		Assert.Equal(waiting + 1, hooks.Count);
		Assert.True(game.RunUntil(() => hooks.Count == waiting));
		Assert.Equal(diamonds, Amount(ItemId.SHOP_COIN));
		Assert.Equal(vipExp, TeldatiaModuleManager.dataModule.playerService.vipExp);
	}

	/// <summary>As the store view opens: the version, the player's shop info and the goods list.</summary>
	private IapSdkModule.sellItemDetail OpenStore()
	{
		int? errorCode = null;
		iap.GetVersion(x => errorCode = x);
		Assert.True(game.RunUntil(() => errorCode != null));
		// The store bridge has no store to ask for its products.
		Assert.Equal(IapSdkModule.CannotPaymentErrorCode, errorCode);
		return iap.SellItemList.First();
	}

	private static int Amount(long itemId)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
		return pack == null ? 0 : pack.amount;
	}
}
