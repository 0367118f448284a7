using Packet;
using Xunit;

// Treasures: TreasureSystem and SelectPartnerForTreasureWindow send ChangeTreasurePacket through
// View.SendPacketToServer and, on OK, set the partner's treasure themselves. The login's account owns no treasure, so
// the test gives it one as an acquisition would (TreasureService.AddNewTreasure).
[Collection("Game")]
public class TreasureTests
{
	private readonly GameSession game;

	public TreasureTests(GameSession game)
	{
		this.game = game;
	}

	private ChangeTreasurePacketRes Change(Partner partner, int treasureSid)
	{
		ChangeTreasurePacketRes res = null;
		View.SendPacketToServer<ChangeTreasurePacketRes>(new ChangeTreasurePacket { partnerId = partner.id, treasureSid = treasureSid }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to ChangeTreasurePacket");
		return res;
	}

	[Fact]
	public void AnOwnedTreasureGoesOnAPartnerAndAnUnownedOneIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		Partner partner = dataModule.partnerService.partners[5];
		dataModule.treasureService.AddNewTreasure(new Treasure { id = 900001, treasureId = 1, starRank = 1 });

		Assert.Equal(ErrorCode.Success, Change(partner, 900001).errorCode);
		Assert.Equal(ErrorCode.Partner_NoHaveTreasureSId, Change(partner, 900002).errorCode);
	}
}
