using System.Linq;
using Xunit;

// Job 20, Chat: the global channel ChatroomUIControl shows (ChatroomModule.SyncChatGetMessage), answered by
// ChatroomServer, listed oldest message first whatever order the server sends.
[Collection("Game")]
public class ChatTests
{
	private readonly GameSession game;

	public ChatTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	[Fact]
	public void TheGlobalChannelListsItsMessagesOldestFirst()
	{
		ChatroomModule chat = TeldatiaModuleManager.chatroomModule;
		bool done = false;
		TeldatiaThread.Start(Sync(chat.SyncChatGetMessage(Packet.ChatChannelType.GLOBAL), () => done = true));
		Assert.True(game.RunUntil(() => done));

		var times = chat.globalChatMessage.chatMessages.Select(x => x.speakTime).ToList();
		Assert.NotEmpty(times);
		Assert.Equal(times.OrderBy(x => x), times);
	}

	private static System.Collections.IEnumerator Sync(System.Collections.IEnumerator sync, System.Action done)
	{
		yield return sync;
		done();
	}
}
