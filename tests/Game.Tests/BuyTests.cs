using System.Linq;
using Packet;
using Xunit;
using static Constants;

/// <summary>
/// Buying money and action points with diamonds (job 17), by the taps of the buy window as the game opens it
/// (BuyCoinWindow.OpenByResources: a money row, an arena point row, the AP pane's buy button, their close buttons), and cobattle tickets
/// through BuyItemService, against the in-process server.
/// </summary>
[Collection("Game")]
public class BuyTests
{
	private readonly GameSession game;
	private readonly BuyItemService buyItemService;

	public BuyTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		buyItemService = (BuyItemService)TeldatiaModuleManager.dataModule.buyItemService;
	}

	/// <summary>The window's pane for that kind, once the window has opened it.</summary>
	private T Open<T>(BuyCoinWindow.BuyType type) where T : UnityEngine.Component
	{
		BuyCoinWindow.OpenByResources(type);
		// A pane of another kind that the window held goes at the frame's end.
		UnityEngine.EngineLoop.RunFrames(30);
		T pane = null;
		Assert.True(game.RunUntil(() => (pane = UnityEngine.Object.FindObjectOfType<T>()) != null));
		return pane;
	}

	/// <summary>The row's tap, once the window's click throttle lets it through.</summary>
	private void TapRow(BuyCoin pane, long rowId)
	{
		UnityEngine.EngineLoop.RunFrames(30);
		pane.GetComponentsInChildren<BuyCoinItem>().First(x => x.name == rowId.ToString("D3")).SendMessage("OnClick");
	}

	[Fact]
	public void MoneyIsBoughtFromTheWindowAndRefusedWithoutThePrice()
	{
		BuyMoneyData row = buyItemService.GetBuyMoneyDataById(1);
		int diamonds = Amount(ItemId.SHOP_COIN);
		int money = Amount(ItemId.MONEY);
		BuyCoin pane = Open<BuyCoin>(BuyCoinWindow.BuyType.Money);

		TapRow(pane, 1);
		Assert.True(game.RunUntil(() => Amount(ItemId.MONEY) != money));
		Assert.Equal(diamonds - row.shopCoin, Amount(ItemId.SHOP_COIN));
		Assert.Equal(money + row.money + row.plusMoney, Amount(ItemId.MONEY));

		// A row the player's diamonds don't pay for offers the diamond store and changes nothing.
		long dearRow = 2;
		Assert.True(buyItemService.GetBuyMoneyDataById(dearRow).shopCoin > Amount(ItemId.SHOP_COIN));
		diamonds = Amount(ItemId.SHOP_COIN);
		money = Amount(ItemId.MONEY);
		TapRow(pane, dearRow);
		BuyDiamondWindow offer = null;
		Assert.True(game.RunUntil(() => (offer = UnityEngine.Object.FindObjectOfType<BuyDiamondWindow>()) != null));
		Assert.Equal(diamonds, Amount(ItemId.SHOP_COIN));
		Assert.Equal(money, Amount(ItemId.MONEY));
		GameSession.Tap(offer, "CloseButton");
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<BuyDiamondWindow>() == null));

		GameSession.Tap(pane, "BTN_CLOSE");
		Assert.Null(UnityEngine.Object.FindObjectOfType<BuyCoinWindow>());
	}

	[Fact]
	public void ActionPointsAreBoughtFromTheWindowAndCounted()
	{
		BuyApData row = buyItemService.GetBuyApData();
		int count = buyItemService.BuyApCount;
		int diamonds = Amount(ItemId.SHOP_COIN);
		int ap = Amount(ItemId.ACTION_POINT);
		BuyAP pane = Open<BuyAP>(BuyCoinWindow.BuyType.AP);

		GameSession.Tap(pane, "BTN_BUY");
		Assert.True(game.RunUntil(() => buyItemService.BuyApCount != count));
		Assert.Equal(count + 1, buyItemService.BuyApCount);
		Assert.Equal(diamonds - row.costShopCoin, Amount(ItemId.SHOP_COIN));
		Assert.Equal(ap + row.getAp, Amount(ItemId.ACTION_POINT));

		UnityEngine.EngineLoop.RunFrames(30);
		GameSession.Tap(pane, "BTN_CLOSE");
		Assert.Null(UnityEngine.Object.FindObjectOfType<BuyCoinWindow>());
	}

	[Fact]
	public void ArenaPointsAreBoughtFromTheWindowAndCounted()
	{
		BuyBpData row = buyItemService.GetBuyBpDataById(1);
		int count = buyItemService.BuyArenaPointCount;
		int diamonds = Amount(ItemId.SHOP_COIN);
		int points = Amount(ItemId.PVP_COIN);
		BuyCoin pane = Open<BuyCoin>(BuyCoinWindow.BuyType.ArenaPoint);

		TapRow(pane, 1);
		Assert.True(game.RunUntil(() => buyItemService.BuyArenaPointCount != count));
		Assert.Equal(count + 1, buyItemService.BuyArenaPointCount);
		Assert.Equal(diamonds - row.shopCoin, Amount(ItemId.SHOP_COIN));
		Assert.Equal(points + row.bp + row.plusBp, Amount(ItemId.PVP_COIN));

		GameSession.Tap(pane, "BTN_CLOSE");
		Assert.Null(UnityEngine.Object.FindObjectOfType<BuyCoinWindow>());
	}

	[Fact]
	public void BuyingCobattleTicketsTakesDiamondsUpToTheDailyCount()
	{
		BuyCpData row = buyItemService.GetBuyCpDataById(1);
		int diamonds = Amount(ItemId.SHOP_COIN);
		int tickets = Amount(ItemId.CobattleTicketItem);
		BuyCpPacketRes res = null;

		buyItemService.BuyCpByIndex(1, x => res = x);

		Assert.True(game.RunUntil(() => res != null));
		Assert.Equal(0, res.errorCode);
		Assert.Equal(diamonds - row.shopCoin, Amount(ItemId.SHOP_COIN));
		Assert.Equal(tickets + row.cp + row.plusBp, Amount(ItemId.CobattleTicketItem));

		// The VIP level's one buy a day is used.
		res = null;
		buyItemService.BuyCpByIndex(1, x => res = x);
		Assert.True(game.RunUntil(() => res != null));
		Assert.Equal(-300203, res.errorCode);
		Assert.Equal(tickets + row.cp + row.plusBp, Amount(ItemId.CobattleTicketItem));
	}

	private static int Amount(long itemId)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
		return pack == null ? 0 : pack.amount;
	}
}
