using System.Linq;
using Packet;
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

	// A month card is on sale like the diamonds, and stays unpaid like them.
	[Fact]
	public void AnUnpaidPurchaseGrantsNothingAndTheBuyerGetsTheFailure()
	{
		OpenStore();
		TeldatiaModuleManager.guiModule.ChangeViewToIapStore();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is IAPStoreSystem));
		IAPStoreSystem page = (IAPStoreSystem)ViewManager.Inst.CurrentView;
		Assert.Contains(page.Goods, x => x.itemType == IapSdkModule.sellItemDetail.enumItemType.month_season);
		IapSdkModule.sellItemDetail goods = page.Goods.First(x => x.itemType == IapSdkModule.sellItemDetail.enumItemType.month_month);
		int diamonds = Amount(ItemId.SHOP_COIN);
		int vipExp = TeldatiaModuleManager.dataModule.playerService.vipExp;
		long? result = null;

		iap.BuyOneProduct(goods.product_Id, x => result = x);

		Assert.True(game.RunUntil(() => result != null));
		Assert.Equal(-1L, result);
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
