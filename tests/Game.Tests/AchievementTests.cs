using System.Linq;
using Packet;
using Xunit;

// Job 30, achievements: the lifelong list (AchievementManager asks GetAchievementListPacket type 1) shows an
// achievement reached once VirtualServer.Achievement's progress meets its target, and its reward
// (GetAchievementRewardPacket, as AchievementManager claims it) pays once; an unreached one is refused.
[Collection("Game")]
public class AchievementTests
{
	private const long Reached = 5100001;
	private const long Unreached = 5100002;
	private readonly GameSession game;

	public AchievementTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static VirtualServer Server
	{
		get { return (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network; }
	}

	private AchievementData Listed(long id)
	{
		GetAchievementListPacketRes res = null;
		View.SendPacketToServer<GetAchievementListPacketRes>(new GetAchievementListPacket { type = 1 }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null));
		return res.achievementData.First(x => x.id == id);
	}

	private GetAchievementRewardPacketRes Claim(long id)
	{
		GetAchievementRewardPacketRes res = null;
		View.SendPacketToServer<GetAchievementRewardPacketRes>(new GetAchievementRewardPacket { id = id }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null));
		return res;
	}

	[Fact]
	public void AReachedAchievementPaysOnceAndAnUnreachedOneIsRefused()
	{
		Assert.NotEqual(0, Claim(Reached).errorCode);
		Server.AddAchievementProgress(Reached, 3);
		Assert.Equal(1, Listed(Reached).type);

		GetAchievementRewardPacketRes res = Claim(Reached);
		Assert.Equal(0, res.errorCode);
		Assert.Equal(10, res.exp);
		Pack pack = Assert.Single(res.item.packs);
		Assert.Equal(910001, pack.itemId);
		Assert.Equal(5, pack.amount);
		Assert.Equal((int)AchievementType.HasGet, Listed(Reached).type);
		Assert.NotEqual(0, Claim(Reached).errorCode);

		Server.AddAchievementProgress(Unreached, 3);
		Assert.Equal(0, Listed(Unreached).type);
		GetAchievementRewardPacketRes refused = Claim(Unreached);
		Assert.NotEqual(0, refused.errorCode);
		Assert.Empty(refused.item.packs);
	}
}
