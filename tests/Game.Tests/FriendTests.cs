using System;
using System.Linq;
using Packet;
using Xunit;

// Job 37, invite code: the invite page (HomepageService) shows the invite info, takes one other player's code,
// whose reward comes by mail, and pays a reached invite goal once, through VirtualServer.Friend. The single-player
// server knows no other player, so the test gives it one code and one goal, as SendMail gives it mail.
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
		MailManager mail = MailManager.Instance ?? new UnityEngine.GameObject("MailWindow").AddComponent<MailManager>();
		mail.SendAskNewMailListPacket();
		Assert.True(game.RunUntil(() => mail.MailList != null && mail.MailList.Any(x => x.title == "FRIEND01" && x.attachments.Any(a => a.itemId == GiftItemId && a.amount == 2))));

		Assert.Equal(-3, Send<GetInviteRewardPacketRes>(cb => homepage.SendInviteCodeToServer("FRIEND01", cb)).errorCode);
	}

	[Fact]
	public void AnInviteGoalPaysOnceAndOnlyWhenReached()
	{
		int first = Server.inviteGoals.Count + 1;
		InviteAchievedReward reached = new InviteAchievedReward { index = first, requiredAchievedCount = 0 };
		reached.rewards.Add(new ItemAmount { itemId = GiftItemId, amount = 3 });
		InviteAchievedReward notReached = new InviteAchievedReward { index = first + 1, requiredAchievedCount = 1 };
		notReached.rewards.Add(new ItemAmount { itemId = GiftItemId, amount = 3 });
		Server.inviteGoals.Add(reached);
		Server.inviteGoals.Add(notReached);
		Send<GetInviteInfoPacketRes>(cb => homepage.GetInviteInfo(cb));
		InviteAchievedReward shown = homepage.InviteCountAchievedRewardList.First(x => x.index == first);
		InviteAchievedReward shownNotReached = homepage.InviteCountAchievedRewardList.First(x => x.index == first + 1);
		int gifts = TeldatiaModuleManager.dataModule.bagService.FindByItemId(GiftItemId).amount;

		Assert.Equal(-5, Send<GetInviteAchievedRewardPacketRes>(cb => homepage.GetInvitedCountReward(shownNotReached, cb)).errorCode);
		Assert.Equal(0, shownNotReached.rewardState);
		Assert.Equal(0, Send<GetInviteAchievedRewardPacketRes>(cb => homepage.GetInvitedCountReward(shown, cb)).errorCode);
		Assert.Equal(1, shown.rewardState);
		Assert.Equal(gifts + 3, TeldatiaModuleManager.dataModule.bagService.FindByItemId(GiftItemId).amount);
		Assert.Equal(-6, Send<GetInviteAchievedRewardPacketRes>(cb => homepage.GetInvitedCountReward(shown, cb)).errorCode);
		Assert.Equal(gifts + 3, TeldatiaModuleManager.dataModule.bagService.FindByItemId(GiftItemId).amount);
	}

	// Job 19: binding the Facebook account for its rewards needs the account signed in; the sign-in stand-in
	// reports none, so the server refuses the binding.
	[Fact]
	public void AnAccountNotSignedInIsNotBound()
	{
		Assert.Equal(-460102, Send<CommunityBindingAccountPacketRes>(cb => TeldatiaModuleManager.dataModule.friendService.RegisterFacebook(cb)).errorCode);
	}

	// Job 19: find a player and invite him, accept another's invitation, send and take gifts, delete the friend.
	// Other players are the server's public lists, as the invite codes above.
	private int[] FriendIds()
	{
		return Send<FriendGetListPacketRes>(cb => View.SendPacketToServer(new FriendGetListPacket(), cb)).friends.Select(x => x.id).ToArray();
	}

	private int Confirm(int id, int type)
	{
		return Send<ConfirmInvitePacketRes>(cb => View.SendPacketToServer(new ConfirmInvitePacket { id = id, type = type }, cb)).errorCode;
	}

	private int Delete(int id)
	{
		return Send<DeleteFriendPacketRes>(cb => View.SendPacketToServer(new DeleteFriendPacket { id = id }, cb)).errorCode;
	}

	private int SendGift(int id)
	{
		return Send<SendGiftToFriendPacketRes>(cb => View.SendPacketToServer(new SendGiftToFriendPacket { id = id }, cb)).errorCode;
	}

	[Fact]
	public void APlayerIsFoundInvitedBefriendedGiftedAndDeleted()
	{
		Server.friendPlayers.Add(new Friend { id = 7001, name = "Searchable" });
		Server.friendInvitations.Add(new Friend { id = 7002, name = "Inviter" });
		SearchFriendPacketRes found = Send<SearchFriendPacketRes>(cb => View.SendPacketToServer(new SearchFriendPacket { keyword = "Searcha", type = 0 }, cb));
		Assert.Equal(new[] { 7001 }, found.friendList.Select(x => x.id));
		Assert.Equal(0, Send<InviteFriendPacketRes>(cb => View.SendPacketToServer(new InviteFriendPacket { id = 7001 }, cb)).errorCode);
		Assert.Equal(-5, Send<InviteFriendPacketRes>(cb => View.SendPacketToServer(new InviteFriendPacket { id = 7001 }, cb)).errorCode);

		Assert.Equal(0, Confirm(7002, 1));
		Assert.Contains(7002, FriendIds());
		Assert.Equal(-2, Confirm(7002, 1));
		Assert.Equal(0, SendGift(7002));
		Assert.Equal(-3, SendGift(7002));
		Server.ReceiveGiftFromFriend(7002);
		Assert.Contains(7002, Send<FriendGetListPacketRes>(cb => View.SendPacketToServer(new FriendGetListPacket(), cb)).giftList);
		Assert.Equal(0, Send<ReceiveFriendGiftPacketRes>(cb => View.SendPacketToServer(new ReceiveFriendGiftPacket { id = 7002 }, cb)).errorCode);
		Assert.Equal(-1, Send<ReceiveFriendGiftPacketRes>(cb => View.SendPacketToServer(new ReceiveFriendGiftPacket { id = 7002 }, cb)).errorCode);

		Assert.Equal(0, Delete(7002));
		Assert.DoesNotContain(7002, FriendIds());
		Assert.Equal(-2, Delete(7002));
		Assert.Equal(-2, SendGift(7002));
	}

	// A full list refuses accepting and inviting but not rejecting; sending to all skips who got a gift today.
	[Fact]
	public void AFullListTakesNoFriendAndSendingToAllSkipsTodaysGifts()
	{
		int limit = TeldatiaModuleManager.dataModule.playerService.FriendsLimit;
		int id = 7100;
		while (FriendIds().Length < limit)
		{
			Server.friendInvitations.Add(new Friend { id = ++id, name = "F" + id });
			Assert.Equal(0, Confirm(id, 1));
		}
		Assert.Equal(0, SendGift(id));
		FriendSendAllGiftPacketRes all = Send<FriendSendAllGiftPacketRes>(cb => View.SendPacketToServer(new FriendSendAllGiftPacket(), cb));
		Assert.DoesNotContain((long)id, all.sendIds);
		Assert.Equal(limit - 1, all.sendIds.Count);

		Server.friendInvitations.Add(new Friend { id = 7099, name = "Late" });
		Server.friendPlayers.Add(new Friend { id = 7098, name = "Other" });
		Assert.Equal(-4, Confirm(7099, 1));
		Assert.Equal(-3, Send<InviteFriendPacketRes>(cb => View.SendPacketToServer(new InviteFriendPacket { id = 7098 }, cb)).errorCode);
		Assert.Equal(limit, FriendIds().Length);
		Assert.Equal(0, Confirm(7099, 0));
		Assert.Equal(-2, Confirm(7099, 1));

		foreach (int friend in FriendIds().Where(x => x > 7100))
		{
			Assert.Equal(0, Delete(friend));
		}
	}

	// Job 19 through the friend screen (FriendSystemUI, opened as the home page opens it): another player's
	// invitation and gift and the answer to this player's invite come as the broadcasts FriendService listens to;
	// accepting, inviting, sending and taking a gift act on the friends the server keeps, which the list shows;
	// a player's card is answered.
	private T Open<T>() where T : UnityEngine.MonoBehaviour
	{
		if (!(ViewManager.Inst.CurrentView is FriendSystemUIControl))
		{
			TeldatiaModuleManager.guiModule.ChangeViewToFriendSystem();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is FriendSystemUIControl, 1200));
		}
		return ViewManager.Inst.CurrentView.GetComponentInChildren<T>(true);
	}

	[Fact]
	public void TheFriendScreenListsTheFriendsTheServerKeeps()
	{
		IFriendService friendService = TeldatiaModuleManager.dataModule.friendService;
		Server.ReceiveFriendInvitation(new Friend { id = 7201, name = "Asker", partnerId = -1 });
		Assert.True(game.RunUntil(() => friendService.InviteMeFriends.Any(x => x.id == 7201)));
		Open<FriendInvitationController>().SendConfirmInvitePacket(7201, true);
		Assert.True(game.RunUntil(() => friendService.GetMyFriendDataByIDX(7201) != null));
		Assert.DoesNotContain(friendService.InviteMeFriends, x => x.id == 7201);

		Server.friendPlayers.Add(new Friend { id = 7202, name = "Asked" });
		Open<SearchFriendController>().SendInviteFriendPacket(new Friend { id = 7202, name = "Asked" });
		Assert.True(game.RunUntil(() => friendService.CheckIsThisFriendInviting(7202)));
		Assert.True(Server.AnswerFriendInvite(7202, true));
		Assert.True(game.RunUntil(() => friendService.GetMyFriendDataByIDX(7202) != null));
		Assert.Contains(7202, FriendIds());
		FriendListController list = Open<FriendListController>();
		((FriendSystemUIControl)ViewManager.Inst.CurrentView).OnFriendListClick();
		Assert.Equal(new[] { 7201, 7202 }, list.GetComponentsInChildren<SingleFriendUIControl>(true).Select(x => x.FRIEND_IDX).OrderBy(x => x));

		int sent = TeldatiaModuleManager.dataModule.playerService.SendGiftCount;
		list.SendGiftToFriendPacket(7201);
		Assert.True(game.RunUntil(() => friendService.GetMyFriendDataByIDX(7201).isSend == 1));
		Assert.Equal(sent + 1, TeldatiaModuleManager.dataModule.playerService.SendGiftCount);

		int points = TeldatiaModuleManager.dataModule.playerService.FriendPoint;
		Server.ReceiveGiftFromFriend(7201);
		Assert.True(game.RunUntil(() => friendService.GiftFriendIDXs.Contains(7201)));
		Open<ReceiveFriendGiftController>().SendReceiveFriendGiftPacket(7201);
		Assert.True(game.RunUntil(() => !friendService.GiftFriendIDXs.Contains(7201)));
		Assert.Equal(points + 10, TeldatiaModuleManager.dataModule.playerService.FriendPoint);

		GetPlayerTeamInfoPacketRes card = Send<GetPlayerTeamInfoPacketRes>(cb => View.SendPacketToServer(new GetPlayerTeamInfoPacket { playerId = 7202 }, cb));
		Assert.Equal("Asked", card.playerInfo.name);
		Assert.Equal(2, card.playerInfo.status);

		Server.DeletedByFriend(7202);
		Server.DeletedByFriend(7201);
		Assert.True(game.RunUntil(() => friendService.Friends.Count == 0));
		Assert.Equal(-2, Delete(7201));
	}
}
