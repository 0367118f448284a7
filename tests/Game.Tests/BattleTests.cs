using System.Collections.Generic;
using System.Linq;
using Xunit;

// Job 21, battles: a story stage's battle, started as BattleAdjustSystem's battle button starts it, opens BattleView,
// which builds its stage, map, heroes and monster; its FSM shows the map and heroes and starts the round. The stage's
// only round has no boss or elite, so the FSM's own rule (AnyState) ends it as won once that final round starts; the
// end sends BattleResultPacket, VirtualServer settles it and the battle report opens. The battle leaves the game
// scene for its map, so it has a game of its own.
[Collection("Battle")]
public class BattleTests
{
	private readonly GameSession game;

	public BattleTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	[Fact]
	public void AStoryBattleRunsToItsReport()
	{
		IBattleService battles = TeldatiaModuleManager.dataModule.battleService;
		MissionService missions = (MissionService)TeldatiaModuleManager.dataModule.missionService;
		MissionData mission = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9401);
		List<Packet.Partner> team = TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).ToList();

		// The stage's battle button opens the team adjustment from the mission map; its battle button sets the
		// team and asks for the battle.
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView));
		missions.SaveBattleDetail(BattleType.None, false);
		TeldatiaModuleManager.dataModule.teamService.team = team.ToArray();
		battles.mBattleResultPacketRes = null;
		missions.ChangeViewToBattle(mission, team.Select(x => x.id).ToList(), 0);

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleView, 1200));
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleReportView, 3000));
		Assert.Equal(1, battles.mBattleResultType);
		Assert.Equal(0, battles.mBattleResultPacketRes.errorCode);
	}
}
