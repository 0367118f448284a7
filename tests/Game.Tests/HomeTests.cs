using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;

// Job 3: the home page, whose requests the home page manager and view send through HomepageService.
[Collection("Game")]
public class HomeTests
{
	private readonly GameSession game;

	public HomeTests(GameSession game)
	{
		this.game = game;
	}

	[Fact]
	public void TheHomePagesRequestsAreAnswered()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		var homepageService = dataModule.homepageService;
		List<int> closedSystems = null;
		string bulletin = null;
		bool ranking = false;
		homepageService.GetSystemCloseState(ids => closedSystems = ids);
		homepageService.GetBulletinUrl(url => bulletin = url);
		homepageService.SendGetRankingListPacket(() => ranking = true);
		Assert.True(game.RunUntil(() => closedSystems != null && bulletin != null && ranking));
		// The bulletin's address answers with its page (the web hosts' stand-in).
		UnityEngine.WWW page = new UnityEngine.WWW(bulletin);
		Assert.True(game.RunUntil(() => page.isDone));
		Assert.Null(page.error);
		Assert.Contains("<h1>公告</h1>", page.text);

		// A new server switches no system off, so every button is open.
		Assert.True(homepageService.IsGetSystemOpenStateSuccess);
		Assert.True(homepageService.IsSystemOpen(SystemIdEnum.PVP));
		// Alone on the server, the player tops each ranking with the team leader.
		Assert.NotEmpty(homepageService.GetRankingListPacketRes.rankingData);
		Assert.All(homepageService.GetRankingListPacketRes.rankingData,
			x => Assert.Equal(dataModule.playerService.playerIconID, x.leaderId[0]));
	}

	// What the player holds: the bag's items, and the equipment, treasures and holy treasures a reward may give.
	private static int Held()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		return dataModule.bagService.items.Sum(x => x.amount) + dataModule.equipService.Equipments.Count + dataModule.treasureService.Treasures.Count
			+ dataModule.holyTreasureService.HolyTreasures.Count;
	}

	[Fact]
	public void TheBonusMonstersRewardIsGivenOnceADay()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		var homepageService = dataModule.homepageService;
		int bagAmount = Held();
		GetMonsterTreasurePacketRes taken = null;
		homepageService.GetRewardItem(res => taken = res);
		Assert.True(game.RunUntil(() => taken != null));
		Assert.Equal(0, taken.errorCode);
		Assert.True(Held() > bagAmount);

		GetTreasureMonsterConditionPacketRes condition = null;
		homepageService.SendGetTreasureMonsterConditionPacket(res => condition = res);
		Assert.True(game.RunUntil(() => condition != null));
		Assert.False(homepageService.ShouldShowReward());

		bagAmount = Held();
		GetMonsterTreasurePacketRes again = null;
		homepageService.GetRewardItem(res => again = res);
		Assert.True(game.RunUntil(() => again != null));
		Assert.NotEqual(0, again.errorCode);
		Assert.Null(again.rewardItem);
		Assert.Equal(bagAmount, Held());

		// The bonus monster's tap then is refused too, and the home page's buttons answer again.
		HomepageView home = Home(game);
		home.OnBonusClick(null);
		MessageWindow refusal = null;
		Assert.True(game.RunUntil(() => (refusal = UnityEngine.Object.FindObjectOfType<MessageWindow>()) != null));
		GameSession.Confirm(refusal);
		Assert.True(game.RunUntil(() => HomepageManager.manager.CanClick()));
		Assert.Equal(bagAmount, Held());
	}

	// The back key (HomepageBackCheck, which the home page carries) asks to log out: its continue button keeps the home
	// page, its other button goes back to LoginView.
	[Fact]
	public void TheBackKeyAsksToLogOutAndItsButtonsKeepTheHomePageOrLogOut()
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		HomepageView home = null;
		Assert.True(game.RunUntil(() => (home = ViewManager.Inst.CurrentView as HomepageView) != null && home != before && home.IsCurrentChildView(home) && UnityEngine.Object.FindObjectOfType<LoadingAnimation>() == null));
		MessageWindow ask = BackKey();
		Assert.Equal(new[] { "登出", "繼續遊戲", "返回登入" }, new[] { ask.shortTitle.text, ask.shortYesButtonName.text, ask.shortNoButtonName.text });
		GameSession.Confirm(ask);
		game.RunUntil(() => false, 30);
		Assert.Same(home, ViewManager.Inst.CurrentView);

		GameSession.Cancel(BackKey());
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LoginView login && !string.IsNullOrEmpty(login.serverLoginText.text), 3000));

		// The player plays again (the other tests go on logged in).
		GameSession.Tap(ViewManager.Inst.CurrentView, "PlayButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is View view && !(view is LoginView) && view.IsCurrentChildView(view), 3000));
	}

	// The home page's charts banner (BannerPanel, ChartsBanner): a banner with its picture for each running charts activity
	// of the operators' (Operations.json), turned every 5 seconds and by its next and prev buttons; the banner's tap opens
	// the charts on its activity.
	[Fact]
	public void TheChartsBannerTurnsItsActivitiesAndItsTapOpensTheCharts()
	{
		HomepageView home = Home(game);
		ChartsBannerTexture[] banners = null;
		Assert.True(game.RunUntil(() => (banners = home.BannerPanel.GetComponentsInChildren<ChartsBannerTexture>()).Length == 2
			&& banners.All(x => x.GetComponentInChildren<UITexture>().mainTexture != null)));
		UICenterOnChild center = home.BannerPanel.GetComponentInChildren<UICenterOnChild>();
		UnityEngine.GameObject shown = center.centeredObject;
		Assert.True(game.RunUntil(() => center.centeredObject != shown, 160));
		GameSession.Tap(home.BannerPanel.transform, "nextButton");
		Assert.Same(shown, center.centeredObject);
		GameSession.Tap(home.BannerPanel.transform, "prevButton");
		Assert.NotSame(shown, center.centeredObject);

		// The banner's show/hide button folds it away, and again shows it.
		foreach (bool shownNow in new[] { false, true })
		{
			GameSession.Tap(home, "BannerShowButton");
			Assert.Equal(shownNow, TeldatiaModuleManager.dataModule.homepageService.IsBannerShowNow);
			Assert.True(game.RunUntil(() => HomepageManager.manager.CanClick()));
		}

		// The banners are made from the later activity's (9422) to the earlier's (9421).
		long activityId = center.centeredObject == banners[0].gameObject ? 9422 : 9421;
		center.centeredObject.SendMessage("OnClick");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is ChartsSystem && ChartsSystem.IsInitEnd && ChartsSystem.CurrentActivityDetail != null, 1200));
		Assert.Equal(activityId, ChartsSystem.CurrentActivityDetail.activityId);
	}

	// The menu's button (ShowMenuButton) opens the home page's menu (MenuTop), whose buttons open their systems: the forge
	// workshop, the equipment, the treasures and the bag.
	[Fact]
	public void TheMenusButtonsOpenTheirSystems()
	{
		GameSession.Tap(Home(game), "ShowMenuButton");
		Assert.True(TeldatiaModuleManager.playerPrefsModule.GetBool("HOME_MENU_KEY", false));
		foreach (var (button, opened) in new (string, System.Func<bool>)[] {
			("SmeltButton", () => ViewManager.Inst.CurrentView is SmeltSystemEntrance),
			("EquipButton", () => ViewManager.Inst.CurrentView is HomepageEquipSystemVer5),
			("TreasureButton", () => ViewManager.Inst.CurrentView is TreasureSystemEntrance),
			("BagButton", () => BagWindow.Inst != null && BagWindow.Inst.gameObject.activeInHierarchy) })
		{
			GameSession.Tap(Home(game).MenuTop.transform, button);
			Assert.True(game.RunUntil(opened, 1200), button);
			// The view sets itself up a while (its Initialize) before the player goes home.
			game.RunUntil(() => false, 30);
		}
		GameSession.Tap(Home(game), "HideMenuButton");
	}

	/// <summary>The home page, as ChangeViewToHomepage opens it, once its opening windows (a package on offer...) are closed by the player.</summary>
	public static HomepageView Home(GameSession game)
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		HomepageView home = null;
		Assert.True(game.RunUntil(() =>
		{
			foreach (FrontView window in UnityEngine.Object.FindObjectsOfType<FrontView>().Where(x => !(x is LoadingAnimation)))
				window.OnClose();
			return (home = ViewManager.Inst.CurrentView as HomepageView) != null && home != before && HomepageManager.manager.CanClick();
		}));
		return home;
	}

	/// <summary>The player's back key, and the prompt it opens.</summary>
	private MessageWindow BackKey()
	{
		UnityEngine.Input.PressKey(UnityEngine.KeyCode.Escape);
		MessageWindow ask = null;
		Assert.True(game.RunUntil(() => (ask = UnityEngine.Object.FindObjectOfType<MessageWindow>()) != null && ask.shortMessage.text == TeldatiaModuleManager.dataModule.GetGameText("EXIT_GAME_MESSAGE")));
		return ask;
	}

	// The bulletin button of the account view asks the server for the bulletin's page and opens it in the web
	// window; the default marquee of the login and the operators' marquee message at its time show their messages.
	[Fact]
	public void TheBulletinOpensItsPageAndTheMarqueesShowTheirMessages()
	{
		LoginData.i18nBtns = LoginData.i18nBtns ?? new[] { true };
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToAccountInfo();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AccountInfoView && ViewManager.Inst.CurrentView != before));
		GameSession.Tap(ViewManager.Inst.CurrentView, "Btn_Bulletin");
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<placard>() != null && UnityEngine.Object.FindObjectOfType<placard>().gameObject.activeInHierarchy));
		// Its close button closes it.
		GameSession.Tap(UnityEngine.Object.FindObjectOfType<placard>(), "CloseButton");
		Assert.False(placard.IsOpen());

		var marqueeModule = (MarqueeModule)TeldatiaModuleManager.marqueeModule;
		string welcome = TeldatiaModuleManager.dataModule.LoadSourceData<MarqueeContextData>().First(x => x.key == 1).value;
		Assert.Equal(welcome, marqueeModule.GetRandomMarquee().contentCompile());

		// The operators' marquee message (Operations.json) comes at its time of day, as the server's loop broadcasts it.
		var server = (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network;
		VirtualServer.TimedMarquee operators = server.marquees[0];
		System.DateTime now = TeldatiaModuleManager.timeModule.Now;
		double minutes = (now.Date + System.TimeSpan.Parse(operators.time) - now).TotalMinutes;
		int queued = marqueeModule.MessageCount();
		game.Later((int)(minutes > 0 ? minutes : minutes + 1440) + 1, () => Assert.True(game.RunUntil(() => marqueeModule.MessageCount() > queued)));
		Assert.Equal(new Marquee { message = operators.message }.contentCompile(), ((IMarqueeModule)marqueeModule).GetNextMessage().Message);
	}
}
