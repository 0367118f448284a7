using System.Linq;
using Packet;
using Xunit;

// Equipment: the equipment windows send ChangeEquipmentPacket through View.SendPacketToServer and, on OK, move the
// piece into the partner's slots and drop the piece the answer names as used up (SelectEquipForPartnerWindow).
// The login's six pieces are one of each part, so none replaces another.
[Collection("Game")]
public class EquipTests
{
	private const long AdvancedTicketItemId = 1703000013;

	private readonly GameSession game;

	public EquipTests(GameSession game)
	{
		this.game = game;
	}

	private ChangeEquipmentPacketRes Change(Partner partner, int equipmentSid)
	{
		ChangeEquipmentPacketRes res = null;
		View.SendPacketToServer<ChangeEquipmentPacketRes>(new ChangeEquipmentPacket { partnerId = partner.id, equipmentSid = equipmentSid }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to ChangeEquipmentPacket");
		return res;
	}

	// What the window does with an OK answer.
	private static void Wear(Partner partner, ChangeEquipmentPacketRes res)
	{
		partner.equipmentSids.Remove(res.deleteEquipmentSid);
		partner.equipmentSids.Add(res.equipment.sid);
	}

	[Fact]
	public void AnUnwornPieceGoesOnAPartnerAndUsesNothingUp()
	{
		Assert.True(game.LoggedIn);
		Partner partner = TeldatiaModuleManager.dataModule.partnerService.partners[2];

		ChangeEquipmentPacketRes res = Change(partner, 1);

		Assert.Equal(0, res.errorCode);
		Assert.Equal(1, res.equipment.sid);
		Assert.Equal(0, res.deleteEquipmentSid);
	}

	[Fact]
	public void APieceAnotherPartnerWearsOrTakingOffWithoutTicketsOrAnUnknownPieceIsRefused()
	{
		Assert.True(game.LoggedIn);
		Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		ChangeEquipmentPacketRes worn = Change(partners[3], 3);
		Assert.Equal(0, worn.errorCode);
		Wear(partners[3], worn);

		Assert.Equal(-200503, Change(partners[4], 3).errorCode);
		Assert.Equal(-200504, Change(partners[3], 3).errorCode);
		Assert.Equal(-200502, Change(partners[4], 999).errorCode);
	}

	// Job 8: the forge (1: it took, at the row's full rate) and the evolve with the evolve crystals and money held are
	// answered, and the windows take their costs once the answer is OK; PartnerEquipIdentifyWindow's advanced button
	// identifies a piece for its ticket; without a general ticket the identify is refused and nothing is taken.
	[Fact]
	public void ForgingEvolvingAndIdentifyingAreAnsweredAndIdentifyingWithoutATicketIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		long money = dataModule.playerService.Money;
		int crystals = dataModule.bagService.FindByItemId(1702001001).amount;

		Assert.Equal(1, game.Send<ForgeEquipmentPacketRes>(new ForgeEquipmentPacket { equipmentSid = 2 }).errorCode);
		Assert.Equal(0, game.Send<EquipmentEvolvePacketRes>(new EquipmentEvolvePacket { equipmentSid = 2 }).errorCode);
		// An advanced ticket finds a gem in each of the piece's two holes (GemAbilityData identifyPr).
		Equipment piece = dataModule.equipService.GetMyEquipment(4);
		GameSession.Give(AdvancedTicketItemId, 1);
		int tickets = dataModule.bagService.FindByItemId(AdvancedTicketItemId).amount;
		PartnerEquipIdentifyWindow identifyWindow = GameSession.Placeholder<PartnerEquipIdentifyWindow>();
		identifyWindow.OpenByScene(piece);
		GameSession.Tap(identifyWindow, "advancedIdentifyButton");
		Assert.True(game.RunUntil(() => piece.isIdentify == 1));
		Assert.Equal(new[] { 0, 1 }, piece.holes.Select(x => x.holeIndex));
		Assert.Equal(tickets - 1, dataModule.bagService.FindByItemId(AdvancedTicketItemId).amount);

		// Rewards drawn at random from the items may have given general tickets.
		int stray = dataModule.bagService.FindByItemId(1703000012).amount;
		if (stray > 0) dataModule.bagService.RemoveItemByItemId(1703000012, stray);
		IdentifyEquipmentPacketRes identify = game.Send<IdentifyEquipmentPacketRes>(new IdentifyEquipmentPacket { equipmentSid = 2 });

		Assert.Equal(-201303, identify.errorCode);
		Assert.Null(identify.equipment);
		Assert.Equal(0, dataModule.equipService.GetMyEquipment(2).isIdentify);
		Assert.Equal(money, dataModule.playerService.Money);
		Assert.Equal(crystals, dataModule.bagService.FindByItemId(1702001001).amount);
	}
}
