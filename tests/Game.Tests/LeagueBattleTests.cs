using System;
using System.Linq;
using Xunit;
using Assets.Scripts.LeagueBattle;
using Assets.Scripts.LeagueBattle.Controller;
using Assets.Scripts.LeagueBattle.Controller.FSM;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;

// Job 22, League battle: the league view's battle button logs in to the battle server, which with Config.useVirtualServer
// is a VirtualServer of its own (never the address GetBattleServerInfo names), and opens the league battle map; the
// league signs up on the map's sign-up pane, and at the fight's hour the map (its grids on blank placeholders) takes
// the player's taps (a rival grid's PVP fight is judged by the battle server); after the war it counts down to the
// next sign-up; its return button leads back to the main server.
[Collection("Game")]
public class LeagueBattleTests
{
	private readonly GameSession game;

	public LeagueBattleTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	/// <summary>Sets the game's clock to that hour of today.</summary>
	internal static void At(double hour)
	{
		var time = TeldatiaModuleManager.timeModule;
		time.SetServerTime(time.ConvertToServerTime(time.Now.Date.AddHours(hour)));
	}

	/// <summary>The league battle map, once it has loaded and its state machine is in one of the states.</summary>
	internal static LeagueBattleControl Map(GameSession game, params StateID[] states)
	{
		LeagueBattleControl map = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueBattleViewTop && (map = BaseApp.GetControl() as LeagueBattleControl) != null && map.fsm != null && Array.IndexOf(states, map.fsm.CurrentStateID) >= 0, 1200));
		return map;
	}

	/// <summary>
	/// The league view's battle button during the sign-up hours, the sign-up pane's confirm button (once a day), then
	/// at the fight's hour the tutorial's close button (the first time): the map, its grids loaded.
	/// </summary>
	internal static LeagueBattleControl ToTheFight(GameSession game)
	{
		At(10);
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToLeagueSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueView && ViewManager.Inst.CurrentView != before, 1200));
		LeagueView view = (LeagueView)ViewManager.Inst.CurrentView;
		Assert.True(game.RunUntil(() => view.LeagueName.text != string.Empty));
		GameSession.Tap(view, "LeagueLeagueBattleBtn");
		// The battle server keeps the day's war of the league, which the other game of the tests may have signed up.
		LeagueBattleControl map = Map(game, StateID.ReadyWaitJoinState, StateID.ReadyPairingState);
		if (map.fsm.CurrentStateID == StateID.ReadyWaitJoinState)
		{
			map.transform.Find("2D/FightReadyUI").GetComponent<FightReadyView>().ButtonOk_OnClick();
			Map(game, StateID.ReadyPairingState);
		}
		At(20.5);
		if (LeagueBattleModel.IsTeach())
		{
			GameSession.Tap(Map(game, StateID.TeachState).transform.Find("2D/TeachUI").GetComponent<TeachView>(), "buttonClose");
		}
		map = Map(game, StateID.FightNormalState);
		Assert.True(game.RunUntil(() => map.GetModel().GetLeagueBattleGridInitPacketRes() != null));
		return map;
	}

	/// <summary>Taps a grid held by monsters, the fight button of its boss, then the team's auto and OK buttons.</summary>
	internal static void AttackMonsterGrid(LeagueBattleControl map, int gridIndex)
	{
		map.GetGirdItemView(gridIndex).ButtonGrid_OnClick();
		Assert.Equal(StateID.FightMonsterReadyState, map.fsm.CurrentStateID);
		map.transform.Find("2D/FightMonsterReadyUI").GetComponent<FightMonsterReadyView>().ButtonFight_OnClick();
		FightEditTeamView team = map.transform.Find("2D/FightEditTeamUI").GetComponent<FightEditTeamView>();
		team.ButtonAuto_OnClick();
		team.ButtonOk_OnClick();
	}

	/// <summary>
	/// Taps a rival team's grid, the attack button of its team, then the last partners of the list and the team's OK;
	/// the PVP pane shows the battle server's judgement, and the map is back once it has played. (The first partners,
	/// the ones with a battle model, stay free for the other game's league PVE battle, as the day's war is shared.)
	/// </summary>
	private static FightPvpView AttackRivalGrid(GameSession game, LeagueBattleControl map, int gridIndex, int partners)
	{
		map.GetGirdItemView(gridIndex).ButtonGrid_OnClick();
		Assert.Equal(StateID.FightEnemyReadyState, map.fsm.CurrentStateID);
		GameSession.Tap(map.transform.Find("2D/FightSelectTeamUI").GetComponent<FightSelectTeamView>().enemy.GetComponentInChildren<FightTeamViewItem>(), "buttonFight");
		FightEditTeamView team = map.transform.Find("2D/FightEditTeamUI").GetComponent<FightEditTeamView>();
		foreach (PartnerHeadView head in team.partnerListGrid.GetComponentsInChildren<PartnerHeadView>().Reverse().Take(partners))
		{
			GameSession.Tap(head, "buttonPartner");
		}
		team.ButtonOk_OnClick();
		FightPvpView pvp = map.transform.Find("2D/PVPUI").GetComponent<FightPvpView>();
		Assert.True(game.RunUntil(() => pvp.panel.activeSelf));
		Map(game, StateID.FightNormalState);
		return pvp;
	}

	// PVP: the rival league holds grid 2, next to the league's start, with a server player's team (two partners); the
	// fight of one partner is lost and the rival keeps the grid, that of three is won and the map shows the grid the
	// league's.
	[Fact]
	public void ARivalGridIsFoughtForAndJudgedByTheBattleServer()
	{
		var time = TeldatiaModuleManager.timeModule;
		long before = time.ConvertToServerTime(time.Now);
		try
		{
			LeagueBattleControl map = ToTheFight(game);
			Assert.Equal((int)InitPlayerData.STATE.PQ, map.GetModel().CreateLeagueBattleGetGridStatePacketRes(2).gridData.state);
			FightPvpView pvp = AttackRivalGrid(game, map, 2, 1);
			Assert.True(int.Parse(pvp.labelAtkPower.text) < int.Parse(pvp.labelDefPower.text));
			Assert.Equal((int)InitPlayerData.STATE.PQ, map.GetModel().CreateLeagueBattleGetGridStatePacketRes(2).gridData.state);
			AttackRivalGrid(game, map, 2, 3);
			Assert.True(int.Parse(pvp.labelAtkPower.text) > int.Parse(pvp.labelDefPower.text));
			Assert.True(game.RunUntil(() => map.GetModel().CreateLeagueBattleGetGridStatePacketRes(2).gridData.state == (int)InitPlayerData.STATE.JY));
			map.GetComponent<LeagueBattleView>().ButtonReturn_OnClick();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueView, 1200));
		}
		finally
		{
			time.SetServerTime(before);
		}
	}

	// The map shows the league's start grid and the rival's; the way back leads to the main server.
	[Fact]
	public void TheLeagueSignsUpAndFightsOnTheInProcessBattleServer()
	{
		NetworkModule network = (NetworkModule)TeldatiaModuleManager.networkModule;
		INetwork main = network.network;
		var time = TeldatiaModuleManager.timeModule;
		long before = time.ConvertToServerTime(time.Now);
		try
		{
			LeagueBattleControl map = ToTheFight(game);
			Assert.IsType<VirtualServer>(network.network);
			Assert.NotSame(main, network.network);

			Assert.Equal((int)InitPlayerData.STATE.START, map.GetModel().CreateLeagueBattleGetGridStatePacketRes(0).gridData.state);
			Assert.Equal((int)InitPlayerData.STATE.ENEMY_START, map.GetModel().CreateLeagueBattleGetGridStatePacketRes(3).gridData.state);

			// After the war its result shows; the player's touch (the stand-in has no touch screen: the map's touch notice)
			// leads to the war's end, which counts down to tomorrow's sign-up after one request for the war's state.
			int requests = 0;
			Action<object> count = p => requests += p is Packet.LeagueBattleGetBattleOpenStatePacketRes ? 1 : 0;
			network.network.dispatcher.globalHook += count;
			At(22.5);
			Map(game, StateID.FightOverAnimationState);
			map.transform.Find("2D/FightUI").GetComponent<FightUIView>().notify(Assets.Scripts.LeagueBattle.Event.OnClickEventArgs.GetInstance(Assets.Scripts.LeagueBattle.Event.OnClickEventArgs.Action.Touch));
			Map(game, StateID.FightOverState);
			game.RunUntil(() => false, 150);
			network.network.dispatcher.globalHook -= count;
			Assert.Equal(StateID.FightOverState, map.fsm.CurrentStateID);
			Assert.Equal(1, requests);
			Assert.StartsWith("1:29:", map.transform.Find("2D/FightOverUI").GetComponent<FightOverView>().view[0].labelTime.text);

			map.GetComponent<LeagueBattleView>().ButtonReturn_OnClick();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueView, 1200));
			Assert.Same(main, network.network);
		}
		finally
		{
			time.SetServerTime(before);
		}
	}
}
