using Packet;
using Xunit;
using static Constants;

/// <summary>
/// Buying money and action points with diamonds (job 17), through BuyItemService as the buy windows call it,
/// against the in-process server.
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

	[Fact]
	public void BuyingMoneyTakesDiamondsAndAddsMoney()
	{
		BuyMoneyData row = buyItemService.GetBuyMoneyDataById(1);
		int diamonds = Amount(ItemId.SHOP_COIN);
		int money = Amount(ItemId.MONEY);
		BuyMoneyPacketRes res = null;

		buyItemService.BuyMoneyByIndex(1, x => res = x);

		Assert.True(game.RunUntil(() => res != null));
		Assert.Equal(0, res.errorCode);
		Assert.Equal(diamonds - row.shopCoin, Amount(ItemId.SHOP_COIN));
		Assert.Equal(money + row.money + row.plusMoney, Amount(ItemId.MONEY));
	}

	[Fact]
	public void BuyingMoneyWithoutEnoughDiamondsGivesTheErrorAndChangesNothing()
	{
		long rowId = 2;
		Assert.True(buyItemService.GetBuyMoneyDataById(rowId).shopCoin > Amount(ItemId.SHOP_COIN));
		int diamonds = Amount(ItemId.SHOP_COIN);
		int money = Amount(ItemId.MONEY);
		BuyMoneyPacketRes res = null;

		buyItemService.BuyMoneyByIndex(rowId, x => res = x);

		Assert.True(game.RunUntil(() => res != null));
		Assert.Equal(-300202, res.errorCode);
		Assert.Equal(diamonds, Amount(ItemId.SHOP_COIN));
		Assert.Equal(money, Amount(ItemId.MONEY));
	}

	[Fact]
	public void BuyingActionPointsSellsTheNextRowAndCountsIt()
	{
		BuyApData row = buyItemService.GetBuyApData();
		int count = buyItemService.BuyApCount;
		int diamonds = Amount(ItemId.SHOP_COIN);
		int ap = Amount(ItemId.ACTION_POINT);
		BuyApPacketRes res = null;

		buyItemService.BuyApPacket(x => res = x);

		Assert.True(game.RunUntil(() => res != null));
		Assert.Equal(0, res.errorCode);
		Assert.Equal(count + 1, buyItemService.BuyApCount);
		Assert.Equal(diamonds - row.costShopCoin, Amount(ItemId.SHOP_COIN));
		Assert.Equal(ap + row.getAp, Amount(ItemId.ACTION_POINT));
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
