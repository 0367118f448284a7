using System;
using System.Linq;
using Packet;
using Xunit;
using Assets.Scripts.LeagueBattle;
using Assets.Scripts.LeagueBattle.Model;

// Job 22, League battle: the league view's battle button logs in to the battle server, which with Config.useVirtualServer
// is a VirtualServer of its own (never the address GetBattleServerInfo names), and opens the league battle view; the league signs up (once), gets its
// grids, and during the fight attacks and takes a grid, plants a flag, buys WP and scores in the ranking, through the
// requests the league battle's states send (BaseApp.SendPackOnece); the way back leads to the main server.
[Collection("Game")]
public class LeagueBattleTests
{
	private readonly GameSession game;

	public LeagueBattleTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private T Send<T>(object packet) where T : class
	{
		T res = null;
		BaseApp.SendPackOnece<T>(packet, r => res = r);
		Assert.True(game.RunUntil(() => res != null));
		return res;
	}

	private int Attack(int gridIndex, LeagueAtkAction action, bool result = false)
	{
		return Send<LeagueBattleSetGridAtkPacketRes>(new LeagueBattleSetGridAtkPacket { gridIndex = gridIndex, action = (int)action, result = result, teamId = 1 }).errorCode;
	}

	[Fact]
	public void TheLeagueSignsUpAndTakesAGridOnTheInProcessBattleServer()
	{
		NetworkModule network = (NetworkModule)TeldatiaModuleManager.networkModule;
		INetwork main = network.network;
		TeldatiaModuleManager.guiModule.ChangeViewToLeagueSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueView, 1200));
		int? info = null;
		TeldatiaModuleManager.dataModule.leagueService.GetInfoReady(c => info = c);
		Assert.True(game.RunUntil(() => info != null));
		((LeagueView)ViewManager.Inst.CurrentView).OnLeagueBattleClick();
		Assert.True(game.RunUntil(() => network.network != main && network.network_battle != null && network.network_battle.IsConnected));
		Assert.IsType<VirtualServer>(network.network);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueBattleViewTop, 1200));

		var timeModule = TeldatiaModuleManager.timeModule;
		long before = timeModule.ConvertToServerTime(timeModule.Now);
		try
		{
			timeModule.SetServerTime(timeModule.ConvertToServerTime(timeModule.Now.Date.AddHours(10)));
			LeagueBattleGetBattleOpenStatePacketRes open = Send<LeagueBattleGetBattleOpenStatePacketRes>(new LeagueBattleGetBattleOpenStatePacket());
			Assert.Equal(LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState.Join, open.state);
			if (!open.isJoin)
			{
				Assert.Equal(-421503, Send<LeagueBattleGridInitPacketRes>(new LeagueBattleGridInitPacket()).errorCode);
				Assert.Equal(0, Send<LeagueBattleJoinBattlePacketRes>(new LeagueBattleJoinBattlePacket()).errorCode);
			}
			Assert.Equal(-420103, Send<LeagueBattleJoinBattlePacketRes>(new LeagueBattleJoinBattlePacket()).errorCode);
			LeagueBattleGridInitPacketRes grids = Send<LeagueBattleGridInitPacketRes>(new LeagueBattleGridInitPacket());
			int leagueId = TeldatiaModuleManager.dataModule.leagueService.LeagueId;
			Assert.Equal(leagueId, grids.gridInfo.Single(x => x.gridId == 0).occupyLeagueSid);

			timeModule.SetServerTime(timeModule.ConvertToServerTime(timeModule.Now.Date.AddHours(20.5)));
			int wp = Send<LeagueBattleGetWpPacketRes>(new LeagueBattleGetWpPacket()).wpAmount;
			Assert.Equal(-421104, Attack(3, LeagueAtkAction.GridWillAtk));
			Assert.Equal(0, Attack(1, LeagueAtkAction.GridWillAtk));
			Assert.Equal(0, Attack(1, LeagueAtkAction.GridAtk));
			Assert.Equal(0, Attack(1, LeagueAtkAction.GridResult, true));
			Assert.Equal(wp - 2, Send<LeagueBattleGetWpPacketRes>(new LeagueBattleGetWpPacket()).wpAmount);
			Assert.Single(Send<LeagueBattleGetGridStatePacketRes>(new LeagueBattleGetGridStatePacket { gridIndex = 1 }).teamData);
			Assert.Equal(0, Send<LeagueBattleSetFlagPacketRes>(new LeagueBattleSetFlagPacket { flagIndex = 0, gridIndex = 1 }).errorCode);
			Assert.Equal(-421104, Send<LeagueBattleSetFlagPacketRes>(new LeagueBattleSetFlagPacket { flagIndex = 1, gridIndex = 3 }).errorCode);

			int coins = TeldatiaModuleManager.dataModule.playerService.ECoin;
			BuyWpPacketRes bought = Send<BuyWpPacketRes>(new BuyWpPacket());
			Assert.Equal(0, bought.errorCode);
			Assert.Equal(coins - 20, bought.shopCoinLast);
			Assert.Equal(coins - 20, TeldatiaModuleManager.dataModule.playerService.ECoin);
			Assert.Equal(wp - 2 + 5, bought.wpAmount);
			Assert.Equal(10, Send<LeagueBattleGetRankingPacketRes>(new LeagueBattleGetRankingPacket()).playerResultList.Single().score);
		}
		finally
		{
			timeModule.SetServerTime(before);
		}

		network.SwitchBackServer(null);
		Assert.Same(main, network.network);
	}
}
