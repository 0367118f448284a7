using System;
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

	[Fact]
	public void TheAnnouncementEditedIsTheOneTheLeagueShows()
	{
		GetInfo();
		Assert.True(League.IsAlreadyJoin());
		string text = "Meet at nine " + DateTime.Now.Ticks;

		Assert.True(EditAnnouncement(text));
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

	[Fact]
	public void WorshipCostsItsCurrencyOnceADay()
	{
		GetInfo();
		LeagueInvestmentData row = League.GetWorshipList()[0];
		var bag = TeldatiaModuleManager.dataModule.bagService;
		int coinBefore = bag.FindByItemId(row.useMoney.id).amount;
		int foundationBefore = League.Foundation;
		Assert.True(League.CanWorship());
		int? code = null;
		League.WorshipGoddess(row.investmentNumber, c => code = c);
		Assert.True(game.RunUntil(() => code != null));

		Assert.Equal(0, code);
		Assert.Equal(coinBefore - row.cost, bag.FindByItemId(row.useMoney.id).amount);
		Assert.Equal(foundationBefore + row.gainLeagueFund, League.Foundation);

		int? again = null;
		League.WorshipGoddess(row.investmentNumber, c => again = c);
		Assert.True(game.RunUntil(() => again != null));
		GetInfo();

		Assert.Equal((int)LeagueService.ErrorCodeNumber.WorshipAlready, again);
		Assert.Equal(coinBefore - row.cost, bag.FindByItemId(row.useMoney.id).amount);
		Assert.False(League.CanWorship());
	}
}
