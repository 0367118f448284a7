using System;
using System.Collections.Generic;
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

	// The member button opens the members' pane (LeagueMemberWindow), which lists the league's members.
	[Fact]
	public void TheMembersPaneListsTheLeaguesMembers()
	{
		LeagueView view = Open();
		view.OnMemberClick();
		LeagueMemberWindow members = view.Members.GetComponent<LeagueMemberWindow>();
		Assert.True(game.RunUntil(() => members.GetComponentsInChildren<LeagueMemberScrollItem>().Length > 0));
	}

	// The join-apply pane lists the server's other players asking to join; those accepted are in the members' pane, where a
	// row's manage button opens the member's window: its appoint makes him vice president and the same button then
	// dismisses him, an appoint past the vice presidents' limit is refused with its text, and its remove takes him out.
	[Fact]
	public void AnApplicantAcceptedIsManagedFromHisRow()
	{
		LeagueView view = Open();
		view.OnAskJoinClick();
		LeagueJoinApplyWindow apply = view.AskJoinLists.GetComponent<LeagueJoinApplyWindow>();
		Func<LeagueAskJoinScrollItem[]> applicants = () => apply.GetComponentsInChildren<LeagueAskJoinScrollItem>();
		Assert.True(game.RunUntil(() => applicants().Length >= 4));
		List<string> names = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			string name = applicants()[0].ApplicantName.text;
			names.Add(name);
			applicants()[0].OnAcceptClick();
			Assert.True(game.RunUntil(() => applicants().All(x => x.ApplicantName.text != name)));
		}

		view.OnMemberClick();
		LeagueMemberWindow members = view.Members.GetComponent<LeagueMemberWindow>();
		Func<string, LeagueMemberScrollItem> row = name => members.GetComponentsInChildren<LeagueMemberScrollItem>().FirstOrDefault(x => x.MemberName.text == name);
		Func<string, bool> vice = name => row(name) != null && row(name).TitleIcon.gameObject.activeSelf && row(name).TitleIcon.spriteName == "ImgCrown_002";
		Assert.True(game.RunUntil(() => names.All(x => row(x) != null)));
		LeagueInfoWindow info = members.InfoWindow;
		row(names[0]).OnInfoClick();
		Assert.Equal(names[0], info.NameText.text);
		GameSession.Tap(info, "BtnRemove");
		Assert.True(game.RunUntil(() => vice(names[0])));
		row(names[0]).OnInfoClick();
		Assert.Equal(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_DISMISS_VICE_PRESIDENT"), info.LabelRemove.text);
		GameSession.Tap(info, "BtnRemove");
		Assert.True(game.RunUntil(() => row(names[0]) != null && !vice(names[0])));

		foreach (string name in names.Take(3))
		{
			row(name).OnInfoClick();
			GameSession.Tap(info, "BtnRemove");
			Assert.True(game.RunUntil(() => vice(name)));
		}
		row(names[3]).OnInfoClick();
		GameSession.Tap(info, "BtnRemove");
		MessageWindow refused = null;
		Assert.True(game.RunUntil(() => (refused = UnityEngine.Object.FindObjectOfType<MessageWindow>()) != null));
		Assert.Equal(TeldatiaModuleManager.dataModule.LoadSourceData<ErrorCodeData>().First(x => x.id == (int)LeagueService.ErrorCodeNumber.AppointViceMax).errorText, refused.longMessage.text);
		refused.OnConfirmClick();
		Assert.False(vice(names[3]));

		row(names[3]).OnInfoClick();
		info.OnRemoveMemberClick();
		Assert.True(game.RunUntil(() => row(names[3]) == null && row(names[2]) != null));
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

	// The research button opens the research (LeagueStudyView): a project the leader buys on its buy window (as the
	// project's row, LeagueStudyDetail, opens it) is the league's.
	[Fact]
	public void AResearchTheLeaderBuysIsTheLeagues()
	{
		LeagueView view = Open();
		view.OnResearchClick();
		LeagueStudyView study = view.GetComponentInChildren<LeagueStudyView>();
		LeagueResearchData row = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueResearchData>().First(x => !League.getLeagueResearchList().Any(r => r.researchType == x.researchType));
		study.ShowLeagueStudyWindowsStatic(LeagueEnum.eLeagueStudyStatic.LeagueStudyleaderInfo, null, row);
		GameSession.Tap(study, "Window03_BtnYes");
		Assert.True(game.RunUntil(() => League.getLeagueResearchList().Any(x => x.researchType == row.researchType)));
	}

	// The feast hour an officer sets (as LeagueFoodTimeWindow sends it), a task handed in on the league view's tasks, and
	// the event log (LeagueEventView) that records them; an hour outside the day is refused.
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

		// The mission button opens the tasks (LeagueMissionView): the first task's submit hands in its items.
		LeagueView view = Open();
		int remain = League.getRemainTaskTimes;
		int foundation = League.Foundation;
		view.OnMissionClick();
		LeagueMissionView missions = view.GetComponentInChildren<LeagueMissionView>();
		Assert.True(game.RunUntil(() => missions.GetComponentsInChildren<UILabel>(true).Any(x => x.name == "ItemText_01" && x.text != string.Empty)));
		foreach (LeagueMissionData task in TeldatiaModuleManager.dataModule.LoadSourceData<LeagueMissionData>())
		{
			GameSession.Give(task.itemId.id, task.amount);
		}
		GameSession.Tap(missions, "BtnSubmit_01");
		Assert.True(game.RunUntil(() => League.getRemainTaskTimes == remain - 1));
		Assert.True(League.Foundation > foundation);

		code = null;
		League.GetEventList(0, c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		Assert.Contains(League.GetEventLogToShow, x => x.content.EndsWith("20 點"));
	}

	// The feast opens by itself at the hour an officer set, once the league has the feast's level (the daily worship's
	// experience, then the level-up): the server's broadcast reaches the handler the login registered in LeagueService,
	// and the league view shows the open feast's countdown. A player who logs in after the feast's hour (the login sets
	// the clock to the server's, 15:24) is told too, and eats from the view's food pane.
	[Fact]
	public void TheFeastOpensAtItsHourOnTheLeagueView()
	{
		LeagueView view = Open();
		LeagueInvestmentData row = League.GetWorshipList()[0];
		var time = TeldatiaModuleManager.timeModule;
		game.Later((int)(time.Now.Date.AddHours(36) - time.Now).TotalMinutes, () =>
		{
			for (int day = 0; League.LeagueLevel < ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_FEAST); day++)
			{
				game.Later(day * 1440, () =>
				{
					GetInfo();
					GameSession.Give(row.useMoney.id, row.cost);
					Assert.Equal(0, game.Call(c => League.WorshipGoddess(row.investmentNumber, c)));
				});
				if (League.Experience >= League.GetLevelDataNow().requireExp)
				{
					Assert.Equal(0, game.Call(League.SendLeagueUpgradeLvPacket));
				}
			}
			Assert.Equal(0, game.Call(c => League.SendFeastOpenToServer(13, c)));
			// The server's watch sees the feast not yet open, then open at its hour.
			game.RunUntil(() => false, 310);
			game.Later(61, () => Assert.True(game.RunUntil(() => League.FeastStartTime.Hour == 13 && view.LeagueFeastTimeText_1.gameObject.activeSelf
				&& view.LeagueFeastTimeText_1.text != string.Empty, 900)));
			Assert.Equal(0, game.Call(c => League.SendFeastOpenToServer(15, c)));
		});

		// The player leaves (the server's watch ends with the connection) and comes back.
		TutorialTests.Logout(game);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LoginView login && !string.IsNullOrEmpty(login.serverLoginText.text), 3000));
		game.RunUntil(() => false, 310);
		((LoginView)ViewManager.Inst.CurrentView).OnClick_PlayGame();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is View v && !(v is LoginView) && v.IsCurrentChildView(v), 3000));
		view = Open();
		Assert.True(game.RunUntil(() => League.FeastStartTime.Hour == 15 && view.LeagueFeastTimeText_1.gameObject.activeSelf
			&& view.LeagueFeastTimeText_1.text != string.Empty, 900));
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		int ap = bag.FindByItemId(Constants.ItemId.ACTION_POINT).amount;
		view.OnFeastClick();
		GameSession.Tap(view.LeagueFoodGameObject.GetComponent<LeagueFoodView>(), "Receive_BtnYes");
		Assert.True(game.RunUntil(() => League.HadFinishedEating));
		Assert.True(bag.FindByItemId(Constants.ItemId.ACTION_POINT).amount > ap);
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
