using Packet;
using Xunit;

// Job 34, rookie missions: opening the current newcomer mission (BeginnerMissionHomeView with no close time asks
// BeginnerMissionService.SendRookieMissionOpenTimePacket) starts its time window on VirtualServer.Rookie once; its
// "go to mission" finds the first-time player's story country (the first story node opened at login) open.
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
	public void OpeningTheCurrentMissionStartsItsWindowOnce()
	{
		int progress = Service.BeginnerMissionprogress;
		Assert.NotNull(Service.getRookieMissionDataCount(progress));
		Assert.Equal(0, Open(progress));
		long close = Service.BeginnerMissionCloseTime;
		Assert.NotEqual(-1, close);
		Assert.Equal(progress, Service.BeginnerMissionprogress);
		Assert.False(Service.getTimeOutPace());

		// Asked again, the window runs on from where it was.
		Assert.Equal(0, Open(progress));
		Assert.Equal(close, Service.BeginnerMissionCloseTime);

		// The mission's track counts its lists.
		Assert.Equal(1, Service.BeginMissionCount()[1]);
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
	public void GoingToTheMissionFindsTheStoryCountryOpen()
	{
		// As BeginnerMissionHomeView.OnGoToMissionButtonClicked asks, on the progress the login reads.
		var missions = TeldatiaModuleManager.dataModule.missionService;
		missions.MissionProgressInit();
		Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		long country = missions.MasterCountryID;
		Assert.NotNull(missions.GetCountryData(country));
		Assert.False(missions.IsCountryLock(country));
	}
}
