using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;

/// <summary>
/// The charts activities (job 32): ChartsService fetches a running activity, the player's contribution and
/// the personal exchange list, and exchanges contribution for rewards, against the in-process server, on
/// which the test runs one activity as an operator would.
/// </summary>
[Collection("Game")]
public class ChartsTests
{
	private const long ActivityId = 3201;
	private const int CheapReward = 1;
	private const int DearReward = 2;

	private readonly GameSession game;
	private readonly ChartsService chartsService;

	public ChartsTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		chartsService = (ChartsService)TeldatiaModuleManager.dataModule.chartsService;
		RunActivity();
	}

	[Fact]
	public void AnExchangeSpendsContributionAndGivesTheReward()
	{
		int remain = chartsService.GetRemainContribution(ActivityId);
		Acquisition got = null;

		chartsService.ExchangePersonalReward(ActivityId, CheapReward, x => got = x);

		Assert.True(game.RunUntil(() => got != null));
		Assert.Equal(1701000002, got.packs.Single().itemId);
		Assert.Equal(remain - 100, chartsService.GetRemainContribution(ActivityId));
	}

	[Fact]
	public void AnExchangeBeyondTheContributionLeftIsRefused()
	{
		int remain = chartsService.GetRemainContribution(ActivityId);
		Acquisition got = null;
		var hooks = ((NetworkModule)TeldatiaModuleManager.networkModule).network.GetAllHooks();
		int waiting = hooks.Count;

		chartsService.ExchangePersonalReward(ActivityId, DearReward, x => got = x);

		Assert.True(game.RunUntil(() => hooks.Count == waiting));
		Assert.Null(got);
		Assert.Equal(remain, chartsService.GetRemainContribution(ActivityId));
	}

	// The operators' activity (Resources/VirtualServer/Operations) runs on a new server; an ended activity's rank reward
	// comes by mail once (ChartsService claims it when the activity's time is up), and is refused when asked again.
	[Fact]
	public void TheShippedActivityRunsAndAnEndedOnePaysItsRankRewardOnce()
	{
		Assert.Contains(chartsService.GetChartsActivityDetail(), x => x.activityId == 9421);

		var server = (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network;
		var timeModule = TeldatiaModuleManager.timeModule;
		var ended = new VirtualServer.ChartsActivity { myContribution = 50 };
		ended.detail.activityId = 3202;
		ended.detail.title = "Ended";
		ended.detail.startTime = timeModule.ConvertToServerTime(timeModule.Now.AddDays(-2));
		ended.detail.endTime = timeModule.ConvertToServerTime(timeModule.Now.AddHours(-1));
		ended.rankRewards.Add(new ChartsRankReward { startRank = 1, endRank = 1, rewards = { new ItemAmount { itemId = 1700000002, amount = 30 } } });
		server.chartsActivities.Add(ended);

		bool done = false;
		ViewManager.Inst.StartCoroutine(Then(chartsService.ChartsTimeupGetRankReward(ViewManager.Inst, ended.detail), () => done = true));
		Assert.True(game.RunUntil(() => done));
		MailManager mail = MailManager.Instance ?? new UnityEngine.GameObject("MailWindow").AddComponent<MailManager>();
		mail.SendAskNewMailListPacket();
		Assert.True(game.RunUntil(() => mail.MailList != null && mail.MailList.Any(x => x.title == "Ended" && x.attachments.Any(a => a.itemId == 1700000002 && a.amount == 30))));

		ChartsGetRankRewardPacketRes again = null;
		View.SendPacketToServer<ChartsGetRankRewardPacketRes>(new ChartsGetRankRewardPacket { activityId = 3202 }, x => again = x);
		Assert.True(game.RunUntil(() => again != null));
		Assert.Equal(-281303, again.errorCode);
	}

	/// <summary>Runs the activity on the server once, then fetches it as ChartsSystem does.</summary>
	private void RunActivity()
	{
		var server = (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network;
		if (!server.chartsActivities.Any(x => x.detail.activityId == ActivityId))
		{
			var timeModule = TeldatiaModuleManager.timeModule;
			var activity = new VirtualServer.ChartsActivity
			{
				myContribution = 1000,
				myRemainContribution = 1000,
				globalContribution = 1000
			};
			activity.detail.activityId = ActivityId;
			activity.detail.startTime = timeModule.ConvertToServerTime(timeModule.Now.AddDays(-1));
			activity.detail.endTime = timeModule.ConvertToServerTime(timeModule.Now.AddDays(1));
			activity.personalExchanges.Add(Exchange(CheapReward, 100));
			activity.personalExchanges.Add(Exchange(DearReward, 1000000));
			server.chartsActivities.Add(activity);
		}
		bool done = false;
		ViewManager.Inst.StartCoroutine(Then(chartsService.UpdateData(), () => done = true));
		Assert.True(game.RunUntil(() => done));
		List<ChartsExchangeReward> exchanges = null;
		chartsService.GetPersonalExchangeList(ActivityId, x => exchanges = x);
		Assert.True(game.RunUntil(() => exchanges != null));
	}

	private static ChartsExchangeReward Exchange(int sid, int cost)
	{
		return new ChartsExchangeReward
		{
			reward = new Pack { id = sid, itemId = 1701000002, amount = 1 },
			requiredContribution = cost,
			maxExchangeTimes = -1
		};
	}

	private static IEnumerator Then(IEnumerator routine, System.Action done)
	{
		yield return ViewManager.Inst.StartCoroutine(routine);
		done();
	}
}
