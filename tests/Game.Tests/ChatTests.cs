using System;
using System.Collections;
using System.Linq;
using Packet;
using Xunit;

// Job 20, Chat: ChatroomModule (what ChatroomUIControl's buttons call) against ChatroomServer: a world message takes
// a chat ticket and stays in its channel; with no ticket left it is refused, until tickets are bought (BuyLpData
// row 999); the player search and the blacklist act on the players the server knows.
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

	private void Run(IEnumerator sync)
	{
		bool done = false;
		TeldatiaThread.Start(Then(sync, () => done = true));
		Assert.True(game.RunUntil(() => done));
	}

	private static IEnumerator Then(IEnumerator sync, Action done)
	{
		yield return sync;
		done();
	}

	private T Send<T>(object packet) where T : class
	{
		T res = null;
		View.SendPacketToServer<T>(packet, r => res = r);
		Assert.True(game.RunUntil(() => res != null));
		return res;
	}

	[Fact]
	public void AWorldMessageTakesATicketAndStaysInItsChannel()
	{
		while (Tickets > 0)
		{
			Run(chat.SyncChatSendMessage(ChatChannelType.GLOBAL, 0, "hello " + Tickets));
		}
		Run(chat.SyncChatGetMessage(ChatChannelType.GLOBAL));
		Assert.Contains(chat.globalChatMessage.chatMessages, x => x.message == "hello 1" && x.speaker.playerId == TeldatiaModuleManager.dataModule.playerService.playerId);

		Run(chat.SyncChatSendMessage(ChatChannelType.GLOBAL, 0, "no ticket"));
		Assert.True(chat.isShowNoTicketWindow);
		chat.isShowNoTicketWindow = false;
		Run(chat.SyncChatGetMessage(ChatChannelType.GLOBAL));
		Assert.DoesNotContain(chat.globalChatMessage.chatMessages, x => x.message == "no ticket");

		int coins = TeldatiaModuleManager.dataModule.playerService.ECoin;
		bool bought = false;
		chat.SendBuyLoudSpeakerPacket(() => bought = true);
		Assert.True(game.RunUntil(() => bought));
		Assert.Equal(5, Tickets);
		Assert.Equal(coins - 50, TeldatiaModuleManager.dataModule.playerService.ECoin);
		Run(chat.SyncChatSendMessage(ChatChannelType.GLOBAL, 0, "bought"));
		Assert.Equal(4, Tickets);
	}

	[Fact]
	public void TheSearchAndTheBlacklistActOnKnownPlayers()
	{
		Server.friendPlayers.Add(new Friend { id = 7301, name = "Chatty" });
		Server.friendPlayers.Add(new Friend { id = 7302, name = "Quiet" });
		Run(chat.SyncChatSearchPlayer("Chat"));
		Assert.Equal(new[] { 7301 }, chat.chatMemberSearchByKeyWord.Select(x => x.playerId));

		chat.blackPlayer = chat.chatMemberSearchByKeyWord[0];
		Run(chat.SyncChatAddBlacklist(7301));
		Assert.Equal(-350903, Send<ChatAddBlacklistPacketRes>(new ChatAddBlacklistPacket { playerId = 7399 }).errorCode);
		Run(chat.SyncChatGetBlacklist());
		Assert.Equal(new[] { 7301 }, chat.chatBlacklist.Select(x => x.playerId));

		Run(chat.SyncChatRemoveBlacklist(7301));
		Assert.Empty(chat.chatBlacklist);
		Assert.Equal(-351101, Send<ChatRemoveBlacklistPacketRes>(new ChatRemoveBlacklistPacket { playerId = 7301 }).errorCode);
	}
}
