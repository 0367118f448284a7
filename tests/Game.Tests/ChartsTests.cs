using System.Collections;
using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

/// <summary>
/// The charts activities (job 32), from ChartsSystem as GUIModule opens it: the operators' activity
/// (Resources/VirtualServer/Operations) shows its row, whose buttons open its exchanges, its ranking and its rank
/// rewards; a global exchange's button takes its reward once the global contribution reaches it; a personal exchange's spends the contribution the player's draws earned, and one beyond what is left is
/// refused.
/// </summary>
[Collection("Game")]
public class ChartsTests
{
	private const long ActivityId = 9421;

	private readonly GameSession game;
	private readonly ChartsService chartsService;

	public ChartsTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		chartsService = (ChartsService)TeldatiaModuleManager.dataModule.chartsService;
	}

	private static VirtualServer Server
	{
		get { return (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network; }
	}

	/// <summary>Opens the charts screen by the game's call, with the player's contribution as his draws left it; the activity's row.</summary>
	private ChartsActivityObject OpenCharts(int contribution)
	{
		VirtualServer.ChartsActivity activity = Server.chartsActivities.First(x => x.detail.activityId == ActivityId);
		activity.myContribution = activity.myRemainContribution = contribution;
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToChartsSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView != before && ViewManager.Inst.CurrentView is ChartsSystem && ChartsSystem.IsInitEnd && ViewManager.Inst.CurrentView.gameObject.activeInHierarchy
			&& Row() != null, 1200));
		EngineLoop.RunFrames(10);
		Assert.True(ViewManager.Inst.CurrentView.gameObject.activeInHierarchy);
		return Row();
	}

	private static ChartsActivityObject Row()
	{
		return ViewManager.Inst.CurrentView.GetComponentsInChildren<ChartsActivityObject>()
			.FirstOrDefault(x => x.ChartsActivityDetail != null && x.ChartsActivityDetail.activityId == ActivityId);
	}

	private static T[] Shown<T>() where T : Component
	{
		return ViewManager.Inst.CurrentView.GetComponentsInChildren<T>();
	}

	[Fact]
	public void TheActivitysRowOpensItsExchangesRankingAndRankRewards()
	{
		VirtualServer.ChartsActivity activity = Server.chartsActivities.First(x => x.detail.activityId == ActivityId);
		activity.globalContribution = 1000;
		ChartsActivityObject row = OpenCharts(50);

		GameSession.Tap(row, "PersonalExchangeButton");
		Assert.True(game.RunUntil(() => Shown<ChartsPersonalExchangeObject>().Length == 1));
		// The back button returns to the activity list.
		GameSession.Tap(ViewManager.Inst.CurrentView, "BackButton");
		Assert.Empty(Shown<ChartsPersonalExchangeObject>());
		GameSession.Tap(row, "GlobalExchangeButton");
		Assert.True(game.RunUntil(() => Shown<ChartsGlobalExchangeObject>().Length == 1));
		// The global contribution reached the reward's 1000: its button takes it.
		GameSession.Tap(Shown<ChartsGlobalExchangeObject>().Single(), "getRewardButton");
		Assert.True(game.RunUntil(() => activity.globalExchanges[0].alreadyExchangeTimes == 1 && Object.FindObjectOfType<RewardWindow>() != null));
		Object.FindObjectOfType<RewardWindow>().OnClose();
		GameSession.Tap(ViewManager.Inst.CurrentView, "BackButton");
		GameSession.Tap(row, "ChartsButton");
		Assert.True(game.RunUntil(() => Shown<ChartsGlobalPlayerInfoObject>().Length == 1));
		// A ranking row's leader icon shows that player's card: here the player's own.
		GameSession.Tap(Shown<ChartsGlobalPlayerInfoObject>().Single(), "LeaderIconButton");
		string name = TeldatiaModuleManager.dataModule.playerService.Nickname;
		Assert.True(game.RunUntil(() => Object.FindObjectOfType<FriendInfoWindow>() is FriendInfoWindow card && card.GetComponentsInChildren<UILabel>().Any(x => x.text == name)));
		Assert.NotEmpty(name);
		FriendInfoWindow.Close();

		GameSession.Tap(Shown<ChartsGlobalPlayerInfoView>().Single(), "RankingBonusButton");
		Assert.True(game.RunUntil(() => Shown<ChartsRewardInfo>().Length == 2));
		// The home button goes back to the home page.
		GameSession.Tap(ViewManager.Inst.CurrentView, "HomeButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));
	}

	[Fact]
	public void AnExchangeSpendsContributionAndOneBeyondWhatIsLeftIsRefused()
	{
		ChartsActivityObject row = OpenCharts(150);
		GameSession.Tap(row, "PersonalExchangeButton");
		Assert.True(game.RunUntil(() => Shown<ChartsPersonalExchangeObject>().Length == 1));
		ChartsPersonalExchangeObject exchange = Shown<ChartsPersonalExchangeObject>().Single();
		Pack held = TeldatiaModuleManager.dataModule.bagService.FindByItemId(1701000002);
		int amount = held == null ? 0 : held.amount;

		GameSession.Tap(exchange, "exchangeButton");
		Assert.True(game.RunUntil(() => Object.FindObjectOfType<CostWindow>() != null));
		GameSession.Tap(Object.FindObjectOfType<CostWindow>(), "ConfirmButton");

		Assert.True(game.RunUntil(() => chartsService.GetRemainContribution(ActivityId) == 50 && Object.FindObjectOfType<RewardWindow>() != null));
		Assert.Equal(amount + 1, TeldatiaModuleManager.dataModule.bagService.FindByItemId(1701000002).amount);

		// 50 left of the 100 it costs: the screen tells so, and nothing is asked or spent.
		Object.FindObjectOfType<RewardWindow>().OnClose();
		GameSession.Tap(exchange, "exchangeButton");
		string inadequate = "貢獻度不足，無法兌換。";
		Assert.True(game.RunUntil(() => Object.FindObjectsOfType<MessageWindow>().Any(x => x.GetComponentsInChildren<UILabel>().Any(l => l.text == inadequate))));
		EngineLoop.RunFrames(30);
		Assert.Null(Object.FindObjectOfType<CostWindow>());
		Assert.Equal(50, chartsService.GetRemainContribution(ActivityId));
		Assert.Equal(50, Server.chartsActivities.First(x => x.detail.activityId == ActivityId).myRemainContribution);

		// Back on the list, the row's system button goes to the system the activity counts (the kacha's).
		foreach (MessageWindow message in Object.FindObjectsOfType<MessageWindow>()) GameSession.Confirm(message);
		GameSession.Tap(ViewManager.Inst.CurrentView, "BackButton");
		GameSession.Tap(row, "ChangeSystemButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is KachaSystem, 1200));
	}

	// The operators close the second activity while the screen lists it: the ranking its row's button asks for is
	// refused, which the screen tells, and the ranking shows no rows.
	[Fact]
	public void ARankingTheServerRefusesShowsNoRows()
	{
		VirtualServer.ChartsActivity closed = Server.chartsActivities.First(x => x.detail.activityId == 9422);
		OpenCharts(0);
		ChartsActivityObject row = Shown<ChartsActivityObject>().Single(x => x.ChartsActivityDetail != null && x.ChartsActivityDetail.activityId == 9422);
		Server.chartsActivities.Remove(closed);
		try
		{
			GameSession.Tap(row, "ChartsButton");
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<MessageWindow>() != null
				&& !Shown<ChartsGlobalPlayerInfoView>().Single().GetComponentInChildren<TeldatiaWrapContent>(true).gameObject.activeSelf));
		}
		finally
		{
			Server.chartsActivities.Add(closed);
		}
		foreach (MessageWindow message in Object.FindObjectsOfType<MessageWindow>()) GameSession.Confirm(message);
	}

	// An ended activity's rank reward comes by mail once, as the home page's ChartsGetRankRewardCounterManager claims it
	// when the home page opens after the activity's time is up, and is refused when asked again.
	[Fact]
	public void AnEndedActivityPaysItsRankRewardOnce()
	{
		var timeModule = TeldatiaModuleManager.timeModule;
		var ended = new VirtualServer.ChartsActivity { myContribution = 50 };
		ended.detail.activityId = 3202;
		ended.detail.title = "Ended";
		ended.detail.startTime = timeModule.ConvertToServerTime(timeModule.Now.AddDays(-2));
		ended.detail.endTime = timeModule.ConvertToServerTime(timeModule.Now.AddHours(-1));
		ended.rankRewards.Add(new ChartsRankReward { startRank = 1, endRank = 1, rewards = { new ItemAmount { itemId = 1700000002, amount = 30 } } });
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView));
		// The operators' change: the server tells the client that its activities changed.
		Server.chartsActivities.Add(ended);
		Server.AddPacket(new ChartsRefreshActivityPacketBc());
		Assert.True(game.RunUntil(() => ended.rankRewardTaken));
		MailManager mail = MailTests.OpenMailbox(game);
		mail.SendAskNewMailListPacket();
		Assert.True(game.RunUntil(() => mail.MailList != null && mail.MailList.Any(x => x.title == "Ended" && x.attachments.Any(a => a.itemId == 1700000002 && a.amount == 30))));

		ChartsGetRankRewardPacketRes again = null;
		View.SendPacketToServer<ChartsGetRankRewardPacketRes>(new ChartsGetRankRewardPacket { activityId = 3202 }, x => again = x);
		Assert.True(game.RunUntil(() => again != null));
		Assert.Equal(-281303, again.errorCode);
	}
}
