using System.Collections;
using System.Linq;
using Packet;
using Xunit;

// Job 26, Angel Eye: choosing a country (AngelEyeSelectCountryWindow through AngelEyeService.SelectCountry) and
// sending a partner to cleanse a tile (AngelEyeService.StartCleansing, as the grid item does) against
// VirtualServer.AngelEye: the tile is cleansed on a timer and the purify items are paid; a busy tile is refused. A
// cleansing whose time is up reveals its tile; a monster tile's boss is fought (GetBossHP, StartBossBattle, the boss
// battle, which reports the boss's HP through BossBattleFinish and opens its report): a beaten boss pays and clears its tile;
// the map's one-touch receive window (AngelEyeConfirmOneTouchReceiveWindow) finishes the cleansings whose time is up.
// The boss battle view leaves the game scene, so these run in the battle tests' game.
[Collection("Battle")]
public class AngelEyeTests
{
	private readonly GameSession game;

	public AngelEyeTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static AngelEyeService Service
	{
		get { return (AngelEyeService)TeldatiaModuleManager.dataModule.angelEyeService; }
	}

	private static int Purify()
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.PURIFY);
		return pack == null ? 0 : pack.amount;
	}

	private void Run(IEnumerator routine)
	{
		bool done = false;
		ViewManager.Inst.StartCoroutine(Then(routine, () => done = true));
		Assert.True(game.RunUntil(() => done));
	}

	private static IEnumerator Then(IEnumerator routine, System.Action done)
	{
		yield return ViewManager.Inst.StartCoroutine(routine);
		done();
	}

	[Fact]
	public void ChoosingACountryAndCleansingATilePaysThePurifyItems()
	{
		CountryData[] open = Service.GetOpenCountryrList().ToArray();
		Assert.True(open.Length >= 2);
		// The server keeps its map between runs; choosing another country first gives a map all under fog.
		Run(Service.SelectCountry(open[0].id));
		Run(Service.SelectCountry(open[1].id));
		Assert.True(Service.GetResponse());
		Assert.Equal(open[1].id, Service.GetSelectCountry());

		Partner partner = TeldatiaModuleManager.dataModule.partnerService.partners.First();
		int before = Purify();
		Run(Service.StartCleansing(0, partner.id));
		Assert.True(Service.GetResponse());
		Assert.Equal(before - Constants.AngelEyeConst.START_CLEANSING_COST_AMOUNT, Purify());
		Assert.Equal((int)AngelEyeService.AngelEyeGridType.Cleansing, Service.GetAngelEyeGrid(0).type);
		Assert.True(Service.GetCleansingPartnerStatus(partner.id));

		// The same tile again is busy and costs nothing.
		Run(Service.StartCleansing(0, TeldatiaModuleManager.dataModule.partnerService.partners.Last().id));
		Assert.False(Service.GetResponse());
		Assert.Equal(before - Constants.AngelEyeConst.START_CLEANSING_COST_AMOUNT, Purify());
	}

	[Fact]
	public void ACleansedTileRevealsAMonsterWhoseBossIsBeaten()
	{
		CountryData[] open = Service.GetOpenCountryrList().ToArray();
		Run(Service.SelectCountry(open[0].id));
		Run(Service.SelectCountry(open[1].id));
		// What a tile hides is drawn at random; a fixed seed makes the draws the same every run.
		UnityEngine.Random.InitState(26);
		Partner[] cleansers = TeldatiaModuleManager.dataModule.partnerService.partners.Take(2).ToArray();
		int minutes = (int)ParameterData.Find(ParameterEnum.ANGEL_EYE_PURIFY_TIME) + 1;
		// Two tiles at a time (the VIP level's partners): the first tile is finished as its grid item does, the others by
		// the map's one-touch receive window, which finishes every cleansing whose time is up in one request.
		for (int first = 0; first < 4; first += 2)
		{
			int[] tiles = { first, first + 1 };
			for (int i = 0; i < tiles.Length; i++)
			{
				Run(Service.StartCleansing(tiles[i], cleansers[i].id));
				Assert.True(Service.GetResponse());
			}
			game.Later(minutes, () =>
			{
				if (first == 0)
				{
					Run(Service.CleansingFinish(0, () => { }));
					Assert.True(Service.GetResponse());
				}
				AngelEyeConfirmOneTouchReceiveWindow.OpenByResources();
				AngelEyeConfirmOneTouchReceiveWindow window = null;
				Assert.True(game.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<AngelEyeConfirmOneTouchReceiveWindow>()) != null));
				Assert.Equal(first == 0 ? "1" : "2", window.GetComponentsInChildren<UILabel>(true).Single(x => x.name == "finishCount").text);
				window.OnClick_ConfirmButton();
				Assert.True(game.RunUntil(() => tiles.All(x => Service.GetAngelEyeGrid(x).type != (int)AngelEyeService.AngelEyeGridType.Cleansing)));
			});
		}
		int monster = Enumerable.Range(0, 4).FirstOrDefault(x => Service.GetAngelEyeGrid(x).type == (int)AngelEyeService.AngelEyeGridType.Monster, -1);
		Assert.True(monster >= 0);

		long hp = -1;
		Run(Service.GetBossHP(monster, x => hp = x));
		Assert.Equal(300, hp);
		// The team the battle adjust view sets goes to the fight; on auto (the battle view's mode button) it kills the
		// boss, the battle reports its HP through BossBattleFinish and the report opens with the pay.
		Partner[] team = TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).ToArray();
		TeldatiaModuleManager.dataModule.teamService.team = team;
		int money = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.MONEY).amount;
		Run(Service.StartBossBattle(0, team.Select(x => x.id).ToList()));
		Assert.True(Service.GetResponse());
		game.Auto();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AngelEyeBossBattleReportViewTop, 6000));
		Assert.Equal(money + 100, TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.MONEY).amount);
		Assert.Equal((int)AngelEyeService.AngelEyeGridType.Clear, Service.GetAngelEyeGrid(monster).type);

		// The beaten boss's tile has no boss left to fight.
		Run(Service.GetBossHP(monster, x => hp = x));
		Assert.False(Service.GetResponse());
	}
}
