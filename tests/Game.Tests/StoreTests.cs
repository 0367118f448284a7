/*
 * Each test drives the store as a player would and then checks the bag. OpenStore taps through the
 * store menu to a store's pane. The test reads the goods packet that pane fetched and notes
 * amounts with Amount, acts through a service coroutine under Run or by tapping buttons, and polls
 * game.RunUntil until the answer shows. All tests share one logged-in GameSession, so goods are
 * picked by the current holdings rather than fixed ids, and refusals are read from MessageWindow's
 * code and text.
 */
using System.Collections;
using System.Linq;
using Packet;
using Xunit;
using static Constants;

/// <summary>
/// The store (job 14): StoreSystem's service fetches the store list and a store's goods, and buys goods,
/// against the in-process server.
/// </summary>
[Collection("Game")]
public class StoreTests
{
	private readonly GameSession game;
	private readonly StoreService storeService;

	public StoreTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		storeService = (StoreService)TeldatiaModuleManager.dataModule.storeService;
	}

	[Fact]
	public void BuyingGoodsTakesThePriceAndAddsTheGoods()
	{
		Store store = OpenActiveStore();
		// These are any goods not sold out and priced under 1000000; the test counts on the player
		// holding enough of their currency, since a refused purchase would leave GetResponse
		// false.
		StoreGoods goods = storeService.GetGoodsPacket(store).storeGoodsList.First(x => x.sellPrice < 1000000 && !x.IsSoldOut());
		int coin = Amount(goods.useMoney);
		// Both amounts are noted before buying so the expected ones follow: holding 5000 of the
		// currency and 2 of the item, goods priced 300 for 5 should leave 4700 and 7.
		int held = Amount(goods.itemId);

		Run(storeService.BuyGoods(store, goods));

		Assert.True(storeService.GetResponse());
		Assert.Equal(coin - goods.sellPrice, Amount(goods.useMoney));
		Assert.Equal(held + goods.amount, Amount(goods.itemId));
	}

	[Fact]
	public void BuyingGoodsWithoutEnoughCurrencyGivesTheErrorAndChangesNothing()
	{
		Store store = OpenActiveStore();
		// These are goods the player cannot afford at this moment; if every goods is affordable,
		// First throws and the test fails.
		StoreGoods goods = storeService.GetGoodsPacket(store).storeGoodsList.First(x => x.sellPrice > Amount(x.useMoney));
		int coin = Amount(goods.useMoney);
		int held = Amount(goods.itemId);

		Run(storeService.BuyGoods(store, goods));

		Assert.False(storeService.GetResponse());
		// The error window (opened once its prefab is loaded) shows the server's code for money not enough, and its text.
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-340704"));
		Assert.Equal("持有的貨幣不足。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
		Assert.Equal(coin, Amount(goods.useMoney));
		Assert.Equal(held, Amount(goods.itemId));
	}

	[Fact]
	public void RefreshingAStoreDrawsItsGoodsAnewForItsCost()
	{
		Store store = OpenStore(Store.StoreType.Vip);
		int cost = storeService.GetRefreshCostShopCoin(storeService.GetGoodsPacket(store));
		// Cost and count are read before the tap: from count 2 and cost 50, the test waits for
		// count 3 and then expects 50 fewer SHOP_COIN.
		int refreshCount = storeService.GetGoodsPacket(store).refreshCount;
		int diamonds = Amount(ItemId.SHOP_COIN);

		// The pane's refresh button, its cost confirmed.
		GameSession.Tap(UnityEngine.Object.FindObjectOfType<StorePane>(), "refreshButton");
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<CostWindow>() != null));
		GameSession.Tap(UnityEngine.Object.FindObjectOfType<CostWindow>(), "ConfirmButton");

		Assert.True(game.RunUntil(() => storeService.GetGoodsPacket(store).refreshCount == refreshCount + 1));
		Assert.Equal(diamonds - cost, Amount(ItemId.SHOP_COIN));
	}

	[Fact]
	public void AStoreThatDoesNotRefreshRefusesAndTakesNothing()
	{
		Store store = OpenActiveStore();
		int diamonds = Amount(ItemId.SHOP_COIN);

		// This calls the service directly, without the pane's button, so only the server's refusal
		// is tested.
		Run(storeService.RefreshGoodsData(store));

		Assert.False(storeService.GetResponse());
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-340705"));
		Assert.Equal("此商店無法刷新，或商品尚未解鎖。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
		Assert.Equal(diamonds, Amount(ItemId.SHOP_COIN));
	}

	// The tutorial brings the travel merchant: his pane lists his goods, and a row's buy button, confirmed, buys them
	// until he leaves.
	[Fact]
	public void TheTravelMerchantsPaneSellsUntilHeLeaves()
	{
		TeldatiaModuleManager.dataModule.tutorialService.ChangeViewBySystemId(SystemIdEnum.BUSINESSMAN);
		TravelStorePane pane = null;
		Assert.True(game.RunUntil(() => (pane = UnityEngine.Object.FindObjectOfType<TravelStorePane>()) != null && pane.GetComponentsInChildren<StoreGoodsObject>().Length > 0, 1200));
		Store store = storeService.GetStore(Store.StoreType.Travel);
		// The pane shows one row per goods in the packet. The test treats the first row as the
		// first goods, relying on both keeping the same order.
		Assert.Equal(storeService.GetGoodsPacket(store).storeGoodsList.Count, pane.GetComponentsInChildren<StoreGoodsObject>().Length);
		StoreGoodsObject row = pane.GetComponentsInChildren<StoreGoodsObject>()[0];
		StoreGoods goods = storeService.GetGoodsPacket(store).storeGoodsList[0];
		int held = Amount(goods.itemId);

		BuyFrom(row);
		Assert.True(game.RunUntil(() => Amount(goods.itemId) == held + goods.amount));
		Assert.True(storeService.GetResponse());

		// Gone, he sells no more.
		TeldatiaModuleManager.networkModule.SendPacketWithoutTimeout(new EndTutorialBusinessPacket());
		// The condition never holds, so this only runs 30 steps to let the tutorial-end packet
		// take effect; its result is ignored.
		game.RunUntil(() => false, 30);
		BuyFrom(row);
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-340709"));
		Assert.Equal("商店已關閉。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
		Assert.Equal(held + goods.amount, Amount(goods.itemId));
	}

	private void BuyFrom(StoreGoodsObject row)
	{
		// This first waits for any earlier CostWindow to close, so the FindObjectOfType after the
		// tap finds the new window and not the old one.
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<CostWindow>() == null));
		GameSession.Tap(row, "buyButton");
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<CostWindow>() != null));
		GameSession.Tap(UnityEngine.Object.FindObjectOfType<CostWindow>(), "ConfirmButton");
	}

	private Store OpenActiveStore()
	{
		return OpenStore(Store.StoreType.Active);
	}

	/// <summary>As the player opens a store: the store menu's row of the store, whose tap shows its pane, which fetches its goods.</summary>
	private Store OpenStore(Store.StoreType type)
	{
		// The current view is noted so the wait below accepts only a newly shown StoreSystem view.
		// The row is found by the name Store_ plus the type's enum number.
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToStore();
		StoreObject row = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is StoreSystem view && view != before && (row = view.GetComponentsInChildren<StoreObject>().FirstOrDefault(x => x.name == "Store_" + (int)type)) != null, 1200));
		GameSession.Tap(row, "button");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView.GetComponentsInChildren<StoreGoodsObject>().Length > 0, 1200));
		Store store = storeService.GetStore(type);
		Assert.NotNull(storeService.GetGoodsPacket(store));
		return store;
	}

	private static string ShownErrorCode()
	{
		MessageWindow window = UnityEngine.Object.FindObjectOfType<MessageWindow>();
		// This gives null while no window or code text is shown, so RunUntil keeps polling.
		return window == null || window.longErroeCodeText == null ? null : window.longErroeCodeText.text;
	}

	private static int Amount(long itemId)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
		// An item never held has no pack and counts as 0.
		return pack == null ? 0 : pack.amount;
	}

	private void Run(IEnumerator routine)
	{
		bool done = false;
		// Then yields the started routine, so it resumes and sets done only after the whole
		// routine finishes. Frames are pumped until done is set, and the assert fails if RunUntil
		// gives up first.
		ViewManager.Inst.StartCoroutine(Then(routine, () => done = true));
		Assert.True(game.RunUntil(() => done));
	}

	private static IEnumerator Then(IEnumerator routine, System.Action done)
	{
		yield return ViewManager.Inst.StartCoroutine(routine);
		done();
	}
}
