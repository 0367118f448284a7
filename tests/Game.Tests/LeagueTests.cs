using System;
using System.Linq;
using Xunit;

// Job 21, League: the player's league as LeagueView reads it (LeagueService.GetInfoReady), the announcement
// an officer edits (SendEditAnnouncementPacket) and the daily worship (WorshipGoddess, as LeagueGoddessView
// sends it), each through NetworkModule to VirtualServer and back.
[Collection("Game")]
public class LeagueTests
{
	private readonly GameSession game;

	public LeagueTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		// VirtualServer keeps the leagues and the player's league day in PlayerPrefs between runs and reads
		// them on the first league request; without them it starts from the league the login announced, so
		// that every run finds the day's worship open.
		if (!startedNewLeagueDay)
		{
			UnityEngine.PlayerPrefs.DeleteKey("virtual_server_league");
			startedNewLeagueDay = true;
		}
	}

	private static bool startedNewLeagueDay;

	private static LeagueService League
	{
		get { return (LeagueService)TeldatiaModuleManager.dataModule.leagueService; }
	}

	private void GetInfo()
	{
		int? code = null;
		League.GetInfoReady(c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		Assert.Equal(0, code);
	}

	private bool EditAnnouncement(string text)
	{
		bool? ok = null;
		League.SendEditAnnouncementPacket(text, r => ok = r);
		Assert.True(game.RunUntil(() => ok != null));
		return ok.Value;
	}

	/// <summary>The league view, as the home page's league button opens it, once it shows the league's info.</summary>
	private LeagueView Open()
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToLeagueSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueView && ViewManager.Inst.CurrentView != before, 1200));
		LeagueView view = (LeagueView)ViewManager.Inst.CurrentView;
		Assert.True(game.RunUntil(() => view.LeagueName.text != string.Empty));
		return view;
	}

	// The management pane's announcement: its modify button, the text typed, the window's yes button.
	[Fact]
	public void TheAnnouncementEditedIsTheOneTheLeagueShows()
	{
		LeagueView view = Open();
		view.OnLeagueManagerClick();
		LeagueManagementView management = view.Management.GetComponent<LeagueManagementView>();
		string text = "MeetAtNine" + DateTime.Now.Ticks;
		GameSession.Tap(management, "MA_BtnModifyGameObject");
		management.GetComponentsInChildren<UIInput>(true).First(x => x.name == "Window_UIInputName").value = text;
		GameSession.Tap(management, "Window_BtnYesGameObject");
		Assert.True(game.RunUntil(() => League.Announcement == text));

		League.Announcement = string.Empty;
		GetInfo();
		Assert.Equal(text, League.Announcement);
	}

	[Fact]
	public void AnAnnouncementOverTheLengthLimitIsRefusedAndChangesNothing()
	{
		GetInfo();
		string before = League.Announcement;
		int max = (int)ParameterData.Find(ParameterEnum.LEAGUE_ANNOUNCEMENT_MAX_CHARACTER);

		Assert.False(EditAnnouncement(new string('a', max + 1)));
		GetInfo();

		Assert.Equal(before, League.Announcement);
	}

	// The worship button opens the goddess (LeagueGoddessView), whose worship takes its currency once a day.
	[Fact]
	public void WorshipCostsItsCurrencyOnceADay()
	{
		LeagueView view = Open();
		LeagueInvestmentData row = League.GetWorshipList()[0];
		var bag = TeldatiaModuleManager.dataModule.bagService;
		int coinBefore = bag.FindByItemId(row.useMoney.id).amount;
		int foundationBefore = League.Foundation;
		Assert.True(League.CanWorship());
		view.OnWorshipClick();
		LeagueGoddessView goddess = view.GetComponentInChildren<LeagueGoddessView>();
		goddess.OnWorshipClick(row.investmentNumber);
		Assert.True(game.RunUntil(() => !League.CanWorship()));
		Assert.Equal(coinBefore - row.cost, bag.FindByItemId(row.useMoney.id).amount);
		Assert.Equal(foundationBefore + row.gainLeagueFund, League.Foundation);

		goddess.OnWorshipClick(row.investmentNumber);
		game.RunUntil(() => false, 30);
		Assert.Equal(coinBefore - row.cost, bag.FindByItemId(row.useMoney.id).amount);
	}

	// The feast hour an officer sets (LeagueFoodTimeWindow), a task done (LeagueMissionView) and the event log
	// (LeagueEventView) that records them; an hour outside the day is refused.
	[Fact]
	public void TheFeastHourAndATaskAreKeptAndLogged()
	{
		GetInfo();
		int? code = null;
		League.SendFeastOpenToServer(24, c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		Assert.Equal((int)LeagueService.ErrorCodeNumber.NotFeastOpenTime, code);
		code = null;
		League.SendFeastOpenToServer(20, c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		Assert.Equal(0, code);
		Assert.Equal(20, League.FeastStartTimeSetting);

		System.Collections.Generic.List<long> tasks = null;
		League.SendLeagueGetTaskListPacket(Packet.LeagueGetTaskListPacket.GetTaskType.NORMAL, (c, ids) => tasks = ids);
		Assert.True(game.RunUntil(() => tasks != null));
		Assert.Equal(3, tasks.Count);
		int remain = League.getRemainTaskTimes;
		code = null;
		League.SendLeagueExecuteTaskPacket(tasks[0], (c, coin) => code = c);
		Assert.True(game.RunUntil(() => code != null));
		Assert.Equal(remain - 1, League.getRemainTaskTimes);

		code = null;
		League.GetEventList(0, c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		Assert.Contains(League.GetEventLogToShow, x => x.content.EndsWith("20 點"));
	}

	// A name or a description over its length limit (LEAGUE_NAME_/LEAGUE_DESCRIPTION_MAX_CHARACTER) is refused,
	// one within it is taken.
	[Fact]
	public void ANameOrDescriptionOverItsLimitIsRefused()
	{
		GetInfo();
		int? code = null;
		League.CreateLeague(new string('n', (int)ParameterData.Find(ParameterEnum.LEAGUE_NAME_MAX_CHARACTER) + 1), c => code = c);
		Assert.Equal((int)LeagueService.ErrorCodeNumber.CreateTooLong, code);

		int max = (int)ParameterData.Find(ParameterEnum.LEAGUE_DESCRIPTION_MAX_CHARACTER);
		code = null;
		League.SendEditDescriptionPacket(new string('d', max + 1), c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		Assert.Equal((int)LeagueService.ErrorCodeNumber.LeagueDescriptionTooLong, code);
		code = null;
		League.SendEditDescriptionPacket(new string('d', max), c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		Assert.Equal(0, code);
	}
}
