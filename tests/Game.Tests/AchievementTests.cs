using System.Linq;
using Packet;
using Xunit;

// Job 30, achievements: the lists AchievementManager asks (GetAchievementListPacket: 0 daily tasks, 1 lifelong, 2
// commander tasks) move when the player does what each achievement's type counts, here a mission won; the state the
// home page dot reads (AchievementService.AchievementStateInit) counts what is claimable; a reached one pays once
// (GetAchievementRewardPacket, as AchievementManager claims it) and an unreached one is refused.
[Collection("Game")]
public class AchievementTests
{
	private const long Commander = 5100085;
	private const long DailyTask = 5000085;
	private const long Unreached = 5100002;
	private readonly GameSession game;

	public AchievementTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private AchievementData Listed(int list, long id)
	{
		return MissionTests.Send<GetAchievementListPacketRes>(game, new GetAchievementListPacket { type = list }).achievementData.First(x => x.id == id);
	}

	private GetAchievementRewardPacketRes Claim(long id)
	{
		return MissionTests.Send<GetAchievementRewardPacketRes>(game, new GetAchievementRewardPacket { id = id });
	}

	[Fact]
	public void AWonMissionMovesTheAchievementsAndAReachedOnePaysOnce()
	{
		int commander = Listed(2, Commander).progress;
		int daily = Listed(0, DailyTask).progress;
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		var missions = TeldatiaModuleManager.dataModule.missionService;
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		MissionTests.Win(game, TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9401), 1);
		Assert.Equal(commander + 1, Listed(2, Commander).progress);
		Assert.Equal(daily + 1, Listed(0, DailyTask).progress);
		Assert.Equal(1, Listed(2, Commander).type);

		IAchievementService achievements = TeldatiaModuleManager.dataModule.achievementService;
		achievements.AchievementStateInit();
		Assert.True(game.RunUntil(() => achievements.IsAchievementStateInit));
		Assert.True(achievements.AchievementState.commanderState >= 1);

		GetAchievementRewardPacketRes res = Claim(Commander);
		Assert.Equal(0, res.errorCode);
		Assert.Equal(5, res.exp);
		Assert.Equal(1000, Assert.Single(res.item.packs).amount);
		Assert.Equal((int)AchievementType.HasGet, Listed(2, Commander).type);
		Assert.NotEqual(0, Claim(Commander).errorCode);

		GetAchievementRewardPacketRes refused = Claim(Unreached);
		Assert.NotEqual(0, refused.errorCode);
		Assert.Empty(refused.item.packs);
	}
}
