using Packet;
using Xunit;

// Equipment: the equipment windows send ChangeEquipmentPacket through View.SendPacketToServer and, on OK, move the
// piece into the partner's slots and drop the piece the answer names as used up (SelectEquipForPartnerWindow).
// The login's six pieces are one of each part, so none replaces another.
[Collection("Game")]
public class EquipTests
{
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
}
