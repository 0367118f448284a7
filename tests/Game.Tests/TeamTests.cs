using System.Linq;
using Packet;
using Xunit;

// Team leader: AccountInfoView sends the chosen partner through AccountInfoManager.SendChangeLeaderPartnerPacket and,
// on OK, makes it the account's leader icon (playerService.playerIconID).
[Collection("Game")]
public class TeamTests
{
	private readonly GameSession game;

	public TeamTests(GameSession game)
	{
		this.game = game;
	}

	private int ChangeLeader(long partnerId)
	{
		int? errorCode = null;
		AccountInfoManager.SendChangeLeaderPartnerPacket(partnerId, code => errorCode = code);
		Assert.True(game.RunUntil(() => errorCode != null), "no answer to ChangeLeaderPartnerPacket");
		return errorCode.Value;
	}

	[Fact]
	public void AnOwnedPartnerBecomesLeaderAndOneNotOwnedIsRefused()
	{
		Assert.True(game.LoggedIn);
		var playerService = TeldatiaModuleManager.dataModule.playerService;
		Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		Partner next = partners[0].id != playerService.playerIconID ? partners[0] : partners[1];

		Assert.Equal(0, ChangeLeader(next.id));
		playerService.playerIconID = next.id;
		Assert.Equal(-221801, ChangeLeader(-1));
		Assert.Equal(next.id, playerService.playerIconID);
	}

	// Job 7: the home page's team view (TeamUpView) edits the player's own team (EditTeamUI): the partner rows tapped
	// till it is full, its confirm saves it on the server and goes back to the home page.
	[Fact]
	public void TheTeamViewSavesThePickedTeamAndGoesBack()
	{
		Assert.True(game.LoggedIn);
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));
		TeldatiaModuleManager.guiModule.ChangeViewToTeamUpSystem();
		EditTeamUI edit = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is TeamUpView && (edit = ViewManager.Inst.CurrentView.GetComponentInChildren<EditTeamUI>()) != null
			&& edit.GetComponentsInChildren<SingleJoinPartner>().Length > 0, 1200));
		foreach (SingleTeamMember member in edit.GetComponentsInChildren<SingleTeamMember>().Where(x => x.PARTNER_ID != -1))
		{
			GameSession.Tap(member, "teamMemberButton");
		}
		long[] team = MissionTests.PickTeam(edit);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));
		Assert.Equal(team, TeldatiaModuleManager.dataModule.arenaService.GetDefendTeamSelf());
	}
}
