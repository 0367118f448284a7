using System.Linq;
using Packet;
using Xunit;

// Job 28, Cobattle: CobattleSystem (opened by GUIModule.ChangeViewToCobattleUIView) joins a room of another player
// by its mission and changes its partner there (but can't make it private), leaves it, creates a room of its own that the server's players join
// and get ready in, makes it private and starts its battle for a cobattle ticket, through VirtualServer.Cobattle.
// Starting the battle loads the battle view, so the test has the battle tests' game.
[Collection("Battle")]
public class CobattleTests
{
	private readonly GameSession game;

	public CobattleTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static int Tickets()
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.CobattleTicketItem).amount;
	}

	[Fact]
	public void RoomsAreJoinedAndCreatedAndTheReadyRoomsBattleStartsForATicket()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToCobattleUIView();
		CobattleSystem system = null;
		Assert.True(game.RunUntil(() => (system = UnityEngine.Object.FindObjectOfType<CobattleSystem>()) != null));
		var service = TeldatiaModuleManager.dataModule.cobattleService;
		bool init = false;
		service.GetCobattleInitData(() => init = true);
		Assert.True(game.RunUntil(() => init));
		CobattleMissionData mission = service.GetNormalCobattleMissionDatas().Single();

		// Another player's room of the mission: the player joins it second and changes his partner there.
		system.SendJoinRoomPacket(mission);
		Assert.True(game.RunUntil(() => system.ROOM_ID > 0));
		Assert.Equal(1, system.MY_INDEX);
		Assert.Equal(2, system.MEMBERS.Count);
		long partnerId = TeldatiaModuleManager.dataModule.partnerService.partners.Last().id;
		system.SendChangePartnerPacket(partnerId);
		Assert.True(game.RunUntil(() => system.MEMBERS.Single(x => x.index == 1).partnerInfo.partnerDatas[0].id == partnerId));
		// Only the host makes a room private.
		system.SendChangeRoomTypePacket();
		game.RunUntil(() => false, 30);
		Assert.Equal(CobattleSystem.RoomType.PublicRoom, system.ROOM_TYPE);
		bool left = false;
		system.SendExitTeam(() => left = true);
		Assert.True(game.RunUntil(() => left));

		// A room of his own: the server's players join it and get ready; only then may he start, for a ticket.
		int joined = system.ROOM_ID;
		system.SendCreateRoomPacket(mission);
		Assert.True(game.RunUntil(() => system.ROOM_ID != joined && system.MEMBERS.Count == 3 && system.MEMBERS.All(x => x.index == 0 || x.isReady)));
		system.SendChangeRoomTypePacket();
		Assert.True(game.RunUntil(() => system.ROOM_TYPE == CobattleSystem.RoomType.PrivateRoom));
		int tickets = Tickets();
		system.SendBattlePacket();
		Assert.True(game.RunUntil(() => service.battleMembers != null));
		Assert.Equal(3, service.battleMembers.Count);
		Assert.Equal(tickets - 1, Tickets());
	}
}
