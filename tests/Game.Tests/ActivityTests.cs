using System.Linq;
using Packet;
using Xunit;

// Job 31, activities: the server runs the activities of its operators' file; an entry moves when the player does what
// it counts (here missions won), ActivityService.InitActivityHint lights the activity dot once one is finished, and
// ActivityManager claims it with GetActivityRewardPacket once; an unfinished entry gives nothing.
[Collection("Game")]
public class ActivityTests
{
	private readonly GameSession game;

	public ActivityTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private GetActivityRewardPacketRes Claim(int id, int detailId)
	{
		return MissionTests.Send<GetActivityRewardPacketRes>(game, new GetActivityRewardPacket { id = id, detailId = detailId });
	}

	private int Progress(int detailId)
	{
		GetActivityListPacketRes list = MissionTests.Send<GetActivityListPacketRes>(game, new GetActivityListPacket());
		Assert.Equal("冒險週", list.activityData.Single(x => x.id == 1).title);
		return list.playerActivityData.Single(x => x.id == 1).detail.Single(x => x.id == detailId).progress;
	}

	[Fact]
	public void WonMissionsFinishAnEntryThatLightsTheDotAndPaysOnce()
	{
		int won = Progress(1);
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		var missions = TeldatiaModuleManager.dataModule.missionService;
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		MissionData mission = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9401);
		for (int i = won; i < 3; i++)
		{
			MissionTests.Win(game, mission, 1);
		}
		Assert.Equal(System.Math.Max(won, 3), Progress(1));

		IActivityService activityService = TeldatiaModuleManager.dataModule.activityService;
		activityService.InitActivityHint();
		Assert.True(game.RunUntil(() => activityService.IsActivityStateInit), "no answer to GetActivityListPacket");
		Assert.True(activityService.ActivityHint);

		GetActivityRewardPacketRes reward = Claim(1, 1);
		Assert.Equal(0, reward.errorCode);
		Assert.Equal(3, reward.items.packs[0].amount);
		Assert.NotEqual(0, Claim(1, 1).errorCode);
		Assert.NotEqual(0, Claim(1, 2).errorCode);
	}
}
