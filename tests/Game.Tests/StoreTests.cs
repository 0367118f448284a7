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
		StoreGoods goods = storeService.GetGoodsPacket(store).storeGoodsList.First(x => x.sellPrice < 1000000 && !x.IsSoldOut());
		int coin = Amount(goods.useMoney);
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
		StoreGoods goods = storeService.GetGoodsPacket(store).storeGoodsList.First(x => x.sellPrice > Amount(x.useMoney));
		int coin = Amount(goods.useMoney);
		int held = Amount(goods.itemId);

		Run(storeService.BuyGoods(store, goods));

		Assert.False(storeService.GetResponse());
		// The error window (opened once its prefab is loaded) shows the server's code for money not enough.
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-340704"));
		Assert.Equal(coin, Amount(goods.useMoney));
		Assert.Equal(held, Amount(goods.itemId));
	}

	/// <summary>As StoreSystem opens a store page: the store list, then the store's goods.</summary>
	private Store OpenActiveStore()
	{
		Run(storeService.UpdateStoreData());
		Store store = storeService.GetStore(Store.StoreType.Active);
		Assert.NotNull(store);
		Run(storeService.UpdateGoodsData(store));
		Assert.NotNull(storeService.GetGoodsPacket(store));
		return store;
	}

	private static string ShownErrorCode()
	{
		MessageWindow window = UnityEngine.Object.FindObjectOfType<MessageWindow>();
		return window == null || window.longErroeCodeText == null ? null : window.longErroeCodeText.text;
	}

	private static int Amount(long itemId)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
		return pack == null ? 0 : pack.amount;
	}

	private void Run(IEnumerator routine)
	{
		bool done = false;
		ViewManager.Inst.StartCoroutine(Then(routine, () => done = true));
		Assert.True(game.RunUntil(() => done));
	}

	private static IEnumerator Then(IEnumerator routine, System.Action done)
	{
		yield return ViewManager.Inst.StartCoroutine(routine);
		done();
	}
}
