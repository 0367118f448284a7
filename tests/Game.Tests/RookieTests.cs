using Packet;
using Xunit;

// Job 34, rookie missions: the home page's rookie banner (BeginnerMissionHomeView, made from the activityBanner
// prefab) opens the current newcomer mission's window (its button, RunaBtn), which with no close time
// yet starts the mission's time window on VirtualServer.Rookie (RookieMissionOpenTimePacket) once; its "go to mission"
// button finds the first-time player's story country open and goes to the mission map on it.
[Collection("Game")]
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

	[Fact]
	public void TheBannerOpensTheCurrentMissionOnceAndGoesToItsMissionMap()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView));
		var missions = TeldatiaModuleManager.dataModule.missionService;
		missions.MissionProgressInit();
		Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		// The banner as the home page makes it: the activityBanner prefab's placeholder, on the home page.
		BeginnerMissionHomeView banner = UnityEngine.Placeholder.Create("activityBanner").GetComponent<BeginnerMissionHomeView>();
		banner.transform.parent = ViewManager.Inst.CurrentView.transform;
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

		banner.OnGoToMissionButtonClicked();
		Assert.Equal(missions.MasterCountryID, missions.LastCountryID);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView));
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
}
