using System.Linq;
using Packet;
using Xunit;

// Job 23, Arena: the arena info ArenaView loads first (ArenaService.GetArenaInfo), the rivals it lists
// (GetEnemyList) and the fight BattleAdjustSystem starts against one of them (StartFight), which costs one
// arena point, through NetworkModule to VirtualServer and back.
[Collection("Game")]
public class ArenaTests : System.IDisposable
{
	private readonly GameSession game;
	private readonly long clockMoved;

	public ArenaTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		// The day's no-fight hours (ArenaData 150000, 23:55-23:59, outside the season's 150001) refuse fights: then the
		// tests play a while before.
		var time = TeldatiaModuleManager.timeModule;
		ArenaData[] stages = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaData>();
		if (stages.First(x => x.id == 150000).time.IsOpening() || !stages.First(x => x.id == 150001).time.IsOpening())
		{
			clockMoved = 10 * 60000L;
			time.SetServerTime(time.ConvertToServerTime(time.Now) - clockMoved);
		}
	}

	public void Dispose()
	{
		var time = TeldatiaModuleManager.timeModule;
		time.SetServerTime(time.ConvertToServerTime(time.Now) + clockMoved);
	}

	private static ArenaService Arena
	{
		get { return (ArenaService)TeldatiaModuleManager.dataModule.arenaService; }
	}

	private static int ArenaPoints
	{
		get { return TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.PVP_COIN).amount; }
	}

	private ChartsPlayerInfo FirstRival()
	{
		object info = null;
		Arena.GetArenaInfo(x => info = x);
		Assert.True(game.RunUntil(() => info != null));
		object list = null;
		Arena.GetEnemyList(x => list = x);
		Assert.True(game.RunUntil(() => list != null));
		var res = (ArenaGetMatchListPacketRes)list;
		Assert.Equal(0, res.errorCode);
		Assert.NotEmpty(res.matchTeamList);
		return res.matchTeamList[0];
	}

	// Sends the fight; returns the battle id (positive) or the error code.
	private int StartFight(ChartsPlayerInfo rival)
	{
		Arena.SelectRivalPlayerId = rival.id;
		Arena.SetupAttackTeam(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
		int before = ArenaPoints;
		var previous = Arena.FightResponce;
		Arena.StartFight(new System.Collections.Generic.List<long>());
		Assert.True(game.RunUntil(() => ArenaPoints != before || Arena.FightResponce != previous));
		return Arena.FightResponce != previous ? Arena.FightResponce.errorCode : 1;
	}

	[Fact]
	public void AFightCostsOneArenaPointAndWithNoneLeftIsRefused()
	{
		ChartsPlayerInfo rival = FirstRival();
		int points = ArenaPoints;
		Assert.True(points >= 1);
		while (ArenaPoints > 0)
		{
			int before = ArenaPoints;
			Assert.True(StartFight(rival) > 0);
			Assert.Equal(before - 1, ArenaPoints);
			// The fight's answer opens the arena on its battle, ArenaView's child ArenaBattleNew.
			Assert.True(game.RunUntil(() => ArenaView.Inst != null && ArenaView.Inst.ArenaBattlePage.gameObject.activeInHierarchy));
			rival = FirstRival();
		}

		Assert.Equal(-160002, StartFight(rival));
		Assert.Equal(0, ArenaPoints);
	}

	// ArenaTop's paid refresh costs ARENA_REFRESH_COST of ARENA_REFRESH_COST_TYPE, refused (by the view's check and
	// by the server) with too few; the class the rank points place the player in is known (ArenaClassScoreData).
	[Fact]
	public void APaidRefreshCostsItsPriceAndTheClassIsKnown()
	{
		FirstRival();
		Assert.NotNull(Arena.GetNowClassData().className);
		ItemAmount price = Arena.GetRefreshNeedItem();
		Assert.Equal(20, price.amount);
		var bag = TeldatiaModuleManager.dataModule.bagService;
		int held = bag.FindByItemId(price.itemId).amount;
		object refreshed = null;
		Assert.True(Arena.GetNewEnemyList(x => refreshed = x));
		Assert.True(game.RunUntil(() => refreshed != null));
		Assert.Equal(held - 20, bag.FindByItemId(price.itemId).amount);

		int spare = bag.FindByItemId(price.itemId).amount - 10;
		bag.RemoveItemByItemId(price.itemId, spare);
		try
		{
			Assert.False(Arena.GetNewEnemyList(x => { }));
			ArenaRefreshMatchListPacketRes refused = null;
			View.SendPacketToServer<ArenaRefreshMatchListPacketRes>(new ArenaRefreshMatchListPacket { free = 1 }, x => refused = x);
			Assert.True(game.RunUntil(() => refused != null));
			Assert.Equal(-160005, refused.errorCode);
			Assert.Equal(10, bag.FindByItemId(price.itemId).amount);
		}
		finally
		{
			bag.AddItem(price.itemId, spare);
		}
	}

	// ArenaView (opened as the home page opens it) shows the open stage (ArenaData): the season's, then at the day's
	// end the no-fight stage; once it changed, the home button claims the ended season's ranking reward, whose items
	// (ArenaRankRewardData of the player's ranking, honor coins among them) come by mail, once.
	[Fact]
	public void AnEndedSeasonsRankingRewardComesByMailOnce()
	{
		var time = TeldatiaModuleManager.timeModule;
		long before = time.ConvertToServerTime(time.Now);
		System.DateTime today = time.Now;
		try
		{
			time.SetServerTime(time.ConvertToServerTime(today.Date.AddHours(23.9)));
			OpenArenaAndGoHome(150001);
			time.SetServerTime(time.ConvertToServerTime(today.Date.AddHours(23.95)));
			OpenArenaAndGoHome(150000);
			ArenaRankRewardData row = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaData>().First(x => x.id == 150001).rankRewardGroup
				.First(x => x.rankStart <= Arena.NowRanking && Arena.NowRanking <= x.rankEnd);
			MailManager mail = MailTests.OpenMailbox(game);
			mail.SendAskNewMailListPacket();
			Assert.True(game.RunUntil(() => mail.MailList != null && mail.MailList.Any(x => x.title == "競技場排名獎勵")));
			Assert.Equal(row.itemGroup.Select(x => x.item.id + "x" + x.amount), mail.MailList.Single(x => x.title == "競技場排名獎勵").attachments.Select(x => x.itemId + "x" + x.amount));
			// Honor coins among them, which the mail's receipt puts in the bag.
			int honor = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.HONOR_COIN).amount;
			ReceiveMailAttachmentPacketRes received = null;
			mail.SendReceiveAttachmentPacket(mail.MailList.Single(x => x.title == "競技場排名獎勵"), x => received = x);
			Assert.True(game.RunUntil(() => received != null));
			Assert.Equal(honor + row.itemGroup.Single(x => x.item.id == Constants.ItemId.HONOR_COIN).amount, TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.HONOR_COIN).amount);

			game.Send<ArenaGetRankingRewardPacketRes>(new ArenaGetRankingRewardPacket { activityId = 150001 });
			Assert.DoesNotContain(game.Send<MailListPacketRes>(new MailListPacket { systemState = 1 }).mails, x => x.title == "競技場排名獎勵");
		}
		finally
		{
			time.SetServerTime(before);
		}
	}

	// A stage's daily hours may be open on a side ("-1", IntervalData): the season's from the day's start, the
	// no-fight hours to the day's end. The season still ends at 23:55, opens next at midnight, and the no-fight hours
	// end at the day's last second.
	[Fact]
	public void HoursOpenFromTheDaysStartOrToItsEndKeepTheirTimes()
	{
		ArenaData[] stages = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaData>();
		IntervalData season = stages.First(x => x.id == 150001).time[0], noFight = stages.First(x => x.id == 150000).time[0];
		string seasonStart = season.startTime, noFightEnd = noFight.endTime;
		season.startTime = noFight.endTime = "-1";
		try
		{
			// The arena's info taken anew, as on its opening after the home button, sets the stage open now.
			Arena.ClearData();
			object info = null;
			Arena.GetArenaInfo(x => info = x);
			Assert.True(game.RunUntil(() => info != null));
			System.DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
			Assert.Equal(today.AddHours(23).AddMinutes(55), Arena.GetFinishedTime());
			Assert.Equal(today.AddDays(1), Arena.GetNextStartTime());
			Assert.Equal(today.AddDays(1).AddSeconds(-1), Arena.GetStartTime());
		}
		finally
		{
			season.startTime = seasonStart;
			noFight.endTime = noFightEnd;
		}
	}

	// ArenaTop's four buttons show the System view's pages, each its content, and back (View.Prev) returns to the top:
	// the hall of fame (the server's top ten), the player's own record, the class rewards (ArenaClassRewardData of the
	// class a button picks, ClassFour's: the second) and the ranking rewards (a row each ArenaRankRewardData of the stage);
	// and its store button, the arena's store. Its countdown shows the time left to the day's settlement (23:55).
	[Fact]
	public void ArenaTopsButtonsShowTheirPages()
	{
		var time = TeldatiaModuleManager.timeModule;
		System.Func<string> left = () => { System.TimeSpan t = time.Now.Date.AddHours(23).AddMinutes(55) - time.Now; return t.Hours + "小時" + t.Minutes + "分"; };
		string early = left();
		TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is ArenaView, 1200));
		UnityEngine.EngineLoop.RunFrames(30);
		ArenaTop top = ArenaView.Inst.ArenaStartPage;
		Assert.Contains(top.CountDownDay.text + top.CountDownHour.text, new[] { early, left() });
		ArenaSystem system = ViewManager.Inst.CurrentView.GetComponentInChildren<ArenaSystem>(true);

		GameSession.Tap(top, "RankingListButton");
		var topTen = game.Send<ArenaGetRankingListPacketRes>(new ArenaGetRankingListPacket()).playerBasicInfo.Select(x => x.nickname);
		Assert.True(game.RunUntil(() => system.TopTenList.GetComponentsInChildren<RivalItem>().Select(x => x.PlayerName.text).SequenceEqual(topTen)));
		// Its class button shows the class rewards in its place.
		GameSession.Tap(system.TopTenList.transform, "ClassTypeInfoButton");
		Assert.True(system.RewardList.activeSelf && !system.TopTenList.activeSelf);
		View.Prev();
		View.Prev();
		Assert.False(system.gameObject.activeSelf);

		GameSession.Tap(top, "MyRankInfoButton");
		string name = TeldatiaModuleManager.dataModule.playerService.Nickname;
		Assert.True(game.RunUntil(() => system.ViewMyRecordPage.GetComponentsInChildren<UILabel>().Any(x => x.text == name)));
		View.Prev();

		GameSession.Tap(top, "ClassTypeInfoButton");
		UnityEngine.EngineLoop.RunFrames(5);
		GameSession.Tap(system.RewardList.transform, "ClassFour");
		Assert.Equal(new[] { 1700000002L, 1700000001L }, system.RewardList.GetComponentsInChildren<ItemObject>().Select(x => x.ItemData.id));
		Assert.Subset(system.RewardList.GetComponentsInChildren<UILabel>().Select(x => x.text).ToHashSet(), new System.Collections.Generic.HashSet<string> { "30", "200" });
		View.Prev();

		GameSession.Tap(top, "RankingInfoButton");
		UnityEngine.EngineLoop.RunFrames(5);
		Assert.Equal(new[] { "1", "2～10", "11～999999" }, system.RankingInfoList.GetComponentsInChildren<ArenaRankBonusItem>().Select(x => x.rankRange.text));
		View.Prev();
		Assert.False(system.gameObject.activeSelf);

		// The store opens the arena's store, whose goods sell for honor coins.
		GameSession.Tap(top, "StoreButton");
		Store store = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is StoreSystem && (store = TeldatiaModuleManager.dataModule.storeService.GetStore(Store.StoreType.Arena)) != null
			&& ViewManager.Inst.CurrentView.GetComponentsInChildren<StoreGoodsObject>().Length == 2, 1200));
		Assert.All(TeldatiaModuleManager.dataModule.storeService.GetGoodsPacket(store).storeGoodsList, x => Assert.Equal(Constants.ItemId.HONOR_COIN, x.useMoney));
	}

	// The class rewards (ArenaClassBonusNew) open on the player's own class; each of the seven tabs lists its
	// class's ArenaClassRewardData of the stage: the fixed reward, then the random ones.
	[Fact]
	public void EveryClassTabListsItsRewardsTheOwnFirst()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is ArenaView, 1200));
		UnityEngine.EngineLoop.RunFrames(30);
		UnityEngine.GameObject bonus = ViewManager.Inst.CurrentView.GetComponentInChildren<ArenaSystem>(true).RewardList;
		GameSession.Tap(ArenaView.Inst.ArenaStartPage, "ClassTypeInfoButton");
		UnityEngine.EngineLoop.RunFrames(5);
		System.Func<long, string[]> rewards = classType =>
		{
			var rows = Arena.FindNowStage().rewardGroup.Where(x => x.classType == classType).Reverse().ToList();
			return rows.Where(x => x.type == 1).Take(1).Concat(rows.Where(x => x.type != 1)).Select(x => x.item.id + "x" + x.amount).ToArray();
		};
		System.Func<string[]> shown = () => bonus.GetComponentsInChildren<ItemObject>().Select(x => x.ItemData.id + "x" + x.GetComponentInChildren<UILabel>(true).text).ToArray();
		long own = Arena.GetNowClassData().classType;
		Assert.Equal(rewards(own), shown());

		var tabs = new[] { "ClassSpecial", "ClassOne", "ClassTwo", "ClassThree", "ClassFour", "ClassFive", "ClassSix" };
		var classes = new long[] { 100, 5, 4, 3, 2, 1, 0 };
		for (int i = 0; i < tabs.Length; i++)
		{
			GameSession.Tap(bonus.transform, tabs[i]);
			Assert.NotEmpty(rewards(classes[i]));
			Assert.Equal(rewards(classes[i]), shown());
		}
		View.Prev();
	}

	private void OpenArenaAndGoHome(int stage)
	{
		TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is ArenaView && Arena.FindNowStage()?.id == stage, 1200));
		UnityEngine.EngineLoop.RunFrames(30);
		// The arena's home button (on its system pages, as the ranking list shows them), which drops the arena's data.
		GameSession.Tap(ArenaView.Inst.ArenaStartPage, "RankingListButton");
		GameSession.Tap(ViewManager.Inst.CurrentView.GetComponentInChildren<ArenaSystem>(true), "HomeButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));
	}

	// ArenaTop's team slots (PartnerInfos, SetNameAndStar) show each attack team member's name, level and stars; the
	// team edit of the fight's battle adjust (the top's fight, a rival's fight, the edit button) takes the first member
	// out and fills the team with others, and back on the top (the battle adjust's and the rival list's back) the slots
	// show the new team.
	[Fact]
	public void ArenaTopShowsItsTeamsNamesAndFollowsATeamChange()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is ArenaView, 1200));
		UnityEngine.EngineLoop.RunFrames(30);
		AssertTeamShown();
		long[] before = Arena.GetAttackTeamIds();

		// The player's tap on the arena scene's door (ArenaTopSceneRoot.EnterCollider, whose tap ArenaTop.CreateFightEvent makes its fight).
		TeldatiaModuleManager.fingerGesturesModule.tapRecognizer1.Raise(new TapGesture { Selection = ArenaTopSceneRoot.Inst.EnterCollider });
		ArenaRivalList list = null;
		Assert.True(game.RunUntil(() => (list = UnityEngine.Object.FindObjectOfType<ArenaRivalList>()) != null && Arena.GetRivalInfo(0) != null));
		UnityEngine.EngineLoop.RunFrames(30);
		// A rival's leader icon shows his card.
		GameSession.Tap(list.RivalItems[0], "LeaderIconButton");
		string rival = list.RivalItems[0].PlayerName.text;
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<FriendInfoWindow>() is FriendInfoWindow card && card.GetComponentsInChildren<UILabel>().Any(x => x.text == rival)));
		Assert.NotEmpty(rival);
		FriendInfoWindow.Close();
		GameSession.Tap(list.RivalItems[0], "FightButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		UnityEngine.EngineLoop.RunFrames(60);
		View adjust = ViewManager.Inst.CurrentView;
		GameSession.Tap(adjust, "editTeamButton");
		EditTeamUI edit = adjust.GetComponentInChildren<EditTeamUI>();
		GameSession.Tap(edit.GetComponentsInChildren<SingleTeamMember>().First(), "teamMemberButton");
		long[] joined = edit.GetComponentsInChildren<SingleJoinPartner>().Select(x => x.PARTNER.id).Where(x => !before.Contains(x)).Take(3).ToArray();
		foreach (SingleJoinPartner row in edit.GetComponentsInChildren<SingleJoinPartner>().Where(x => joined.Contains(x.PARTNER.id)))
		{
			GameSession.Tap(row, "partnerButton");
		}
		GameSession.Tap(edit, "confirmEditButton");
		Assert.DoesNotContain(-1L, Arena.GetAttackTeamIds());
		Assert.Contains(joined[0], Arena.GetAttackTeamIds());

		GameSession.Tap(adjust, "backButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is ArenaView, 1200));
		UnityEngine.EngineLoop.RunFrames(30);
		View.Prev();
		UnityEngine.EngineLoop.RunFrames(30);
		AssertTeamShown();
	}

	/// <summary>The name, level and stars over each attack team member on the arena top, blank for an empty place.</summary>
	private void AssertTeamShown()
	{
		long[] team = Arena.GetAttackTeamIds();
		UnityEngine.GameObject[] infos = ArenaView.Inst.ArenaStartPage.PartnerInfos;
		for (int i = 0; i < team.Length; i++)
		{
			Partner member = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(team[i]);
			Assert.True(infos[i].activeInHierarchy);
			UILabel[] labels = infos[i].GetComponentsInChildren<UILabel>();
			Assert.Equal(member == null ? new[] { "", "" } : new[] { member.detail.name, "Lv." + member.lv }, new[] { "partnerName", "partnerLv" }.Select(x => labels.Single(l => l.name == x).text));
			Assert.Equal(member == null ? 0 : member.starRank, infos[i].GetComponentsInChildren<UnityEngine.Transform>().Count(x => x.name.StartsWith("starList")));
		}
	}
}
