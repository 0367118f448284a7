using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Job 31, activities: the server runs the activities of its operators' file; an entry moves when the player does what
// it counts (here missions won), ActivityService.InitActivityHint lights the activity dot once one is finished, and
// the activity window (ActivityViewWindow) shows the finished entry's receive button, which claims it once; the
// server refuses a second claim and an unfinished entry.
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

	/// <summary>The activity window's entries that show their receive button.</summary>
	private static ActivityDetailItem[] Finished()
	{
		return ActivityView.Instance == null ? new ActivityDetailItem[0] : ActivityView.Instance.GetComponentsInChildren<ActivityDetailItem>().Where(x => x.receiveButten.activeSelf && !x.unfinishedButten.activeSelf).ToArray();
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

		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView && HomepageManager.manager.CanClick()));
		GameSession.Tap(ViewManager.Inst.CurrentView, "ActivityButton");
		Assert.True(game.RunUntil(() => Finished().Length == 1));
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		long had = bag.FindByItemId(1703000085).amount;
		ActivityDetailItem row = Finished()[0];
		GameSession.Tap(row, "receiveButten");
		Assert.True(game.RunUntil(() => Finished().Length == 0));
		Assert.Equal(had + 3, bag.FindByItemId(1703000085).amount);
		row.AskActivityReward();
		EngineLoop.RunFrames(30);
		Assert.Equal(had + 3, bag.FindByItemId(1703000085).amount);
		Assert.NotEqual(0, Claim(1, 1).errorCode);
		Assert.NotEqual(0, Claim(1, 2).errorCode);
	}
}
