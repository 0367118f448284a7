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

	// The management pane's announcement and description: the manage button shows the pane, then a modify button, the
	// text typed, the window's yes button; the pane shows the text.
	[Fact]
	public void TheAnnouncementEditedIsTheOneTheLeagueShows()
	{
		LeagueView view = Open();
		GameSession.Tap(view, "LeagueManagerBtn");
		string text = "MeetAtNine" + DateTime.Now.Ticks;
		foreach (string part in new[] { "MS", "MA" })
		{
			GameSession.Tap(view.Management.transform, part + "_BtnModifyGameObject");
			view.Management.GetComponentsInChildren<UIInput>(true).First(x => x.name == "Window_UIInputName").value = text + part;
			GameSession.Tap(view.Management.transform, "Window_BtnYesGameObject");
			Assert.True(game.RunUntil(() => view.Management.GetComponentsInChildren<UILabel>().Any(x => x.name == part + "_TextGameObject" && x.text == text + part)));
		}
		Assert.Equal(text + "MS", League.EditDescription);
		text += "MA";
		Assert.Equal(text, League.Announcement);

		League.Announcement = string.Empty;
		GetInfo();
		Assert.Equal(text, League.Announcement);
	}

	// The league view's panes stay hidden till their buttons show them. The member button shows the members' pane
	// (LeagueMemberWindow): the president's own row offers to disband, neither to leave nor to manage; its close button hides it.
	// The home button (its TeldatiaUIHomeButton) goes back to the home page; the store button opens the league's store.
	[Fact]
	public void TheMembersPaneListsTheLeaguesMembers()
	{
		LeagueView view = Open();
		Assert.False(view.Members.activeSelf || view.AskJoinLists.activeSelf || view.Management.activeSelf || view.EventGameObject.activeSelf);
		GameSession.Tap(view, "LeagueMemberBtn");
		LeagueMemberScrollItem self = null;
		Assert.True(game.RunUntil(() => (self = view.Members.GetComponentsInChildren<LeagueMemberScrollItem>().FirstOrDefault(x => x.playerId == TeldatiaModuleManager.dataModule.playerService.playerId)) != null));
		Assert.True(self.BtnDisband.gameObject.activeSelf);
		Assert.False(self.BtnLeave.gameObject.activeSelf || self.BtnInfo.gameObject.activeSelf || self.BtnChat.gameObject.activeSelf);
		GameSession.Tap(view.Members.transform, "BtnClose");
		Assert.False(view.Members.activeSelf);
		view.HomeBtn.SendMessage("OnClick");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));

		// The store button opens the league's store, whose goods sell for league coins.
		view = Open();
		GameSession.Tap(view, "LeagueStoreBtn");
		Packet.Store store = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is StoreSystem && (store = TeldatiaModuleManager.dataModule.storeService.GetStore(Packet.Store.StoreType.Guild)) != null
			&& ViewManager.Inst.CurrentView.GetComponentsInChildren<StoreGoodsObject>().Length == 2, 1200));
		Assert.All(TeldatiaModuleManager.dataModule.storeService.GetGoodsPacket(store).storeGoodsList, x => Assert.Equal(Constants.ItemId.LEAGUE, x.useMoney));
	}

	// The applicants button shows the join-apply pane, which lists the server's other players asking to join: a declined one
	// leaves the list, those accepted are in the members' pane, where a row's leader icon shows his card and its manage button opens the member's window: its
	// appoint makes him vice president and the same button then dismisses him, an appoint past the vice presidents' limit
	// is refused with its text, the next row's manage still opens, its remove takes him out, its chat opens the private chat
	// with him, its close closes it, and its hand-over makes him president: then the player's own row offers to leave, the
	// others only chat. In no league, the view shows its first pane: its join pane lists the leagues, a search (an empty one finds
	// them all) finds the old league, he applies to it and cancels; its create pane refuses an empty name, its cancel is back to
	// the first pane, and the view opens on the league it makes; its own row's disband takes him out of it
	// (to the home page), and the league made anew lists none of the old league's members among its
	// applicants. Each applicant shows his power.
	[Fact]
	public void AnApplicantAcceptedIsManagedFromHisRow()
	{
		LeagueView view = Open();
		GameSession.Tap(view, "LeagueAskJoinBtn");
		Func<LeagueAskJoinScrollItem[]> applicants = () => view.AskJoinLists.GetComponentsInChildren<LeagueAskJoinScrollItem>();
		Assert.True(game.RunUntil(() => applicants().Length >= 5));
		Assert.DoesNotContain(applicants(), x => x.Power.text == "0");
		List<string> names = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			string name = applicants()[0].ApplicantName.text;
			names.Add(name);
			GameSession.Tap(applicants()[0], i == 0 ? "Reject" : "Accept");
			Assert.True(game.RunUntil(() => applicants().All(x => x.ApplicantName.text != name)));
		}
		names.RemoveAt(0);
		GameSession.Tap(view.AskJoinLists.transform, "BtnClose");

		GameSession.Tap(view, "LeagueMemberBtn");
		Func<string, LeagueMemberScrollItem> row = name => view.Members.GetComponentsInChildren<LeagueMemberScrollItem>().FirstOrDefault(x => x.MemberName.text == name);
		Func<string, bool> vice = name => row(name) != null && row(name).TitleIcon.gameObject.activeSelf && row(name).TitleIcon.spriteName == "ImgCrown_002";
		Assert.True(game.RunUntil(() => names.All(x => row(x) != null)));
		// A row's leader icon shows the member's card.
		GameSession.Tap(row(names[1]), "MemberIcon");
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<FriendInfoWindow>() is FriendInfoWindow card && card.GetComponentsInChildren<UILabel>().Any(x => x.text == names[1])));
		FriendInfoWindow.Close();
		LeagueInfoWindow info = LeagueMemberWindow.Inst.InfoWindow;
		GameSession.Tap(row(names[0]), "BtnInfo");
		Assert.Equal(names[0], info.NameText.text);
		GameSession.Tap(info, "BtnRemove");
		Assert.True(game.RunUntil(() => vice(names[0])));
		GameSession.Tap(row(names[0]), "BtnInfo");
		Assert.Equal(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_DISMISS_VICE_PRESIDENT"), info.LabelRemove.text);
		GameSession.Tap(info, "BtnRemove");
		Assert.True(game.RunUntil(() => row(names[0]) != null && !vice(names[0])));

		foreach (string name in names.Take(3))
		{
			GameSession.Tap(row(name), "BtnInfo");
			GameSession.Tap(info, "BtnRemove");
			Assert.True(game.RunUntil(() => vice(name)));
		}
		GameSession.Tap(row(names[3]), "BtnInfo");
		GameSession.Tap(info, "BtnRemove");
		MessageWindow refused = null;
		Assert.True(game.RunUntil(() => (refused = UnityEngine.Object.FindObjectOfType<MessageWindow>()) != null));
		Assert.Equal(TeldatiaModuleManager.dataModule.LoadSourceData<ErrorCodeData>().First(x => x.id == (int)LeagueService.ErrorCodeNumber.AppointViceMax).errorText, refused.longMessage.text);
		GameSession.Confirm(refused);
		Assert.False(vice(names[3]));

		GameSession.Tap(row(names[3]), "BtnInfo");
		Assert.Equal(names[3], info.NameText.text);
		GameSession.Tap(info, "BtnOut");
		Assert.True(game.RunUntil(() => row(names[3]) == null && row(names[2]) != null));

		int chatWith = row(names[2]).playerId;
		GameSession.Tap(row(names[2]), "BtnInfo");
		GameSession.Tap(info, "BtnChat");
		Assert.Equal(chatWith, TeldatiaModuleManager.chatroomModule.privateChatPlayer.chatMember.playerId);
		GameSession.Tap(row(names[2]), "BtnInfo");
		GameSession.Tap(info, "BtnClose");
		Assert.False(info.gameObject.activeSelf);

		GameSession.Tap(row(names[0]), "BtnInfo");
		GameSession.Tap(info, "BtnHandOver");
		LeagueMemberScrollItem self = null;
		Assert.True(game.RunUntil(() => (self = row(TeldatiaModuleManager.dataModule.playerService.Nickname)) != null && self.BtnLeave.gameObject.activeSelf));
		Assert.False(self.BtnDisband.gameObject.activeSelf || row(names[0]).BtnInfo.gameObject.activeSelf);
		Assert.True(row(names[0]).BtnChat.gameObject.activeSelf);
		string left = League.LeagueName;
		GameSession.Tap(self, "BtnLeave");
		GameSession.Confirm(UnityEngine.Object.FindObjectOfType<MessageWindow>());
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));

		TeldatiaModuleManager.guiModule.ChangeViewToLeagueSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueView v && v.JoinYetWindow.activeInHierarchy, 1200));
		view = (LeagueView)ViewManager.Inst.CurrentView;
		GameSession.Tap(view.JoinYetWindow.transform, "BtnJoin");
		LeagueJoinWindow join = LeagueJoinWindow.Inst;
		Func<LeagueInfoScrollItem> found = () => join.GetComponentsInChildren<LeagueInfoScrollItem>().FirstOrDefault(x => x.Name.text == left);
		Assert.True(game.RunUntil(() => found() != null));
		foreach (string keyword in new[] { string.Empty, left })
		{
			// Each search is sent while the list's next page is still on its way.
			LeagueInfoScrollItem before = found();
			join.SearchInput.value = keyword;
			GameSession.Tap(join, "BtnSearch");
			Assert.True(game.RunUntil(() => before == null && found() != null));
		}
		GameSession.Tap(found(), "AskJoin");
		Assert.True(game.RunUntil(() => found().CancelJoin.gameObject.activeSelf && !found().AskJoin.gameObject.activeSelf));
		GameSession.Tap(found(), "CancelJoin");
		Assert.True(game.RunUntil(() => found().AskJoin.gameObject.activeSelf && !found().CancelJoin.gameObject.activeSelf));
		GameSession.Tap(join, "BtnClose");
		Assert.True(view.JoinYetWindow.activeSelf && !join.gameObject.activeSelf);

		GameSession.Tap(view.JoinYetWindow.transform, "BtnCreate");
		UnityEngine.Transform create = view.transform.Find("Create");
		UIInput input = create.GetComponentsInChildren<UIInput>().Single();
		GameSession.Give(Constants.ItemId.SHOP_COIN, (int)ParameterData.Find(ParameterEnum.LEAGUE_CREAT_COST));
		GameSession.Tap(create, "BtnYes");
		Assert.True(game.RunUntil(() => (refused = UnityEngine.Object.FindObjectOfType<MessageWindow>()) != null && refused.shortMessage.text == TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_CREATE_EMPTY")));
		GameSession.Confirm(refused);
		GameSession.Tap(create, "BtnNo");
		Assert.True(view.JoinYetWindow.activeSelf && !create.gameObject.activeSelf);
		GameSession.Tap(view.JoinYetWindow.transform, "BtnCreate");
		string made = "L" + DateTime.Now.Ticks % 100000;
		input.value = made;
		GameSession.Tap(create, "BtnYes");
		Assert.True(game.RunUntil(() => view.LeagueName.text == made && !create.gameObject.activeSelf && !view.JoinYetWindow.activeSelf));
		GameSession.Tap(view, "LeagueMemberBtn");
		Assert.True(game.RunUntil(() => (self = row(TeldatiaModuleManager.dataModule.playerService.Nickname)) != null && self.BtnDisband.gameObject.activeSelf));
		GameSession.Tap(self, "BtnDisband");
		GameSession.Confirm(UnityEngine.Object.FindObjectOfType<MessageWindow>());
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView && !League.IsAlreadyJoin(), 1200));
		TeldatiaModuleManager.guiModule.ChangeViewToLeagueSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeagueView v && v.JoinYetWindow.activeInHierarchy, 1200));
		view = (LeagueView)ViewManager.Inst.CurrentView;
		GameSession.Tap(view.JoinYetWindow.transform, "BtnCreate");
		create = view.transform.Find("Create");
		create.GetComponentsInChildren<UIInput>().Single().value = made;
		GameSession.Give(Constants.ItemId.SHOP_COIN, (int)ParameterData.Find(ParameterEnum.LEAGUE_CREAT_COST));
		GameSession.Tap(create, "BtnYes");
		Assert.True(game.RunUntil(() => view.LeagueName.text == made && !create.gameObject.activeSelf));
		GameSession.Tap(view, "LeagueAskJoinBtn");
		Assert.True(game.RunUntil(() => applicants().Length > 0));
		// names[3] was removed from the old league; the others are still in it.
		Assert.DoesNotContain(applicants(), x => names.Take(3).Contains(x.ApplicantName.text));
		string joined = applicants()[0].ApplicantName.text;
		GameSession.Tap(applicants()[0], "Accept");
		Assert.True(game.RunUntil(() => applicants().All(x => x.ApplicantName.text != joined)));
	}

	// The worship button opens the goddess (LeagueGoddessView): its three rows show the worships' names, rewards and prices, and
	// each row's button worships by its row, a day each, taking its currency; the rows' buttons then hide for the day, and a
	// diamond worship without the diamonds opens the diamond shop. The back button closes the goddess.
	[Fact]
	public void WorshipCostsItsCurrencyOnceADay()
	{
		LeagueView view = Open();
		List<LeagueInvestmentData> rows = League.GetWorshipList();
		Assert.Equal(3, rows.Count);
		var bag = TeldatiaModuleManager.dataModule.bagService;
		foreach (LeagueInvestmentData row in rows)
		{
			game.Later((row.investmentNumber - 1) * 1440, () =>
			{
				GetInfo();
				GameSession.Tap(view, "LeagueWorshipBtn");
				LeagueGoddessView goddess = view.GetComponentsInChildren<LeagueGoddessView>().Single();
				Assert.True(game.RunUntil(() => goddess.Cost[2].text == rows[2].cost.ToString()));
				for (int i = 0; i < 3; i++)
				{
					Assert.Equal(rows[i].name, goddess.WorshipName[i].text);
					Assert.Equal(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_WORSHIP_REWARD", rows[i].gainLeagueFund, rows[i].gainLeagueCoin), goddess.RewardFoundation[i].text);
					Assert.True(goddess.BtnWorship[i].gameObject.activeSelf);
				}
				UnityEngine.Transform rowObject = goddess.transform.Find(row.investmentNumber.ToString());
				if (row.useMoney.id == Constants.ItemId.SHOP_COIN)
				{
					bag.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, bag.FindByItemId(Constants.ItemId.SHOP_COIN).amount);
					GameSession.Tap(rowObject, "BtnWorship");
					BuyDiamondWindow shop = null;
					Assert.True(game.RunUntil(() => (shop = UnityEngine.Object.FindObjectOfType<BuyDiamondWindow>()) != null));
					GameSession.Tap(shop, "CloseButton");
					Assert.True(League.CanWorship());
				}
				GameSession.Give(row.useMoney.id, row.cost);
				int coinBefore = bag.FindByItemId(row.useMoney.id).amount;
				int foundationBefore = League.Foundation;
				GameSession.Tap(rowObject, "BtnWorship");
				Assert.True(game.RunUntil(() => !League.CanWorship() && goddess.WorshipedWindow.activeSelf));
				Assert.Equal(coinBefore - row.cost, bag.FindByItemId(row.useMoney.id).amount);
				Assert.Equal(foundationBefore + row.gainLeagueFund, League.Foundation);
				GameSession.Tap(goddess, "BtnWorshiped");
				Assert.False(goddess.WorshipedWindow.activeSelf || goddess.BtnWorship.Any(x => x.gameObject.activeSelf));

				GameSession.Tap(view, "BackBtn");
				Assert.False(goddess.gameObject.activeInHierarchy);
			});
		}
	}

	// The research button opens the research (LeagueStudyView): a project the leader buys on its buy window (as the
	// tap on the project's closed row, LeagueStudyDetail, opens it) is the league's.
	[Fact]
	public void AResearchTheLeaderBuysIsTheLeagues()
	{
		LeagueView view = Open();
		GameSession.Tap(view, "LeagueResearchBtn");
		LeagueStudyView study = view.GetComponentsInChildren<LeagueStudyView>().Single();
		LeagueStudyDetail closed = null;
		Assert.True(game.RunUntil(() => (closed = study.GetComponentsInChildren<LeagueStudyDetail>().FirstOrDefault(x => x.transform.Find("ListClose").gameObject.activeSelf)) != null));
		string name = closed.GetComponentsInChildren<UILabel>().First(x => x.name == "ListCloseTitleText").text;
		LeagueResearchData row = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueResearchData>().First(x => x.projectName == name);
		GameSession.Tap(closed, "ListClose");
		GameSession.Tap(study, "Window03_BtnYes");
		Assert.True(game.RunUntil(() => League.getLeagueResearchList().Any(x => x.researchType == row.researchType)));

		// The buy spent the funds (the worship's): another project's buy shows the pane for too few funds, whose tap closes it.
		Assert.True(game.RunUntil(() => (closed = study.GetComponentsInChildren<LeagueStudyDetail>().FirstOrDefault(x => x.transform.Find("ListClose").gameObject.activeSelf)) != null));
		GameSession.Tap(closed, "ListClose");
		Assert.False(study.LeagueFoundationNotEnough_Window.activeSelf);
		GameSession.Tap(study, "Window03_BtnYes");
		Assert.True(study.LeagueFoundationNotEnough_Window.activeSelf);
		GameSession.Tap(study, "LeagueFoundationNotEnough_Window");
		Assert.False(study.LeagueFoundationNotEnough_Window.activeSelf);

		// The bought project's row shows its study window, three tiers at their prices; a tier studies once a day, spending
		// its price (money, then diamonds) for its experience; a diamond tier without the diamonds opens the diamond shop.
		var bag = TeldatiaModuleManager.dataModule.bagService;
		Func<string, UILabel> label = labelName => study.GetComponentsInChildren<UILabel>(true).First(x => x.name == labelName);
		Func<int> exp = () => League.getLeagueResearchList().First(x => x.researchType == row.researchType).exp;
		Func<LeagueStudyDetail> bought = () => study.GetComponentsInChildren<LeagueStudyDetail>().FirstOrDefault(x => x.transform.Find("ListOpen").gameObject.activeSelf
			&& x.GetComponentsInChildren<UILabel>().First(y => y.name == "ListOpenTitleText").text == name);
		for (int day = 0; day < 4; day++)
		{
			int tier = day % 3 + 1;
			game.Later(day * 1440, () =>
			{
				GetInfo();
				Assert.True(game.RunUntil(() => bought() != null));
				GameSession.Tap(bought(), "ListOpen");
				for (int i = 1; i <= 3; i++)
				{
					Assert.Equal(League.getLeagueInvestmentData(2, i).cost.ToString(), label("Window01_0" + i + "_CoinNumberText").text);
				}
				LeagueInvestmentData price = League.getLeagueInvestmentData(2, tier);
				int before = exp();
				if (price.useMoney.id == Constants.ItemId.SHOP_COIN)
				{
					bag.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, bag.itemEcoin.amount);
					GameSession.Tap(study, "Window01_0" + tier + "_BtnChat");
					BuyDiamondWindow shop = null;
					Assert.True(game.RunUntil(() => (shop = UnityEngine.Object.FindObjectOfType<BuyDiamondWindow>()) != null));
					GameSession.Tap(shop, "CloseButton");
				}
				GameSession.Give(price.useMoney.id, price.cost);
				int paid = bag.FindByItemId(price.useMoney.id).amount;
				GameSession.Tap(study, "Window01_0" + tier + "_BtnChat");
				Assert.True(game.RunUntil(() => exp() == before + price.gainResearchInvestment && League.IsStudyResearch));
				Assert.Equal(paid - price.cost, bag.FindByItemId(price.useMoney.id).amount);
			});
		}

		// Full at the league's level, its bar shows full; the league's level-up (the management pane's upgrade) raises it to its
		// next level, which its row shows, and its tap opens the study window again, whose tier studies.
		Func<string, UILabel> rowLabel = labelName => bought().GetComponentsInChildren<UILabel>(true).First(x => x.name == labelName);
		Assert.True(game.RunUntil(() => bought() != null && rowLabel("ListOpenBarExTopText").gameObject.activeSelf));
		GameSession.Tap(view, "BackBtn");
		GameSession.Tap(view, "LeagueManagerBtn");
		Assert.True(game.RunUntil(() => view.Management.GetComponentsInChildren<UIButton>(true).Any(x => x.name == "MU_BtnUpGameObject" && x.gameObject.activeInHierarchy)));
		GameSession.Tap(view.Management.transform, "MU_BtnUpGameObject");
		UnityEngine.Transform liveUp = view.transform.Find("LiveUp");
		Assert.True(game.RunUntil(() => liveUp.gameObject.activeSelf && League.LeagueLevel == 2));
		GameSession.Tap(liveUp, "LevelUp_BtnClose");
		GameSession.Tap(view.Management.transform, "Management_BtnCloseGameObject");
		game.Later(4 * 1440, () =>
		{
			GetInfo();
			GameSession.Tap(view, "LeagueResearchBtn");
			Assert.True(game.RunUntil(() => bought() != null && rowLabel("ListOpenLvText").text == string.Format(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_LEVEL_FORMAT"), 2)));
			GameSession.Tap(bought(), "ListOpen");
			Assert.True(study.GetComponentsInChildren<UnityEngine.Transform>(true).First(x => x.name == "Window01_GameObject").gameObject.activeSelf);
			LeagueInvestmentData price = League.getLeagueInvestmentData(2, 1);
			int before = exp();
			GameSession.Give(price.useMoney.id, price.cost);
			GameSession.Tap(study, "Window01_01_BtnChat");
			Assert.True(game.RunUntil(() => exp() == before + price.gainResearchInvestment && League.IsStudyResearch));
		});
	}

	// The feast hour an officer sets (as LeagueFoodTimeWindow sends it), a task handed in on the league view's tasks, and
	// the event log (LeagueEventView, the event button's pane) that records them; an hour outside the day is refused.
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
		GameSession.Tap(view, "LeagueMissionBtn");
		LeagueMissionView missions = view.GetComponentsInChildren<LeagueMissionView>().Single();
		Assert.True(game.RunUntil(() => missions.GetComponentsInChildren<UILabel>(true).Any(x => x.name == "ItemText_01" && x.text != string.Empty)));
		foreach (LeagueMissionData task in TeldatiaModuleManager.dataModule.LoadSourceData<LeagueMissionData>())
		{
			GameSession.Give(task.itemId.id, task.amount);
		}
		GameSession.Tap(missions, "BtnSubmit_01");
		Assert.True(game.RunUntil(() => League.getRemainTaskTimes == remain - 1));
		Assert.True(League.Foundation > foundation);

		// The event button shows the event log.
		GameSession.Tap(view, "LeagueEventBtn");
		Assert.True(game.RunUntil(() => view.EventGameObject.GetComponentsInChildren<UILabel>().Any(x => x.text.EndsWith("20 點"))));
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
		// Tomorrow, half an hour before the opening hours: the hour the setup sets below (their first) must not come while the test runs.
		game.Later((int)(time.Now.Date.AddHours(35.5) - time.Now).TotalMinutes, () =>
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
					// The management pane's upgrade; the level-up pane (LeagueLiveUpView) beside it then shows the new level's gains.
					int level = League.LeagueLevel;
					GameSession.Tap(view, "LeagueManagerBtn");
					GameSession.Tap(view.Management.transform, "MU_BtnUpGameObject");
					UnityEngine.Transform liveUp = view.transform.Find("LiveUp");
					Assert.True(game.RunUntil(() => liveUp.gameObject.activeSelf && liveUp.GetComponentsInChildren<LevelUpScrollInfo>().Length == 3
						&& liveUp.GetComponentsInChildren<UILabel>().Any(x => x.name == "LevelUpInfoLvText" && x.text == (level + 1).ToString())));
					GameSession.Tap(liveUp, "LevelUp_BtnClose");
					GameSession.Tap(view.Management.transform, "Management_BtnCloseGameObject");
				}
			}
			// The feast button shows an officer the feast's time window: its setup button the hour picker, whose yes sets the
			// hour it centres (the first, the opening hour); its close button closes the feast pane.
			GameSession.Tap(view, "LeagueFeastBtn");
			GameSession.Tap(view.LeagueFoodGameObject.transform, "SetupButton");
			GameSession.Tap(view.LeagueFoodGameObject.transform, "OKButton");
			Assert.True(game.RunUntil(() => League.FeastStartTimeSetting == ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_ON)));
			GameSession.Tap(view.LeagueFoodGameObject.transform, "CloseButton");
			Assert.False(view.LeagueFoodGameObject.activeSelf);
			Assert.Equal(0, game.Call(c => League.SendFeastOpenToServer(13, c)));
			// The server's watch sees the feast not yet open, then open at its hour.
			game.RunUntil(() => false, 310);
			game.Later(91, () => Assert.True(game.RunUntil(() => League.FeastStartTime.Hour == 13 && view.LeagueFeastTimeText_1.gameObject.activeSelf
				&& view.LeagueFeastTimeText_1.text != string.Empty, 900)));
			Assert.Equal(0, game.Call(c => League.SendFeastOpenToServer(15, c)));
		});

		// The player leaves (the server's watch ends with the connection) and comes back.
		TutorialTests.Logout(game);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LoginView login && !string.IsNullOrEmpty(login.serverLoginText.text), 3000));
		game.RunUntil(() => false, 310);
		GameSession.Tap(ViewManager.Inst.CurrentView, "PlayButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is View v && !(v is LoginView) && v.IsCurrentChildView(v), 3000));
		view = Open();
		Assert.True(game.RunUntil(() => League.FeastStartTime.Hour == 15 && view.LeagueFeastTimeText_1.gameObject.activeSelf
			&& view.LeagueFeastTimeText_1.text != string.Empty, 900));
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		int ap = bag.FindByItemId(Constants.ItemId.ACTION_POINT).amount;
		// The receive window, closed and opened again, lists the feast's four resources once, with the amounts held now.
		GameSession.Tap(view, "LeagueFeastBtn");
		GameSession.Tap(view.LeagueFoodGameObject.transform, "Receive_BtnClose");
		GameSession.Give(Constants.ItemId.ACTION_POINT, 1);
		GameSession.Tap(view, "LeagueFeastBtn");
		LeagueFoodScrollInfo[] rows = view.LeagueFoodGameObject.GetComponentsInChildren<LeagueFoodScrollInfo>();
		Assert.Equal(4, rows.Length);
		Assert.Equal((ap + 1).ToString(), rows[0].GetComponentsInChildren<UILabel>().First(x => x.name == "BeforeNumberText").text);
		GameSession.Tap(view.LeagueFoodGameObject.transform, "Receive_BtnYes");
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
