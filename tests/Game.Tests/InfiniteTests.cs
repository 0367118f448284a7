using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;

// Job 25, Infinite battle: InfiniteView's season info (GUIModule.ChangeViewToInfiniteView), a run (its start, the
// stages' points, the next stage that waits for no reply, its end with the cards), the view's raid on the week's
// record, a purify on the bingo board, and the ticket purchase BuyCoin offers (BuyItemService.CheckBuyInfiniteTicketRule,
// BuyInfiniteTicketByIndex), as many times a day as the VIP level allows, through NetworkModule to VirtualServer.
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

	[Fact]
	public void ASeasonRunIsRecordedRaidedAndTheBoardPurified()
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		var network = (NetworkModule)TeldatiaModuleManager.networkModule;
		// The view asks for the season's info as it opens.
		InfiniteView.infiniteView = null;
		TeldatiaModuleManager.guiModule.ChangeViewToInfiniteView();
		Assert.True(game.RunUntil(() => InfiniteView.infiniteView != null && infinite.IsOpening()));
		InfiniteView view = InfiniteView.infiniteView;

		// The run, as the battle adjust and battle views send it.
		infinite.SetupAttackTeam(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
		Assert.Equal(0, game.Call(cb => infinite.SendBattleStartPacket(null, cb)));
		infinite.SetCurrentRound(1);
		Assert.Equal(0, game.Call(cb => infinite.SendBattleMidwayEndPacket(150, ok => cb(ok ? 0 : -1))));
		// The next stage waits for no reply, so no timeout is left to disconnect.
		int checkers = network.timeoutCheckerList.Count;
		infinite.SendBattleMidwayStartPacket();
		Assert.Equal(checkers, network.timeoutCheckerList.Count);
		infinite.SetCurrentRound(2);
		Assert.Equal(0, game.Call(cb => infinite.SendBattleEndPacket(() => cb(infinite.infiniteBattleResultPacketRes.errorCode))));
		Assert.Equal(4, infinite.infiniteBattleResultPacketRes.cards.Count);
		Assert.Equal(2, infinite.WeekRound);

		// The view's raid button replays the week's record for a ticket, once its cost window is confirmed; a result
		// for a battle that isn't running is refused.
		int tickets = Amount(Constants.ItemId.INFINITE_TICKET);
		InfiniteBattleResultPacketRes run = infinite.infiniteBattleResultPacketRes;
		view.OnInfiniteRaidsClick();
		CostWindow cost = null;
		Assert.True(game.RunUntil(() => (cost = UnityEngine.Object.FindObjectOfType<CostWindow>()) != null));
		cost.OnConfirmClick();
		Assert.True(game.RunUntil(() => infinite.infiniteBattleResultPacketRes != run && infinite.infiniteBattleResultPacketRes != null));
		Assert.Equal(0, infinite.infiniteBattleResultPacketRes.errorCode);
		Assert.Equal(tickets - 1, Amount(Constants.ItemId.INFINITE_TICKET));
		Assert.Equal(-180005, game.Call(cb => infinite.SendBattleEndPacket(() => cb(infinite.infiniteBattleResultPacketRes.errorCode))));

		// A purify clears a cell of the board for a purify item and gives the board's drops; a board that isn't there
		// is refused. (The bingo view is a child view of InfiniteView's prefab, which its blank placeholder lacks.)
		int purify = Amount(Constants.ItemId.PURIFY);
		List<int> cells = null;
		Assert.Equal(0, game.Call(cb => infinite.GetBingoReward(0, 1, (code, x) => { cells = x; cb(code); })));
		Assert.Single(cells);
		Assert.Equal(purify - 1, Amount(Constants.ItemId.PURIFY));
		Assert.NotEmpty(infinite.newPurifyReward.packs);
		Assert.Equal(-180007, game.Call(cb => infinite.GetBingoReward(5, 1, (code, x) => cb(code))));
	}
}
