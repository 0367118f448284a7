using Packet;
using Xunit;

// Job 25, Infinite battle tickets: InfiniteView's season info (InfiniteBattleService.GetInitInfo) and the
// ticket purchase BuyCoin offers (BuyItemService.CheckBuyInfiniteTicketRule, BuyInfiniteTicketByIndex), as
// many times a day as the VIP level allows, through NetworkModule to VirtualServer and back.
[Collection("Game")]
public class InfiniteTests
{
	private const int BuyId = 1;
	private const int CountMax = -300203;

	private readonly GameSession game;

	public InfiniteTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}

	private int Buy()
	{
		InfiniteBuyTiekctPacketRes res = null;
		TeldatiaModuleManager.dataModule.buyItemService.BuyInfiniteTicketByIndex(BuyId, r => res = r);
		Assert.True(game.RunUntil(() => res != null));
		return res.errorCode;
	}

	[Fact]
	public void TicketsAreBoughtForDiamondsUpToTheVipLimitOfTheDay()
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		var buyItem = TeldatiaModuleManager.dataModule.buyItemService;
		int? result = null;
		infinite.GetInitInfo(InfiniteBattleService.InfoState.Empty, r => result = r);
		Assert.True(game.RunUntil(() => result != null));
		Assert.Equal(0, result);

		InfiniteBuyData row = buyItem.GetBuyInfiniteTicketDataById(BuyId);
		long ticket = Constants.ItemId.INFINITE_TICKET;
		long diamond = Constants.ItemId.SHOP_COIN;
		// The server counts the day's purchases between runs, and the season info tells the client.
		while (buyItem.CheckBuyInfiniteTicketRule(BuyId) == 0)
		{
			int tickets = Amount(ticket), diamonds = Amount(diamond);
			Assert.Equal(0, Buy());
			Assert.Equal(tickets + row.ticket + row.plusTicket, Amount(ticket));
			Assert.Equal(diamonds - row.costShopCoin, Amount(diamond));
		}

		Assert.Equal(CountMax, buyItem.CheckBuyInfiniteTicketRule(BuyId));
		int ticketsBefore = Amount(ticket), diamondsBefore = Amount(diamond);
		Assert.Equal(CountMax, Buy());
		Assert.Equal(ticketsBefore, Amount(ticket));
		Assert.Equal(diamondsBefore, Amount(diamond));
	}
}
