using System.Linq;
using Assets.Scripts.LeagueBattle.Model;
using Packet;
using Xunit;

// Job 21, the battles of other kinds, each opened by the game's own call with its battle info and run by its FSM to
// its end. A battle leaves the game scene for its map, so these share the battle tests' game.
[Collection("Battle")]
public class BattleKindsTests
{
	private readonly GameSession game;

	public BattleKindsTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	// A league PVE battle, as the league map's locked monster grid starts it (LeagueBattleModel.FightMonster with the
	// grid's PVE mission): on auto the team beats the mission's monsters, and the win is handed (monsterWin) to the
	// league battle map it goes back to.
	[Fact]
	public void ALeaguePveBattleRunsToItsEnd()
	{
		TerritoryWarData grid = TeldatiaModuleManager.dataModule.LoadSourceData<TerritoryWarData>().First(x => x.id == 1);
		MissionData mission = TeldatiaModuleManager.dataModule.missionService.GetMissionData(grid.pveMissionId);
		LeagueBattleModel.monsterWin = false;
		LeagueBattleModel.FightMonster(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).ToArray(), new CommonBattleInfo(CommonBattleType.LeaguePVEBattle, mission));

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeaguePVEBattleViewTop, 1200));
		game.Auto();
		Assert.True(game.RunUntil(() => LeagueBattleModel.monsterWin, 6000));
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueBattleViewTop, 1200));
	}

	// The trial tower's battle, as its battle adjust starts it (SendBattleStartPacket opens TrialTowerBattleViewTopNew):
	// the player's team and the floor's guards (TrialTowerActorManager) face each other; on auto the team beats the
	// guards, the battle's end sends every fighter's HP change (SendBattleEndPacket) and the tower view shows the floor
	// passed.
	[Fact]
	public void ATrialTowerBattleRunsToItsEnd()
	{
		var tower = (TrialTowerService)TeldatiaModuleManager.dataModule.trialService;
		bool loaded = false;
		tower.GetTrialTowerInfo(() => loaded = true);
		Assert.True(game.RunUntil(() => loaded));
		TrialTowerService.FloorEnemyInfo enemy = null;
		tower.GetLevelEnemyInfo(tower.FloorNow, x => enemy = x);
		Assert.True(game.RunUntil(() => enemy != null));
		tower.SetupAttackTeam(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
		Assert.Equal(0, game.Call(cb => tower.SendBattleStartPacket(new System.Collections.Generic.List<long>(), cb)));

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is TrialTowerBattleViewTop, 1200));
		game.Auto();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is TrialTowerView, 7200));
		Assert.Equal(enemy.defenders.Count(), tower.EndDefendTeamHpList.Length);
		Assert.True(tower.IsCanGetReward());
	}

	// An infinite battle run, as the battle adjust's battle button starts it (InfiniteBattlePacket, then the battle
	// view it opens on the reply): on auto the partner beats the stage's boss and then its slime, the stage's points
	// are reported and the next stage is offered (InfiniteBattleInfo).
	[Fact]
	public void AnInfiniteBattleStageIsWonAndReported()
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		Assert.Equal(0, game.Call(cb => infinite.GetInitInfo(InfiniteBattleService.InfoState.Empty, cb)));
		infinite.SetupAttackTeam(new[] { TeldatiaModuleManager.dataModule.partnerService.partners[0].id });
		TeldatiaModuleManager.guiModule.ChangeViewInfiniteViewToBattleAdjust();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		UnityEngine.EngineLoop.RunFrames(60);
		GameSession.Tap(ViewManager.Inst.CurrentView, "battleButton");

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is InfiniteBattleViewTop, 1200));
		game.Auto();
		// The stage is won: its points are reported (InfiniteHalfBattleResultPacket) and the next stage is offered.
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<InfiniteBattleInfo>() != null, 6000));
		Assert.True(infinite.battleRankPoint > 0);
	}

	// A cobattle, as the host's battle button starts it in a room of his own that the server's two players joined and
	// got ready in (CobattleSystem.SendBattlePacket, then the battle view CoBattleView): the server's players answer
	// the player's ready signal through the room's action broadcast, so the battle starts; on auto the team of the
	// three beats the mission's boss, and the report of the win (CobattleBattleReportView) opens.
	[Fact]
	public void ACobattleRunsToItsReport()
	{
		CobattleSystem system = CobattleTests.Open(game, out CobattleMissionData mission);
		system.SendCreateRoomPacket(mission);
		Assert.True(game.RunUntil(() => system.MEMBERS != null && system.MEMBERS.Count(x => x.isReady) == 2, 3000));
		system.SendBattlePacket();

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is CoBattleView, 1200));
		game.Auto();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is CobattleBattleReportView, 6000));
		Assert.Equal(3, TeldatiaModuleManager.dataModule.cobattleService.battleMembers.Count);
		// The report of a win (its bool false): the success banner shows.
		Assert.True(ViewManager.Inst.CurrentView.transform.Find("successObject").gameObject.activeSelf);
	}

	// A cobattle in the public room of one of the server's players, who starts it once the player is ready (the room's
	// start broadcast); left alone (no auto), it lasts till its alarm runs out (180 s): it ends lost, its result goes
	// to the server and the player is back at the cobattle rooms, where that player has opened a new room.
	[Fact]
	public void ACobattleInAnotherPlayersRoomLeftAloneEndsLostWhenItsTimeRunsOut()
	{
		CobattleSystem system = CobattleTests.Open(game, out CobattleMissionData mission);
		system.SendJoinRoomPacket(mission);
		Assert.True(game.RunUntil(() => system.MEMBERS != null));
		int room = system.ROOM_ID;
		system.SendChangeReadyStatePacket();

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is CoBattleView, 1200));
		// The player's tap on the battle view's mode button takes the heroes off the auto that another battle left on.
		Assert.True(game.RunUntil(() =>
		{
			if (Assets.Scripts.Battle.Model.OutSideData.IsAuto() && BattleView.instance != null && ActorManager.instance != null && ActorManager.instance.GetUseHero() != null)
			{
				BattleView.instance.modeUI.OnClickChangeMode();
			}
			return !Assets.Scripts.Battle.Model.OutSideData.IsAuto();
		}, 1200));
		Assert.True(game.RunUntil(() => (system = ViewManager.Inst.CurrentView as CobattleSystem) != null, 9000));
		system.SendQuickJoinPacket();
		Assert.True(game.RunUntil(() => system.MEMBERS != null && system.ROOM_ID != room));
	}
}
