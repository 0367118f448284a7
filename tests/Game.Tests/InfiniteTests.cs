using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;

// Job 25, Infinite battle, through InfiniteView as GUIModule.ChangeViewToInfiniteView opens it: its season info, a
// run's record (the run's battles: BattleKindsTests), its buttons for the honour list and the player's own record
// (child views opened on the server's answers), the raid on the week's record, the bingo board's purify (its child
// view ClearSystemNew), and the tickets that BuyCoinWindow's rows buy for diamonds, as many times a day as the VIP
// level allows, through NetworkModule to VirtualServer.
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

	/// <summary>The player's tap, once the view's click throttle lets it through, till its child view T is the current one.</summary>
	private T Child<T>(System.Action tap) where T : View
	{
		T child = null;
		UnityEngine.EngineLoop.RunFrames(30);
		tap();
		Assert.True(game.RunUntil(() => (child = ViewManager.Inst.CurrentView.GetComponentsInChildren<T>(true).FirstOrDefault(x => x.GetType() == typeof(T) && x.gameObject.activeSelf && x.IsCurrentChildView(x))) != null));
		return child;
	}

	[Fact]
	public void TicketsAreBoughtForDiamondsUpToTheVipLimitOfTheDay()
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		var buyItem = TeldatiaModuleManager.dataModule.buyItemService;
		Assert.Equal(0, game.Call(cb => infinite.GetInitInfo(InfiniteBattleService.InfoState.Empty, cb)));

		// The ticket window, as the raid's message offers it when tickets are short: a row a ticket offer.
		BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.InfiniteTicket);
		BuyCoinItem offer = null;
		Assert.True(game.RunUntil(() => (offer = UnityEngine.Object.FindObjectsOfType<BuyCoin>().Where(x => x.buyType == BuyCoinWindow.BuyType.InfiniteTicket)
			.SelectMany(x => x.GetComponentsInChildren<BuyCoinItem>()).FirstOrDefault(x => x.name == BuyId.ToString("D3"))) != null));
		InfiniteBuyData row = buyItem.GetBuyInfiniteTicketDataById(BuyId);
		long ticket = Constants.ItemId.INFINITE_TICKET;
		long diamond = Constants.ItemId.SHOP_COIN;
		// The server counts the day's purchases between runs, and the season info tells the client.
		while (buyItem.CheckBuyInfiniteTicketRule(BuyId) == 0)
		{
			int tickets = Amount(ticket), diamonds = Amount(diamond);
			UnityEngine.EngineLoop.RunFrames(30);
			offer.SendMessage("OnClick");
			Assert.True(game.RunUntil(() => Amount(ticket) != tickets));
			Assert.Equal(tickets + row.ticket + row.plusTicket, Amount(ticket));
			Assert.Equal(diamonds - row.costShopCoin, Amount(diamond));
		}

		// Past the limit the server refuses too.
		Assert.Equal(CountMax, buyItem.CheckBuyInfiniteTicketRule(BuyId));
		int ticketsBefore = Amount(ticket), diamondsBefore = Amount(diamond);
		Assert.Equal(CountMax, Buy());
		Assert.Equal(ticketsBefore, Amount(ticket));
		Assert.Equal(diamondsBefore, Amount(diamond));
		BuyCoinWindow.Close();
	}

	[Fact]
	public void TheViewsButtonsShowTheRecordRaidItAndPurifyTheBoard()
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		var network = (NetworkModule)TeldatiaModuleManager.networkModule;
		// The view asks for the season's info as it opens.
		InfiniteView.infiniteView = null;
		TeldatiaModuleManager.guiModule.ChangeViewToInfiniteView();
		Assert.True(game.RunUntil(() => InfiniteView.infiniteView != null && infinite.IsOpening()));
		InfiniteView view = InfiniteView.infiniteView;

		// A run's packets, as the battle sends them: the stage's boss falls and its stage manager reports the stage won,
		// its points and its last round (INFINITE_ROUND_COUNT rounds a stage); the next stage waits for no reply, so no
		// timeout is left to disconnect; the run's end makes them the week's record; a result for a battle that isn't
		// running is refused.
		infinite.SetupAttackTeam(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
		Assert.Equal(0, game.Call(cb => infinite.SendBattleStartPacket(null, cb)));
		var stageManager = new UnityEngine.GameObject().AddComponent<InfiniteBattleStageManager>();
		stageManager.AddRankPoint(GameSession.Placeholder<Assets.Scripts.Battle.Controller.ActorPackage.Boss>());
		stageManager.SendResultPacket();
		Assert.True(game.RunUntil(() => infinite.battleRankPoint > 0));
		UnityEngine.Object.Destroy(stageManager.gameObject);
		int checkers = network.timeoutCheckerList.Count;
		infinite.SendBattleMidwayStartPacket();
		Assert.Equal(checkers, network.timeoutCheckerList.Count);
		Assert.Equal(0, game.Call(cb => infinite.SendBattleEndPacket(() => cb(infinite.infiniteBattleResultPacketRes.errorCode))));
		int round = Constants.InfiniteBattle.BattleRound;
		Assert.Equal(round, infinite.WeekRound);
		Assert.Equal(-180005, game.Call(cb => infinite.SendBattleEndPacket(() => cb(infinite.infiniteBattleResultPacketRes.errorCode))));

		// The honour list shows the ranking with the player in it, his own record the run's round.
		InfiniteRankList ranks = Child<InfiniteRankList>(view.OnRankClick);
		Assert.True(ranks.rankScroll.gameObject.activeSelf);
		InfiniteRecordView record = Child<InfiniteRecordView>(view.OnSelfRecordClick);
		Assert.Equal(round.ToString(), record.roundText.text);
		Assert.Contains(infinite.SelfRankList, x => x.id == TeldatiaModuleManager.dataModule.playerService.playerId);

		// The fight button shows the stage a run starts from (its button to the battle adjust: BattleKindsTests).
		InfiniteBattleInfoView stage = Child<InfiniteBattleInfoView>(view.OnFightClick);
		Assert.Equal(infinite.GetJumpStageData().stageName, stage.StageName.text);
		// Its jump button, open to the week's record, starts the run from the jump's round; tapped again, from the first.
		Assert.True(stage.jumpSelects[0].SelectButton.gameObject.activeSelf);
		EventDelegate.Execute(stage.jumpSelects[0].SelectButton.onClick);
		Assert.True(infinite.UseJump);
		Assert.Equal(infinite.JumpDataList[0].id, infinite.JumpSelectId);
		EventDelegate.Execute(stage.jumpSelects[0].SelectButton.onClick);
		Assert.False(infinite.UseJump);

		// The raid button replays the week's record for a ticket, once its cost window is confirmed: the cards of its round.
		long ticket = Constants.ItemId.INFINITE_TICKET;
		int tickets = Amount(ticket);
		InfiniteBattleResultPacketRes run = infinite.infiniteBattleResultPacketRes;
		view.OnInfiniteRaidsClick();
		CostWindow cost = null;
		Assert.True(game.RunUntil(() => (cost = UnityEngine.Object.FindObjectOfType<CostWindow>()) != null));
		cost.OnConfirmClick();
		Assert.True(game.RunUntil(() => infinite.infiniteBattleResultPacketRes != run && infinite.infiniteBattleResultPacketRes != null));
		Assert.Equal(0, infinite.infiniteBattleResultPacketRes.errorCode);
		Assert.Equal(4, infinite.infiniteBattleResultPacketRes.cards.Count);
		Assert.Equal(round, infinite.currentMaxRound);
		Assert.Equal(tickets - 1, Amount(ticket));
		// With no ticket the server refuses a raid.
		TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ticket, Amount(ticket));
		Assert.Equal(-180004, game.Call(cb => infinite.StartInfiniteRaids(() => cb(infinite.infiniteBattleResultPacketRes.errorCode))));
		Assert.Equal(0, Amount(ticket));

		// The board's purify button clears a cell for a purify item and gives the board's drops; a board that isn't
		// there is refused.
		InfiniteBingoView board = Child<InfiniteBingoView>(view.OnClearClick);
		int purify = Amount(Constants.ItemId.PURIFY);
		Acquisition before = infinite.newPurifyReward;
		UnityEngine.EngineLoop.RunFrames(30);
		EventDelegate.Execute(board.PurifyOnceButton.onClick);
		Assert.True(game.RunUntil(() => infinite.newPurifyReward != before));
		Assert.Single(infinite.newPurifyIndex);
		Assert.Equal(purify - 1, Amount(Constants.ItemId.PURIFY));
		Assert.NotEmpty(infinite.newPurifyReward.packs);
		Assert.Equal(-180007, game.Call(cb => infinite.GetBingoReward(5, 1, (code, x) => cb(code))));
	}
}
