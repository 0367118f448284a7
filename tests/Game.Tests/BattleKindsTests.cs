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
	// boss's mission): its only round has no boss or elite, so it ends as won once the round starts, and the monster
	// is reported beaten to the league battle map it goes back to.
	[Fact]
	public void ALeaguePveBattleRunsToItsEnd()
	{
		MissionData mission = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueBossData>().First().missionID;
		Partner[] team = TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).ToArray();
		LeagueBattleModel.monsterWin = false;
		LeagueBattleModel.FightMonster(team, new CommonBattleInfo(CommonBattleType.LeaguePVEBattle, mission));

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeaguePVEBattleViewTop, 1200));
		Assert.True(game.RunUntil(() => LeagueBattleModel.monsterWin, 3000));
	}
}
