using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;

// Partners: the level-up window (UpPartnerLvUIControl) sends the books it feeds as AddExpByItemPacket through
// View.SendPacketToServer and applies the level itself once VirtualServer answers OK.
[Collection("Game")]
public class PartnerTests
{
	private const long ExpBookItemId = 1701000010;

	private readonly GameSession game;

	public PartnerTests(GameSession game)
	{
		this.game = game;
	}

	private AddExpByItemPacketRes FeedBooks(long partnerId, int amount)
	{
		Pack book = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ExpBookItemId);
		AddExpByItemPacket packet = new AddExpByItemPacket { partnerId = partnerId };
		packet.items.Add(new Pack { id = book.id, itemId = book.itemId, amount = amount });
		AddExpByItemPacketRes res = null;
		View.SendPacketToServer<AddExpByItemPacketRes>(packet, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to AddExpByItemPacket");
		return res;
	}

	[Fact]
	public void FeedingHeldBooksToAPartnerIsAccepted()
	{
		Assert.True(game.LoggedIn);
		Partner partner = TeldatiaModuleManager.dataModule.partnerService.partners[0];

		AddExpByItemPacketRes res = FeedBooks(partner.id, 1);

		Assert.Equal((int)ErrorCodeEnum.Code.OK, res.errorCode);
		Assert.Equal(100, res.multiple);
	}

	[Fact]
	public void MoreBooksThanHeldOrAPartnerNotOwnedIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		Partner partner = dataModule.partnerService.partners[0];
		int held = dataModule.bagService.FindByItemId(ExpBookItemId).amount;
		long money = dataModule.playerService.Money;

		Assert.Equal((int)ErrorCodeEnum.Code.DAMO_AMOUNT_NOT_ENOUGH, FeedBooks(partner.id, held + 1).errorCode);
		Assert.Equal((int)ErrorCodeEnum.Code.NO_SUCH_DAMO, FeedBooks(-1, 1).errorCode);
		Assert.Equal(held, dataModule.bagService.FindByItemId(ExpBookItemId).amount);
		Assert.Equal(money, dataModule.playerService.Money);
	}

	private StarRankUpPacketRes StarRankUp(long partnerId)
	{
		StarRankUpPacketRes res = null;
		View.SendPacketToServer<StarRankUpPacketRes>(new StarRankUpPacket { partnerId = partnerId }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to StarRankUpPacket");
		return res;
	}

	// PartnerInformationUIControl raises the star rank when the bag holds the slices the next rank needs.
	[Fact]
	public void AStarRankUpNeedsTheSlicesOfTheNextRank()
	{
		Assert.True(game.LoggedIn);
		var partnerService = TeldatiaModuleManager.dataModule.partnerService;
		Partner enough = partnerService.GetMyPartnerByID(2101000001);
		Partner tooFew = partnerService.GetMyPartnerByID(2101000002);
		Partner noSlice = partnerService.GetMyPartnerByID(2101000003);
		Assert.Equal(1, enough.starRank);

		Assert.Equal(0, StarRankUp(enough.id).errorCode);
		Assert.Equal(-100301, StarRankUp(tooFew.id).errorCode);
		Assert.Equal(-100302, StarRankUp(noSlice.id).errorCode);
	}

	private const long SummonedPartnerId = 2101001001;
	private const long SummonSliceItemId = 1708001001;
	private const long CommonCrystalItemId = 1707000010;

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}

	private PartnerSystem OpenPartnerSystem()
	{
		if (!(ViewManager.Inst.CurrentView is PartnerSystem))
		{
			TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystem();
		}
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is PartnerSystem, 1200));
		return (PartnerSystem)ViewManager.Inst.CurrentView;
	}

	// Job 6: the partner list summons a partner the player lacks from its slices (PartnerListUIControl.OpenPartnerSelected);
	// a too short stack is refused and keeps its slices; the talent tree opens a talent for crystals; a bonding whose
	// partners the player has is raised.
	[Fact]
	public void SummoningOpeningATalentAndRaisingABondingAreAnsweredAndAShortStackIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		IPartnerService partnerService = dataModule.partnerService;
		PartnerSystem system = OpenPartnerSystem();
		PartnerListUIControl list = system.GetComponentInChildren<PartnerListUIControl>(true);

		int slices = Amount(SummonSliceItemId);
		int needed = partnerService.GetPartnerSummonSliceAmount(SummonedPartnerId);
		GameSession.Give(SummonSliceItemId, needed - 1 - slices);
		SummonPartnerPacketRes refused = null;
		View.SendPacketToServer<SummonPartnerPacketRes>(new SummonPartnerPacket { partnerId = SummonedPartnerId }, r => refused = r, false);
		Assert.True(game.RunUntil(() => refused != null));
		Assert.Equal(-100502, refused.errorCode);
		Assert.Equal(needed - 1, Amount(SummonSliceItemId));

		GameSession.Give(SummonSliceItemId, 1);
		list.OpenPartnerSelected(SummonedPartnerId);
		Assert.True(game.RunUntil(() => partnerService.GetMyPartnerByID(SummonedPartnerId) != null));
		Assert.Equal(0, Amount(SummonSliceItemId));

		// TalentTreeSystem opens the summoned partner's closed talent with one touch for five crystals, its own first,
		// and applies the talents and the crystals the answer carries.
		Partner summoned = partnerService.GetMyPartnerByID(SummonedPartnerId);
		Assert.Equal(0, summoned.talentTrees.Single(x => x.sequence == 2).lv);
		GameSession.Give(CommonCrystalItemId, 5);
		OneTouchOpenTalentNodePacket open = new OneTouchOpenTalentNodePacket { partnerId = SummonedPartnerId };
		open.sequenceId.Add(2);
		OneTouchOpenTalentNodePacketRes opened = null;
		View.SendPacketToServer<OneTouchOpenTalentNodePacketRes>(open, r => opened = r, false);
		Assert.True(game.RunUntil(() => opened != null));
		Assert.Equal(0, opened.errorCode);
		Assert.Equal(1, opened.talentTrees.Single(x => x.sequence == 2).lv);
		Assert.Equal(-5, opened.useItem.packs.Sum(x => x.amount));

		// SinglePartnerBondingInfoUI sends the bonding it shows and takes its money once the answer is OK.
		UpPartnerBondingPacketRes bonding = null;
		View.SendPacketToServer<UpPartnerBondingPacketRes>(new UpPartnerBondingPacket { partnerId = 2101000001, bondingId = 1001 }, r => bonding = r, false);
		Assert.True(game.RunUntil(() => bonding != null));
		Assert.Equal(0, bonding.errorCode);
	}
}
