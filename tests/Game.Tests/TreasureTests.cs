using System.Linq;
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
		dataModule.treasureService.AddNewTreasure(new Treasure { id = 900001, treasureId = 1710001001, starRank = 1 });

		Assert.Equal(ErrorCode.Success, Change(partner, 900001).errorCode);
		Assert.Equal(ErrorCode.Partner_NoHaveTreasureSId, Change(partner, 999999).errorCode);
	}

	private const long TreasureId = 1710001001;
	private const long TreasureSliceId = 1710001001 + 1000000;

	// Job 10: TreasureCompositeUI combines a treasure from its ten slices (the window takes them and adds the treasure the
	// answer carries), TreasureRefineWindow refines its attributes for two slices, and a refine without the slices is
	// refused; HolyTreasureSystem gives a partner a holy treasure the player owns.
	[Fact]
	public void CombiningAndRefiningATreasureAreAnsweredAndARefineWithoutSlicesIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		IBagService bag = dataModule.bagService;
		// Rewards drawn at random from the items may have given slices already.
		int stray = bag.FindByItemId(TreasureSliceId).amount;
		if (stray > 0) bag.RemoveItemByItemId(TreasureSliceId, stray);
		GameSession.Give(TreasureSliceId, 10);

		int treasures = dataModule.treasureService.Treasures.Count;
		TreasureCompositeUI composite = GameSession.Placeholder<TreasureCompositeUI>();
		composite.OpenTreasureCompositeUI(bag.FindByItemId(TreasureSliceId));
		GameSession.Tap(composite, "compositeButton");
		Assert.True(game.RunUntil(() => dataModule.treasureService.Treasures.Count == treasures + 1));
		Treasure treasure = dataModule.treasureService.Treasures.Last();
		Assert.Equal(TreasureId, treasure.treasureId);
		Assert.Equal(2, treasure.treasureAbilities.Count);
		Assert.Equal(0, bag.FindByItemId(TreasureSliceId).amount);

		Assert.Equal(-270503, game.Send<RefineTreasurePacketRes>(new RefineTreasurePacket { treasureSid = treasure.id }).errorCode);
		GameSession.Give(TreasureSliceId, 2);
		TreasureRefineWindow refine = GameSession.Placeholder<TreasureRefineWindow>();
		refine.OpenTreasureRefineWindow(treasure);
		GameSession.Tap(refine, "treasureClipRefineButton");
		Assert.True(game.RunUntil(() => bag.FindByItemId(TreasureSliceId).amount == 0));
		Assert.True(game.RunUntil(() => treasure.treasureAbilities.All(x => x.abilityType == 1 || x.abilityType == 9)));

		dataModule.holyTreasureService.AddNewHolyTreasure(new HolyTreasure { id = 900001, holyTreasureId = 1712001001 });
		Assert.Equal(0, game.Send<ChangeHolyTreasurePacketRes>(new ChangeHolyTreasurePacket { partnerId = 2101000001, holyTreasureSid = 900001 }).errorCode);
	}
}
