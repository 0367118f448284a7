using System.Linq;
using Packet;
using Xunit;

// Job 34, rookie missions: the home page's rookie banner (BeginnerMissionHomeView, made from the activityBanner
// prefab) opens the current newcomer mission's window (its button, RunaBtn), which with no close time
// yet starts the mission's time window on VirtualServer.Rookie (RookieMissionOpenTimePacket) once; its "go to mission"
// button finds the first-time player's story country open and goes to the mission map on it, whose node lists the
// step's mission (MissionListData.group: the node's missionListGroup holds the rookie lists). The step's mission won
// in its window completes it (the server's ROOKIEMISSION hint) and mails its rewards; won after it, the step stays
// open. Closed, the banner goes on to the next step. A game of their own, as the tutorial's tests win the rookie lists.
[Collection("Rookie")]
public class RookieTests
{
	private readonly GameSession game;

	public RookieTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static IBeginnerMissionService Service
	{
		get { return TeldatiaModuleManager.dataModule.beginnerMissionService; }
	}

	private int Open(int progress)
	{
		int? code = null;
		Service.SendRookieMissionOpenTimePacket(progress, e => code = e);
		Assert.True(game.RunUntil(() => code != null));
		return code.Value;
	}

	// The banner as the home page makes it (its call for the activityBanner prefab, which carries the banner's script),
	// on the home page (a new one: the home page is loaded anew, which ends the one shown before).
	internal static BeginnerMissionHomeView HomeBanner(GameSession game)
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView && ViewManager.Inst.CurrentView != before));
		BeginnerMissionHomeView banner = null;
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject("activityBanner", ViewManager.Inst.CurrentView.transform, x => banner = x.GetComponent<BeginnerMissionHomeView>()));
		Assert.True(game.RunUntil(() => banner != null));
		return banner;
	}

	[Fact]
	public void TheBannerOpensTheCurrentMissionOnceAndGoesToItsMissionMap()
	{
		BeginnerMissionHomeView banner = HomeBanner(game);
		var missions = TeldatiaModuleManager.dataModule.missionService;
		missions.MissionProgressInit();
		Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		int progress = Service.BeginnerMissionprogress;
		GameSession.Tap(banner, "RunaBtn");
		Assert.True(game.RunUntil(() => Service.BeginnerMissionCloseTime != -1));
		Assert.Equal(Service.getRookieMissionDataCount(progress).title, banner.transform.Find("RankText").GetComponent<UILabel>().text);
		long close = Service.BeginnerMissionCloseTime;
		Assert.False(Service.getTimeOutPace());
		Assert.Equal(1, Service.BeginMissionCount()[1]);

		// Asked again, the window runs on from where it was.
		Assert.Equal(0, Open(progress));
		Assert.Equal(close, Service.BeginnerMissionCloseTime);

		// Once the missions before the step's in its list are won, as the player plays them, the go button's map lists
		// the step's mission on its node (the node's tap), in the row that shows its name and place in its list, whose
		// tap opens its stage.
		RookieMissionData step = Service.getRookieMissionDataCount(progress);
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		foreach (MissionData before in step.mission.belong.missionGroup.Where(x => x.progress < step.mission.progress))
		{
			MissionTests.Win(game, before, 1);
		}
		GameSession.Tap(banner, "GoToMissionButton");
		Assert.Equal(missions.MasterCountryID, missions.LastCountryID);
		MissionCountryView map = null;
		Assert.True(game.RunUntil(() => (map = ViewManager.Inst.CurrentView as MissionCountryView) != null && map.IsCurrentChildView(map) && UnityEngine.Object.FindObjectOfType<LoadingAnimation>() == null));
		UnityEngine.Object.FindObjectsOfType<MissionMapItem>().Single(x => x.nodeData == step.mission.belong.belong).SendMessage("OnClick");
		// The card of a list whose mission was won since slides the next mission in (1.5 s), then takes taps.
		Assert.True(game.RunUntil(() => map.GetComponentsInChildren<MainMissionObject>().Length > 0));
		game.RunUntil(() => false, 120);
		string place = step.mission.progress + "/" + step.mission.belong.missionGroup.Length;
		MainMissionObject row = map.GetComponentsInChildren<MainMissionObject>().Single(x => x.missionName.text == step.mission.name && x.missionProgress.text == place);
		row.SendMessage("OnClick");
		Assert.True(game.RunUntil(() => map.GetComponentInChildren<MissionStageView>() is MissionStageView stage && stage.IsCurrentChildView(stage)));
	}

	[Fact]
	public void AMissionFurtherOnIsRefusedAndChangesNothing()
	{
		int progress = Service.BeginnerMissionprogress;
		long close = Service.BeginnerMissionCloseTime;
		RookieMissionOpenTimePacketRes res = null;
		View.SendPacketToServer<RookieMissionOpenTimePacketRes>(new RookieMissionOpenTimePacket { progress = progress + 2 }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null));
		Assert.NotEqual(0, res.errorCode);
		Assert.Equal(progress, res.newProgress);
		Assert.Equal(close, Service.BeginnerMissionCloseTime);
		Assert.Equal(progress, Service.BeginnerMissionprogress);
	}

	[Fact]
	public void AStepWonInItsTimeCompletesAndMailsItsRewardAndOneNotWonStaysOpen()
	{
		BeginnerMissionHomeView banner = HomeBanner(game);
		GameSession.Tap(banner, "RunaBtn");
		Assert.True(game.RunUntil(() => Service.BeginnerMissionCloseTime != -1));
		RookieMissionData step = Service.getRookieMissionDataCount(Service.BeginnerMissionprogress);
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		TeldatiaModuleManager.dataModule.missionService.BattleMissionType = MissionType.Normal;
		TeldatiaModuleManager.dataModule.missionService.BattleType = BattleType.None;

		// Won after its close time, the step stays open.
		game.Later(step.openHours * 60 + 1, () => MissionTests.Win(game, step.mission, 1));
		game.RunUntil(() => false, 30);
		Assert.False(Service.CheckMissionFinishInTime());

		MissionTests.Win(game, step.mission, 1);
		Assert.True(game.RunUntil(() => Service.CheckMissionFinishInTime()));
		MailListPacketRes mails = game.Send<MailListPacketRes>(new MailListPacket { systemState = 1 });
		Mail mail = mails.mails.Single(x => x.title == step.title);
		Assert.Equal(step.amount1, mail.attachments.Single(x => x.itemId == step.item1.id).amount);

		// Closed once the next step's condition is won, the banner goes on to the next step, whose window opens.
		MissionTests.Win(game, Service.getRookieMissionDataCount(Service.BeginnerMissionprogress + 1).missionCondition, 1);
		banner.CloseBtnLogic();
		Assert.True(game.RunUntil(() => Service.BeginnerMissionprogress == step.id + 1 && Service.BeginnerMissionCloseTime != -1));
	}
}

[CollectionDefinition("Rookie")]
public class RookieCollection : ICollectionFixture<GameSession>
{
}

// A new player plays node 9201's rows in the order the map shows them before the banner comes, so both steps'
// missions are won before their windows open; each step then completes as its window opens and mails its reward. A game
// of its own, as the rookie tests open step 1's window first.
[Collection("RookieInOrder")]
public class RookieInOrderTests
{
	private readonly GameSession game;

	public RookieInOrderTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	[Fact]
	public void RowsWonBeforeTheBannerCompleteEachStepAsItsWindowOpens()
	{
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		TeldatiaModuleManager.dataModule.missionService.BattleMissionType = MissionType.Normal;
		TeldatiaModuleManager.dataModule.missionService.BattleType = BattleType.None;
		foreach (long id in new long[] { 9401, 1300000002, 1300000003, 1300000004, 1300000005, 1300000006 })
		{
			MissionTests.Win(game, TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == id), 1);
		}
		BeginnerMissionHomeView banner = RookieTests.HomeBanner(game);
		GameSession.Tap(banner, "RunaBtn");
		Completed(1);
		// Closed, the banner opens step 2, whose condition and mission are won too.
		banner.CloseBtnLogic();
		Completed(2);
	}

	// The step is current and finished in time, and its mail carries its reward.
	private void Completed(int progress)
	{
		IBeginnerMissionService service = TeldatiaModuleManager.dataModule.beginnerMissionService;
		RookieMissionData step = service.getRookieMissionDataCount(progress);
		Assert.True(game.RunUntil(() => service.BeginnerMissionprogress == progress && service.CheckMissionFinishInTime()));
		Mail mail = game.Send<MailListPacketRes>(new MailListPacket { systemState = 1 }).mails.Single(x => x.title == step.title);
		Assert.Equal(step.amount1, mail.attachments.Single(x => x.itemId == step.item1.id).amount);
	}
}

[CollectionDefinition("RookieInOrder")]
public class RookieInOrderCollection : ICollectionFixture<GameSession>
{
}
