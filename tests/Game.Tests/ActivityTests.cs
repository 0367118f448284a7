using Packet;
using Xunit;

// Activities: the server runs them; ActivityService.InitActivityHint lights the activity dot from the list's finished
// entries, and ActivityManager claims an entry with GetActivityRewardPacket, putting the items in the bag.
[Collection("Game")]
public class ActivityTests
{
	private readonly GameSession game;

	public ActivityTests(GameSession game)
	{
		this.game = game;
	}

	private GetActivityRewardPacketRes Claim(int id, int detailId)
	{
		GetActivityRewardPacketRes res = null;
		View.SendPacketToServer<GetActivityRewardPacketRes>(new GetActivityRewardPacket { id = id, detailId = detailId }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to GetActivityRewardPacket");
		return res;
	}

	[Fact]
	public void AFinishedEntryLightsTheDotAndGivesItsItemsOnceAndAnUnfinishedOneNone()
	{
		Assert.True(game.LoggedIn);
		VirtualServer server = (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network;
		ActivityAchievementData activity = new ActivityAchievementData { id = 71, index = 1, endTime = long.MaxValue };
		ActivityAchievementDetail finished = new ActivityAchievementDetail { id = 1, maxProgress = 3 };
		finished.items.Add(new ItemAmount { itemId = Constants.ItemId.MONEY, amount = 500 });
		activity.detail.Add(finished);
		activity.detail.Add(new ActivityAchievementDetail { id = 2, maxProgress = 5 });
		server.activities.Add(activity);
		server.activitySerialId++;
		PlayerActivityAchievementData progress = new PlayerActivityAchievementData { id = 71 };
		progress.detail.Add(new PlayerActivityAchievementDetail { id = 1, progress = 3 });
		progress.detail.Add(new PlayerActivityAchievementDetail { id = 2, progress = 1 });
		server.playerActivities.Add(progress);

		IActivityService activityService = TeldatiaModuleManager.dataModule.activityService;
		activityService.InitActivityHint();
		Assert.True(game.RunUntil(() => activityService.IsActivityStateInit), "no answer to GetActivityListPacket");
		Assert.True(activityService.ActivityHint);

		GetActivityRewardPacketRes reward = Claim(71, 1);
		Assert.Equal(0, reward.errorCode);
		Assert.Equal(500, reward.items.packs[0].amount);
		Assert.NotEqual(0, Claim(71, 1).errorCode);
		Assert.NotEqual(0, Claim(71, 2).errorCode);
	}
}
