using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;

// Job 28, Cobattle: in CobattleSystem (opened by GUIModule.ChangeViewToCobattleUIView), the player's taps join the public room of another
// player by its mission's row and join button, by its id and by the quick join button, change its partner there by its change-partner pane (but
// can't make it private), leave it; an unknown room id is refused; the mission's create button makes a room of his own, which the server's
// players join and get ready in, and he makes it private and posts an invitation to the chat, through VirtualServer.Cobattle. The battle that starts a ready room is the
// battle tests' part.
[Collection("Game")]
public class CobattleTests
{
	private readonly GameSession game;

	public CobattleTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	/// <summary>Joins a room by the player's taps, then asserts the player is second in the room of the mission.</summary>
	private void Join(CobattleSystem system, System.Action join, int roomId)
	{
		List<CobattleMember> before = system.MEMBERS;
		join();
		Assert.True(game.RunUntil(() => system.MEMBERS != before));
		Assert.Equal(1, system.MY_INDEX);
		Assert.Equal(2, system.MEMBERS.Count);
		Assert.True(roomId < 0 || system.ROOM_ID == roomId);
	}

	/// <summary>The back button out of the room, and out of the mission's info page where the room was reached from it.</summary>
	private void Exit(CobattleSystem system)
	{
		GameSession.Tap(system, "BackButton");
		Assert.True(game.RunUntil(() => !system.GetComponentInChildren<CobattleBattleAdjustView>(true).gameObject.activeSelf));
		if (system.GetComponentInChildren<CobattleMissionInfoView>(true).gameObject.activeSelf)
		{
			GameSession.Tap(system, "BackButton");
		}
		Assert.True(game.RunUntil(() => system.GetComponentInChildren<CobattleMissionListView>(true).gameObject.activeInHierarchy));
	}

	/// <summary>The mission's row in the list, whose tap opens its info page, and a tap on that page's button.</summary>
	private static void TapMission(CobattleSystem system, string button)
	{
		GameSession.Tap(system.GetComponentsInChildren<SingleCobattleMissionUI>().Single(), "button");
		GameSession.Tap(system.GetComponentInChildren<CobattleMissionInfoView>(), button);
	}

	/// <summary>A room id typed on the search window's number buttons (the search button's), one a digit, and its confirm.</summary>
	private static void Search(CobattleSystem system, int room)
	{
		GameSession.Tap(system, "searchRoomButton");
		CobattleSearchRoomWindow search = system.GetComponentInChildren<CobattleSearchRoomWindow>(true);
		foreach (char digit in room.ToString())
		{
			search.GetComponentsInChildren<UIButton>(true).First(x => x.name == "Num" + digit).SendMessage("OnClick");
		}
		GameSession.Tap(search, "confirmButton");
	}

	/// <summary>Opens the cobattle view by the game's own call, with the player's tickets (CobattleInit), and gives its mission.</summary>
	public static CobattleSystem Open(GameSession game, out CobattleMissionData mission)
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToCobattleUIView();
		// The new view, once its load ended with OpenHome (its loading overlay keeps the taps till then).
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is CobattleSystem view && view != before && view.IsCurrentChildView(view)));
		CobattleSystem system = (CobattleSystem)ViewManager.Inst.CurrentView;
		var service = TeldatiaModuleManager.dataModule.cobattleService;
		bool init = false;
		service.GetCobattleInitData(() => init = true);
		Assert.True(game.RunUntil(() => init));
		mission = service.GetNormalCobattleMissionDatas().Single();
		return system;
	}

	[Fact]
	public void RoomsAreJoinedByMissionIdOrQuicklyAndCreatedAndGotReadyIn()
	{
		CobattleSystem system = Open(game, out CobattleMissionData mission);
		var service = TeldatiaModuleManager.dataModule.cobattleService;

		// Another player's room of the mission: the player joins it second and changes his partner there.
		Join(system, () => TapMission(system, "joinRoomButton"), -1);
		int room = system.ROOM_ID;
		// The change-partner pane shows his partner in its slot; a tap on it takes it out, a tap on another's row puts
		// that one in, and the confirm sends it: the room shows the new partner.
		CobattleBattleAdjustView adjust = system.GetComponentInChildren<CobattleBattleAdjustView>(true);
		GameSession.Tap(adjust, "changePartnerButton");
		CobattleEditTeamView pane = adjust.GetComponentInChildren<CobattleEditTeamView>();
		SingleTeamMember slot = pane.GetComponentsInChildren<SingleTeamMember>().Single();
		long oldId = system.MEMBERS.Single(x => x.index == 1).partnerInfo.partnerDatas[0].id;
		Assert.Equal(oldId, slot.PARTNER_ID);
		GameSession.Tap(slot, "teamMemberButton");
		SingleJoinPartner row = pane.GetComponentsInChildren<SingleJoinPartner>().First(x => x.PARTNER.id != oldId);
		GameSession.Tap(row, "partnerButton");
		long partnerId = row.PARTNER.id;
		Assert.Equal(partnerId, slot.PARTNER_ID);
		GameSession.Tap(pane, "confirmEditButton");
		Assert.False(pane.gameObject.activeSelf);
		Assert.True(game.RunUntil(() => system.MEMBERS.Single(x => x.index == 1).partnerInfo.partnerDatas[0].id == partnerId));
		string model = row.PARTNER.detail.model;
		Assert.True(game.RunUntil(() => adjust.GetComponentsInChildren<SingleCobattleRoomMember>().Single(x => x.name == "roomMemberUIs1")
			.GetComponentsInChildren<UnityEngine.Transform>().Any(x => x.name.StartsWith(model))));
		// Only the host makes a room private: the room type button does nothing for him.
		GameSession.Tap(adjust, "changeRoomTypeButton");
		game.RunUntil(() => false, 30);
		Assert.Equal(CobattleSystem.RoomType.PublicRoom, system.ROOM_TYPE);
		Exit(system);

		// The same room by its id, and by a quick join; a room id that no room has is refused.
		Join(system, () => Search(system, room), room);
		Exit(system);
		Join(system, () => GameSession.Tap(system, "quickJoinButton"), room);
		Exit(system);
		List<CobattleMember> members = system.MEMBERS;
		Search(system, 999999);
		MessageWindow refusal = null;
		Assert.True(game.RunUntil(() => (refusal = UnityEngine.Object.FindObjectOfType<MessageWindow>()) != null));
		Assert.Equal(TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_NONEXISTENT_TEAM"), refusal.shortMessage.text);
		Assert.Same(members, system.MEMBERS);
		GameSession.Confirm(refusal);
		CobattleSearchRoomWindow search = system.GetComponentInChildren<CobattleSearchRoomWindow>();
		GameSession.Tap(search, "CloseButton");
		Assert.False(search.gameObject.activeSelf);

		// A room of his own, by the mission's create button: the server's players join it and get ready; he makes it private.
		TapMission(system, "createRoomButton");
		Assert.True(game.RunUntil(() => system.ROOM_ID != room && system.MEMBERS.Count == 3 && system.MEMBERS.All(x => x.index == 0 || x.isReady)));
		GameSession.Tap(adjust, "changeRoomTypeButton");
		Assert.True(game.RunUntil(() => system.ROOM_TYPE == CobattleSystem.RoomType.PrivateRoom));
		// The room's invite button opens the invitation window, whose send button posts the room to the chat.
		GameSession.Tap(system.GetComponentInChildren<CobattleBattleAdjustView>(true), "inviteButton");
		GameSession.Tap(system.GetComponentInChildren<CobattleSendInvitationWindow>(true), "sendInvitationButton");
		Assert.True(game.RunUntil(() => service.nextCanSendInvitationTime > 0));
		Exit(system);
	}
}
