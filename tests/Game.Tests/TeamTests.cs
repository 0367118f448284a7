using Packet;
using Xunit;

// Team leader: AccountInfoView sends the chosen partner through AccountInfoManager.SendChangeLeaderPartnerPacket and,
// on OK, makes it the account's leader icon (playerService.playerIconID).
[Collection("Game")]
public class TeamTests
{
	private readonly GameSession game;

	public TeamTests(GameSession game)
	{
		this.game = game;
	}

	private int ChangeLeader(long partnerId)
	{
		int? errorCode = null;
		AccountInfoManager.SendChangeLeaderPartnerPacket(partnerId, code => errorCode = code);
		Assert.True(game.RunUntil(() => errorCode != null), "no answer to ChangeLeaderPartnerPacket");
		return errorCode.Value;
	}

	[Fact]
	public void AnOwnedPartnerBecomesLeaderAndOneNotOwnedIsRefused()
	{
		Assert.True(game.LoggedIn);
		var playerService = TeldatiaModuleManager.dataModule.playerService;
		Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		Partner next = partners[0].id != playerService.playerIconID ? partners[0] : partners[1];

		Assert.Equal(0, ChangeLeader(next.id));
		playerService.playerIconID = next.id;
		Assert.Equal(-221801, ChangeLeader(-1));
		Assert.Equal(next.id, playerService.playerIconID);
	}
}
