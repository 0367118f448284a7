using System;
using System.Linq;
using Packet;
using Xunit;

// Job 37, invite code: the invite page (HomepageService) shows the invite info, takes one other player's code,
// whose reward comes by mail, and pays a reached invite goal once from its row, through VirtualServer.Friend. The
// single-player server knows no other player: the test gives it one code, as SendMail gives it mail, and another
// account enters the player's code.
[Collection("Game")]
public class FriendTests
{
	private const long GiftItemId = 910001;
	private readonly GameSession game;
	private readonly IHomepageService homepage = TeldatiaModuleManager.dataModule.homepageService;

	public FriendTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static VirtualServer Server
	{
		get { return (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network; }
	}

	private T Send<T>(Action<Action<T>> send) where T : class
	{
		T res = null;
		send(r => res = r);
		Assert.True(game.RunUntil(() => res != null));
		return res;
	}

	[Fact]
	public void AnotherPlayersCodeIsTakenOnceAndItsRewardComesByMail()
	{
		Server.referrerCodes.Add("FRIEND01");
		Server.inviteCodeRewards.Add(new ItemAmount { itemId = GiftItemId, amount = 2 });
		Send<GetInviteInfoPacketRes>(cb => homepage.GetInviteInfo(cb));
		Assert.False(homepage.IsAlreadyInputSomeoneInvitedCode());

		Assert.Equal(NetworkErrorCode.REFERRER_CODE_NOT_EXIST, Send<GetInviteRewardPacketRes>(cb => homepage.SendInviteCodeToServer("NOBODY", cb)).errorCode);
		string own = TeldatiaModuleManager.dataModule.playerService.inviteCode;
		Assert.Equal(NetworkErrorCode.INVITED_MYSELF_MY_OWN, Send<GetInviteRewardPacketRes>(cb => homepage.SendInviteCodeToServer(own, cb)).errorCode);
		Assert.False(homepage.IsAlreadyInputSomeoneInvitedCode());

		Assert.Equal(NetworkErrorCode.OK, Send<GetInviteRewardPacketRes>(cb => homepage.SendInviteCodeToServer("FRIEND01", cb)).errorCode);
		Assert.Equal("FRIEND01", homepage.InvitedSomeoneCode);
		// The mailbox, asked for new mail, lists the reward.
		MailManager mail = MailTests.OpenMailbox(game);
		mail.SendAskNewMailListPacket();
		Assert.True(game.RunUntil(() => mail.MailList != null && mail.MailList.Any(x => x.title == "FRIEND01" && x.attachments.Any(a => a.itemId == GiftItemId && a.amount == 2))));

		Assert.Equal(-3, Send<GetInviteRewardPacketRes>(cb => homepage.SendInviteCodeToServer("FRIEND01", cb)).errorCode);
	}

	// The invite page (InviteNumberView, as the home page opens it) lists the operators' goals: once another account
	// entered the player's code, the first goal's row pays its reward from its button, once, also after the program
	// starts again; a goal not reached refuses.
	[Fact]
	public void AnInviteGoalIsClaimedFromItsRowOnceAndOnlyWhenReached()
	{
		VirtualServer other = new VirtualServer();
		other.SendPacket(new LoginPacket { openId = "another account" });
		other.SendPacket(new GetInviteRewardPacket { inviteCode = TeldatiaModuleManager.dataModule.playerService.inviteCode });
		Send<GetInviteInfoPacketRes>(cb => homepage.GetInviteInfo(cb));
		TeldatiaModuleManager.guiModule.ChangeViewToInviteCode();
		InviteGifts[] rows = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is InviteNumberView view && (rows = view.InviteAchievedGrid.GetComponentsInChildren<InviteGifts>()).Length > 0, 1200));
		InviteGifts first = rows.Single(x => x.GetData<InviteAchievedReward>().index == 1);
		InviteGifts notReached = rows.Single(x => x.GetData<InviteAchievedReward>().index == 2);
		int diamonds = TeldatiaModuleManager.dataModule.playerService.ECoin;
		int reward = first.GetData<InviteAchievedReward>().rewards[0].amount;
		Assert.True(first.BTN_Get.activeSelf);
		Assert.True(notReached.BTN_Not.activeSelf);

		Tap(first.BTN_Get);
		Assert.True(game.RunUntil(() => first.BTN_Receive.activeSelf));
		Assert.Equal(diamonds + reward, TeldatiaModuleManager.dataModule.playerService.ECoin);
		Tap(first.BTN_Get);
		Tap(notReached.BTN_Get);
		Assert.Equal(diamonds + reward, TeldatiaModuleManager.dataModule.playerService.ECoin);
		Assert.Equal(0, notReached.GetData<InviteAchievedReward>().rewardState);
		Assert.Equal(-6, AfterRestart<GetInviteAchievedRewardPacketRes>(game, new GetInviteAchievedRewardPacket { index = 1 }).errorCode);
	}

	/// <summary>
	/// The answer to a request of the player's to a new server, as the program makes it when it starts again (it reads
	/// back what the server keeps), after the player's login to it.
	/// </summary>
	internal static T AfterRestart<T>(GameSession game, object packet) where T : class
	{
		VirtualServer restarted = new VirtualServer();
		restarted.Connect(null, 0);
		T res = null;
		restarted.AddHook<T>(new PacketTypeFilter(GamePacket.GetPacketType(typeof(T))), r => res = r);
		restarted.SendPacket(new LoginPacket { openId = TeldatiaModuleManager.dataModule.playerService.sid });
		restarted.SendPacket(packet);
		Assert.True(game.RunUntil(() => res != null));
		restarted.Disconnect();
		return res;
	}

	/// <summary>A tap on a row's button, past the page's half-second lock, and its answer.</summary>
	private void Tap(UnityEngine.GameObject button)
	{
		game.RunUntil(() => false, 20);
		EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
		game.RunUntil(() => false, 20);
	}

	// Job 19: binding the Facebook account for its rewards needs the account signed in; the sign-in stand-in
	// reports none, so the server refuses the binding.
	[Fact]
	public void AnAccountNotSignedInIsNotBound()
	{
		Assert.Equal(-460102, Send<CommunityBindingAccountPacketRes>(cb => TeldatiaModuleManager.dataModule.friendService.RegisterFacebook(cb)).errorCode);
	}

	// Job 19 through the friend screen (FriendSystemUI, opened as the home page opens it): a player found by the
	// search pane is invited and, answering, becomes a friend; another player's invitation and gift come as the
	// broadcasts FriendService listens to; accepting, sending and taking a gift and deleting act on the friends the
	// server keeps, which the list shows; a player's card is answered.
	private T Open<T>() where T : UnityEngine.MonoBehaviour
	{
		if (!(ViewManager.Inst.CurrentView is FriendSystemUIControl))
		{
			TeldatiaModuleManager.guiModule.ChangeViewToFriendSystem();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is FriendSystemUIControl, 1200));
		}
		return ViewManager.Inst.CurrentView.GetComponentInChildren<T>(true);
	}

	private static IFriendService Friends
	{
		get { return TeldatiaModuleManager.dataModule.friendService; }
	}

	private static IPlayerService Player
	{
		get { return TeldatiaModuleManager.dataModule.playerService; }
	}

	/// <summary>Another player's invitation, accepted by its row's button on the invitation pane.</summary>
	private void Befriend(int id)
	{
		Server.ReceiveFriendInvitation(new Friend { id = id, name = "F" + id, partnerId = 2102000044 });
		Assert.True(game.RunUntil(() => Friends.InviteMeFriends.Any(x => x.id == id)));
		FriendInvitationController invitations = Open<FriendInvitationController>();
		GameSession.Tap(ViewManager.Inst.CurrentView, "InvitationTag");
		SingleConfirmFriendInvitationUIControl row = null;
		Assert.True(game.RunUntil(() => (row = invitations.GetComponentsInChildren<SingleConfirmFriendInvitationUIControl>().FirstOrDefault(x => x.FRIEND.id == id)) != null));
		GameSession.Tap(row, "acceptButton");
		Assert.True(game.RunUntil(() => Friends.GetMyFriendDataByIDX(id) != null));
	}

	/// <summary>The friends another test made leave (the server's deletion broadcast), so the list starts empty.</summary>
	private void StartWithNoFriends()
	{
		foreach (Friend friend in game.Send<FriendGetListPacketRes>(new FriendGetListPacket()).friends)
		{
			Server.DeletedByFriend(friend.id);
		}
		Assert.True(game.RunUntil(() => Friends.Friends.Count == 0));
	}

	[Fact]
	public void TheFriendScreenListsTheFriendsTheServerKeeps()
	{
		StartWithNoFriends();
		Befriend(7201);
		Assert.DoesNotContain(Friends.InviteMeFriends, x => x.id == 7201);

		Server.friendPlayers.Add(new Friend { id = 7202, name = "Asked", partnerId = 2102000044 });
		SearchFriendController search = Open<SearchFriendController>();
		GameSession.Tap(ViewManager.Inst.CurrentView, "SearchFriendTag");
		search.GetComponentsInChildren<UIInput>(true).First(x => x.name == "inputArea").value = "Aske";
		GameSession.Tap(search, "keyWordSearchButton");
		Assert.True(game.RunUntil(() => search.GetComponentsInChildren<SingleSendFriendInvitationUIControl>(true).Any(x => x.FRIEND.id == 7202)));
		GameSession.Tap(search.GetComponentsInChildren<SingleSendFriendInvitationUIControl>(true).First(x => x.FRIEND.id == 7202), "sendInvitationButton");
		Assert.True(game.RunUntil(() => Friends.CheckIsThisFriendInviting(7202)));
		Assert.True(Server.AnswerFriendInvite(7202, true));
		Assert.True(game.RunUntil(() => Friends.GetMyFriendDataByIDX(7202) != null));
		Assert.False(Friends.CheckIsThisFriendInviting(7202));
		FriendListController list = Open<FriendListController>();
		GameSession.Tap(ViewManager.Inst.CurrentView, "FriendListTag");
		Assert.Equal(new[] { 7201, 7202 }, list.GetComponentsInChildren<SingleFriendUIControl>(true).Select(x => x.FRIEND_IDX).OrderBy(x => x));

		int sent = Player.SendGiftCount;
		GameSession.Tap(list.GetComponentsInChildren<SingleFriendUIControl>(true).First(x => x.FRIEND_IDX == 7201), "friendInteractButton");
		Assert.True(game.RunUntil(() => Friends.GetMyFriendDataByIDX(7201).isSend == 1));
		Assert.Equal(sent + 1, Player.SendGiftCount);

		int points = Player.FriendPoint;
		Server.ReceiveGiftFromFriend(7201);
		Assert.True(game.RunUntil(() => Friends.GiftFriendIDXs.Contains(7201)));
		ReceiveFriendGiftController gifts = Open<ReceiveFriendGiftController>();
		GameSession.Tap(ViewManager.Inst.CurrentView, "ReceiveGiftTag");
		Assert.True(game.RunUntil(() => gifts.GetComponentsInChildren<SingleFriendGiftUIControl>().Length == 1));
		GameSession.Tap(gifts.GetComponentsInChildren<SingleFriendGiftUIControl>()[0], "bgButton");
		Assert.True(game.RunUntil(() => !Friends.GiftFriendIDXs.Contains(7201)));
		Assert.Equal(points + 10, Player.FriendPoint);

		GetPlayerTeamInfoPacketRes card = game.Send<GetPlayerTeamInfoPacketRes>(new GetPlayerTeamInfoPacket { playerId = 7202 });
		Assert.Equal("Asked", card.playerInfo.name);
		Assert.Equal(2, card.playerInfo.status);

		// Deleted from the list (the day's deletes counted against the limit the login gives), and by the other.
		int deleted = Player.DeleteFriendCount;
		list.SendDeleteFriendPacket(7202);
		Assert.True(game.RunUntil(() => Friends.GetMyFriendDataByIDX(7202) == null));
		Assert.Equal(deleted + 1, Player.DeleteFriendCount);
		Assert.DoesNotContain(7202, list.GetComponentsInChildren<SingleFriendUIControl>(true).Select(x => x.FRIEND_IDX));
		Server.DeletedByFriend(7201);
		Assert.True(game.RunUntil(() => Friends.Friends.Count == 0));

		// The invite reward panes of the level-up and newcomer buttons list their rewards (FaceBookRewardData 3, 4).
		FBInviteRewardController rewards = Open<FBInviteRewardController>();
		System.Func<string[]> amounts = () => rewards.GetComponentsInChildren<FBInviteRewardItem>().Select(x => x.GetComponentsInChildren<UILabel>(true).First(l => l.name == "itemAmount").text).ToArray();
		GameSession.Tap(ViewManager.Inst.CurrentView, "FbInviteLevelRewardButton");
		Assert.Equal(new[] { "20000" }, amounts());
		GameSession.Tap(ViewManager.Inst.CurrentView, "FbInviteNewRewardButton");
		Assert.Equal(new[] { "50" }, amounts());
	}

	// A recommend list shown, the social button lists the community friends (none here: its hint), and the recommend
	// button lists again.
	[Fact]
	public void TheSearchSwitchesBetweenTheRecommendAndSocialLists()
	{
		StartWithNoFriends();
		Server.friendPlayers.Add(new Friend { id = 7301, name = "Recommended", partnerId = 2102000044 });
		SearchFriendController search = Open<SearchFriendController>();
		GameSession.Tap(ViewManager.Inst.CurrentView, "SearchFriendTag");
		Func<SingleSendFriendInvitationUIControl[]> rows = () => search.GetComponentsInChildren<SingleSendFriendInvitationUIControl>(true);
		Assert.True(game.RunUntil(() => rows().Any(x => x.FRIEND.id == 7301)));
		GameSession.Tap(search, "socialFriendButton");
		Assert.True(game.RunUntil(() => rows().Length == 0));
		GameSession.Tap(search, "recommendButton");
		Assert.True(game.RunUntil(() => rows().Any(x => x.FRIEND.id == 7301)));
	}

	// The screen's refusals: a second gift to a friend the same day (the server's), a delete past the day's limit,
	// accepting or inviting with a full list; sending to all skips who got a gift today.
	[Fact]
	public void TheFriendScreenRefusesWhatTheRulesForbid()
	{
		StartWithNoFriends();
		FriendListController list = Open<FriendListController>();
		int id = 7100;
		while (Friends.Friends.Count < Player.FriendsLimit)
		{
			Befriend(++id);
		}
		list.SendGiftToFriendPacket(id);
		Assert.True(game.RunUntil(() => Friends.GetMyFriendDataByIDX(id).isSend == 1));
		int sent = Player.SendGiftCount;
		list.SendGiftToFriendPacket(id);
		game.RunUntil(() => false, 30);
		Assert.Equal(sent, Player.SendGiftCount);

		GameSession.Tap(list, "sendAllFriendGiftButton");
		Assert.True(game.RunUntil(() => Friends.Friends.All(x => x.isSend == 1)));
		Assert.Equal(sent + Player.FriendsLimit - 1, Player.SendGiftCount);

		Server.ReceiveFriendInvitation(new Friend { id = 7099, name = "Late", partnerId = 2102000044 });
		Assert.True(game.RunUntil(() => Friends.InviteMeFriends.Any(x => x.id == 7099)));
		Open<FriendInvitationController>().SendConfirmInvitePacket(7099, true);
		game.RunUntil(() => false, 30);
		Assert.Null(Friends.GetMyFriendDataByIDX(7099));
		Assert.Contains(Friends.InviteMeFriends, x => x.id == 7099);
		Server.friendPlayers.Add(new Friend { id = 7098, name = "Other", partnerId = 2102000044 });
		Open<SearchFriendController>().SendInviteFriendPacket(new Friend { id = 7098, name = "Other" });
		game.RunUntil(() => false, 30);
		Assert.False(Friends.CheckIsThisFriendInviting(7098));

		int deleted = Player.DeleteFriendCount;
		Player.DeleteFriendCount = Friends.deleteLimit;
		try
		{
			list.SendDeleteFriendPacket(id);
			game.RunUntil(() => false, 30);
			Assert.NotNull(Friends.GetMyFriendDataByIDX(id));
		}
		finally
		{
			Player.DeleteFriendCount = deleted;
		}
		foreach (int friend in Friends.Friends.Select(x => x.id).ToList())
		{
			Server.DeletedByFriend(friend);
		}
		Assert.True(game.RunUntil(() => Friends.Friends.Count == 0));
	}
}
