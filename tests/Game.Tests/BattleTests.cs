using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Xunit;

// Job 21, battles: a story stage's battle, started as BattleAdjustSystem's battle button starts it, opens BattleView,
// which builds its stage, map, heroes and monsters; the player's tap on the mode button puts the heroes on auto, and
// the fight runs under the game's AI and damage rules: the Slime King (a boss) shows, then a slime comes, and blows
// land when a weapon opened by an attack clip touches a body. Three partners kill the boss: the end sends
// BattleResultPacket as won, VirtualServer settles it and the battle report opens. One partner alone falls: the end
// sends the loss as the code sends it and goes back to the mission map. The battle leaves the game scene for its map,
// so it has a game of its own.
[Collection("Battle")]
public class BattleTests
{
	private readonly GameSession game;

	public BattleTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	/// <summary>The stage's battle button with the team (its three slots), then auto on the battle view's mode button.</summary>
	private void Fight(params Packet.Partner[] team)
	{
		MissionService missions = (MissionService)TeldatiaModuleManager.dataModule.missionService;
		MissionData mission = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9701);
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView));
		missions.SaveBattleDetail(BattleType.None, false);
		TeldatiaModuleManager.dataModule.teamService.team = team;
		TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = null;
		missions.ChangeViewToBattle(mission, team.Where(x => x != null).Select(x => x.id).ToList(), 0);
		Assert.True(game.RunUntil(() => BattleView.instance != null && ActorManager.instance != null && ActorManager.instance.GetUseHero() != null, 1200));
		while (!OutSideData.IsAuto())
		{
			BattleView.instance.modeUI.OnClickChangeMode();
		}
	}

	[Fact]
	public void AStoryBossIsBeatenByAStrongTeamAndBeatsAWeakOne()
	{
		IBattleService battles = TeldatiaModuleManager.dataModule.battleService;
		Packet.Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;

		Fight(partners[0], partners[1], partners[2]);
		Assert.True(game.RunUntil(() => ActorManager.instance.GetBoss() != null && ActorManager.instance.GetBoss().IsDie(), 6000));
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleReportView, 1200));
		Assert.Equal(1, battles.mBattleResultType);
		Assert.Equal(0, battles.mBattleResultPacketRes.errorCode);

		Fight(partners[0], null, null);
		Hero hero = ActorManager.instance.GetUseHero();
		Assert.True(game.RunUntil(() => hero.IsDie(), 6000));
		Assert.False(ActorManager.instance.GetBoss().IsDie());
		Assert.True(game.RunUntil(() => battles.mBattleResultPacketRes != null && ViewManager.Inst.CurrentView is MissionCountryView, 1200));
		Assert.Equal(0, battles.mBattleResultType);
		Assert.Equal(0, battles.mBattleResultPacketRes.errorCode);
	}
}
