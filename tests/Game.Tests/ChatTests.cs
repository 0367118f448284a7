using System;
using System.Linq;
using Packet;
using Xunit;

// Job 20, Chat, through the chat window (ChatView, opened on the home page by ChatroomModule.Show) and its
// handlers: a world message takes a chat ticket and comes back to the pane as the chat's broadcast; with no ticket
// left the window opens its no-ticket pane and the server refuses, until tickets are bought (BuyLpData row 999);
// the player search and the blacklist act on the players the server knows.
[Collection("Game")]
public class ChatTests
{
	private readonly GameSession game;
	private readonly ChatroomModule chat = TeldatiaModuleManager.chatroomModule;

	public ChatTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static VirtualServer Server
	{
		get { return (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network; }
	}

	private static int Tickets
	{
		get { return TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.LP_ITEM_ID).amount; }
	}

	private ChatroomUIControl Open()
	{
		if (!(ViewManager.Inst.CurrentView is HomepageView))
		{
			TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));
		}
		chat.Show(ViewManager.Inst.CurrentView.gameObject);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView.GetComponentsInChildren<ChatroomUIControl>(true).Any(x => x.IsShow)));
		return ViewManager.Inst.CurrentView.GetComponentsInChildren<ChatroomUIControl>(true).First();
	}

	private bool Shown(ChatroomUIControl window, string message)
	{
		return window.GetComponentsInChildren<ChatMessage_ListCell>(true).Any(x => x.gameObject.activeSelf && x.message.text == message);
	}

	private void Say(ChatroomUIControl window, string message)
	{
		window.chatMessageInput.value = message;
		GameSession.Tap(window, "BtnSendMessage");
	}

	[Fact]
	public void AWorldMessageTakesATicketAndShowsInItsChannel()
	{
		ChatroomUIControl window = Open();
		GameSession.Tap(window, "BtnGlobal");
		while (Tickets > 0)
		{
			int before = Tickets;
			string message = "hello " + before;
			Say(window, message);
			Assert.True(game.RunUntil(() => Shown(window, message) && Tickets == before - 1));
		}
		Assert.Contains(chat.globalChatMessage.chatMessages, x => x.message == "hello 1" && x.speaker.playerId == TeldatiaModuleManager.dataModule.playerService.playerId);

		// No ticket: the window's check opens its no-ticket pane and sends nothing; the server refuses too. Holding no
		// loudspeaker either, the pane offers tickets to buy.
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		int speakers = bag.FindByItemId(Constants.ItemId.CHATROOM_LOUDSPEAKER).amount;
		bag.RemoveItemByItemId(Constants.ItemId.CHATROOM_LOUDSPEAKER, speakers);
		Say(window, "no ticket");
		game.RunUntil(() => false, 30);
		Assert.False(Shown(window, "no ticket"));
		Assert.True(window.noTicket.gameObject.activeSelf);
		Assert.Equal(-350302, game.Send<ChatSendMessagePacketRes>(new ChatSendMessagePacket { chatChannelType = ChatChannelType.GLOBAL, message = "no ticket" }).errorCode);

		int coins = TeldatiaModuleManager.dataModule.playerService.ECoin;
		// The pane's buy button buys tickets and closes it.
		GameSession.Tap(window.noTicket, "BtnBuyLoudspeaker");
		Assert.True(game.RunUntil(() => !window.noTicket.gameObject.activeSelf));
		GameSession.Give(Constants.ItemId.CHATROOM_LOUDSPEAKER, speakers);
		Assert.Equal(5, Tickets);
		Assert.Equal(coins - 50, TeldatiaModuleManager.dataModule.playerService.ECoin);
		Say(window, "bought");
		Assert.True(game.RunUntil(() => Shown(window, "bought") && Tickets == 4));
	}

	[Fact]
	public void TheSearchAndTheBlacklistActOnKnownPlayers()
	{
		Server.friendPlayers.Add(new Friend { id = 7311, name = "Chatty", partnerId = 2102000044 });
		Server.friendPlayers.Add(new Friend { id = 7312, name = "Quiet", partnerId = 2102000044 });
		ChatroomUIControl window = Open();
		GameSession.Tap(window, "BtnSearch");
		window.searchPlayerInput.value = "Chat";
		GameSession.Tap(window, "BtnSearchPlayerEnter");
		Func<ChatSearchPlayersList_ListCell[]> rows = () => window.searchPlayersListGrid.GetComponentsInChildren<ChatSearchPlayersList_ListCell>(true).Where(x => x.gameObject.activeSelf && x.chatMember != null).ToArray();
		Assert.True(game.RunUntil(() => rows().Length == 1));
		Assert.Equal(7311, rows()[0].chatMember.playerId);
		// A search that finds none clears the list; the next one lists him once.
		window.searchPlayerInput.value = "zzz";
		GameSession.Tap(window, "BtnSearchPlayerEnter");
		Assert.True(game.RunUntil(() => chat.chatMemberSearchByKeyWord.Count == 0 && rows().Length == 0));
		window.searchPlayerInput.value = "Chat";
		GameSession.Tap(window, "BtnSearchPlayerEnter");
		Assert.True(game.RunUntil(() => rows().Length == 1 && rows()[0].chatMember.playerId == 7311));

		// The player's card from the search row, its blacklist button and the confirmation.
		GameSession.Tap(rows()[0], rows()[0].name);
		GameSession.Tap(window.playerInfoWindow.transform, "BtnAddBlack");
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageWindow>() != null));
		Assert.Equal("加入黑名單後將刪除此玩家的所有訊息，確定嗎？", UnityEngine.Object.FindObjectOfType<MessageWindow>().shortMessage.text);
		GameSession.Confirm(UnityEngine.Object.FindObjectOfType<MessageWindow>());
		Assert.True(game.RunUntil(() => chat.chatBlacklist.Any(x => x.playerId == 7311)));
		Assert.Equal(-350903, game.Send<ChatAddBlacklistPacketRes>(new ChatAddBlacklistPacket { playerId = 7319 }).errorCode);

		// The settings tab lists the blacklist; its row's button takes the player off it.
		GameSession.Tap(window, "BtnSetting");
		Assert.True(game.RunUntil(() => rows().Length == 1 && rows()[0].chatMember.playerId == 7311 && rows()[0].cellType == ChatroomUIControl.PlayerListType.Black));
		GameSession.Tap(rows()[0], "BtnLock");
		Assert.True(game.RunUntil(() => chat.chatBlacklist.Count == 0 && rows().Length == 0));
		Assert.Equal(-351101, game.Send<ChatRemoveBlacklistPacketRes>(new ChatRemoveBlacklistPacket { playerId = 7311 }).errorCode);
	}

	// Whispers from two players: the private tab lists the partner not shown; tapping its icon shows its messages,
	// and tapping its message shows the speaker's card.
	[Fact]
	public void APrivatePartnersIconAndMessageShowItsChatAndCard()
	{
		ChatroomUIControl window = Open();
		foreach (int id in new[] { 7313, 7314 })
		{
			Server.AddPacket(new ChatNewMessagePacketBc { message = new ChatMessage { chatChannelType = ChatChannelType.PRIVATE, targetId = TeldatiaModuleManager.dataModule.playerService.playerId, message = "psst " + id,
				speaker = new ChatMember { playerId = id, nickname = "Whisper", leaderPartnerId = 2102000044, lv = 1 }, speakTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now) + id } });
		}
		Assert.True(game.RunUntil(() => chat.privateChatMessageCollect.ContainsKey(7314)));
		GameSession.Tap(window, "BtnPrivate");
		ChatMessageHereIcon_ListCell icon = null;
		Assert.True(game.RunUntil(() => (icon = window.chatWithFriendsListGrid.GetComponentsInChildren<ChatMessageHereIcon_ListCell>(true).FirstOrDefault(x => x.chatMemberStructure.chatMember.playerId == 7313)) != null));
		GameSession.Tap(icon, icon.name);
		Assert.Equal(7313, chat.privateChatPlayer.chatMember.playerId);
		ChatMessage_ListCell said = null;
		Assert.True(game.RunUntil(() => (said = window.chatMessageGrid.GetComponentsInChildren<ChatMessage_ListCell>(true).FirstOrDefault(x => x.message.text == "psst 7313")) != null));
		GameSession.Tap(said, said.name);
		Assert.True(window.playerInfoWindow.activeSelf);
		Assert.Equal(7313, window.playerInfoWindow.GetComponent<HeroInfoUIControl>().chatMember.playerId);
	}

	// The face button shows the emotion symbol pane (EmotionSymbolUIControl); its close button hides it, and the
	// window's close button closes the chat.
	[Fact]
	public void TheEmotionSymbolPaneOpensAndCloses()
	{
		ChatroomUIControl window = Open();
		GameSession.Tap(window, "BtnShowEmotionSymbol");
		Assert.True(window.faceInfoWindow.activeSelf);
		GameSession.Tap(window.faceInfoWindow.transform, "BtnClose");
		Assert.False(window.faceInfoWindow.activeSelf);
		GameSession.Tap(window, "BtnClose");
		Assert.False(window.IsShow);
	}
}
