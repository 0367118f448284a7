using System.Collections;
using System.Linq;
using Packet;
using Xunit;

// Job 26, Angel Eye: GUIModule.ChangeViewToAngelEye opens MissionCountryView, whose Angel Eye button asks for a
// country (AngelEyeSelectCountryWindow) and then for the switch to it, and opens its map (AngelEyeMap). A tile's tap
// opens the partner window, where a partner starts its cleansing for the purify item (a busy tile is refused and costs
// nothing; its cleansing partner's tap offers a speed-up, for clear tickets) and the one-touch button sends idle partners to every other
// free tile; once their time is up, the tile's
// finish and the map's one-touch receive window (AngelEyeConfirmOneTouchReceiveWindow) reveal the tiles, and a dug
// mine's tap pays, against VirtualServer.AngelEye. A monster tile's tap opens its boss's stage (MissionStageView, with the boss's HP), whose
// battle button opens the battle adjust; its battle button starts the boss battle with the team and the helper picked,
// fought on auto (the boss hurts the team; the battle reports the boss's HP through BossBattleFinish and opens its
// report), and a beaten boss pays and clears its tile.
// The boss battle view leaves the game scene, so this runs in the battle tests' game.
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

	private static int Type(int index)
	{
		AngelEyeGrid grid = Service.GetAngelEyeGrid(index);
		return grid == null ? -1 : grid.type;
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

	/// <summary>A window the view opened, once it is there.</summary>
	private T Window<T>() where T : UnityEngine.Component
	{
		T window = null;
		Assert.True(game.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<T>()) != null && window.gameObject.activeInHierarchy));
		return window;
	}

	[Fact]
	public void ACountryIsChosenItsTilesCleansedFromItsMapAndAMonstersBossBeaten()
	{
		CountryData[] open = Service.GetOpenCountryrList().ToArray();
		// The clear tickets a cleansing's speed-up takes (one a SPEED_UP_TIME_UNIT minutes left), held before the tiles read them.
		GameSession.Give(Constants.ItemId.CD_CLEAR_TICKET, 6);
		int tickets = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.CD_CLEAR_TICKET).amount;
		TeldatiaModuleManager.guiModule.ChangeViewToAngelEye();
		AngelEyeSelectCountryWindow countries = Window<AngelEyeSelectCountryWindow>();
		AngelEyeSelectCountryItem[] items = null;
		Assert.True(game.RunUntil(() => (items = countries.GetComponentsInChildren<AngelEyeSelectCountryItem>()).Length == open.Length));
		// The player taps the second row's toggle (shown a frame before), which lets the confirm button take its country.
		UnityEngine.EngineLoop.RunFrame();
		items[1].SendMessage("OnClick");
		GameSession.Tap(countries, "confirmButton");
		// The choice is asked once more, and then the switch to its country.
		Assert.Equal("確定要淨化" + open[1].name + "嗎？", Window<MessageWindow>().shortMessage.text);
		GameSession.Confirm(Window<MessageWindow>());
		Assert.True(game.RunUntil(() => Service.GetSelectCountry() == open[1].id));
		Assert.Equal("正在淨化" + open[1].name + "，是否前往？", Window<MessageWindow>().shortMessage.text);
		GameSession.Confirm(Window<MessageWindow>());
		AngelEyeMap map = MissionCountryView.Inst.AngelEyeMap;
		Assert.True(game.RunUntil(() => map.gameObject.activeSelf && map.MapGrids != null && map.MapGrids.Count(x => x != null) == 3));
		AngelEyeGridItem[] tiles = map.MapGrids.Cast<AngelEyeGridItem>().ToArray();

		// A tile's cleansing by the partner chosen in its window, for the purify items.
		int before = Purify();
		GameSession.Tap(tiles[0], "gridButton");
		AngelEyeSelectCleansingPartnerWindow partners = Window<AngelEyeSelectCleansingPartnerWindow>();
		AngelEyeSelectCleansingPartnerItem partner = null;
		Assert.True(game.RunUntil(() => (partner = partners.GetComponentsInChildren<AngelEyeSelectCleansingPartnerItem>().FirstOrDefault()) != null));
		// The player taps the row's toggle (shown a frame before), which starts the cleansing at once.
		UnityEngine.EngineLoop.RunFrame();
		partner.GetComponentInChildren<UIToggle>().SendMessage("OnClick");
		Assert.True(game.RunUntil(() => Type(0) == (int)AngelEyeService.AngelEyeGridType.Cleansing));
		int cost = Constants.AngelEyeConst.START_CLEANSING_COST_AMOUNT;
		Assert.Equal(before - cost, Purify());
		long cleanser = Service.GetAngelEyeGrid(0).id;
		Assert.True(Service.GetCleansingPartnerStatus(cleanser));
		// The cleansing partner's tap offers its speed-up, whose confirm ends its time for the clear tickets.
		GameSession.Tap(tiles[0], "cleansingUI");
		AngelEyeTreasureUnlockWindow speedUp = Window<AngelEyeTreasureUnlockWindow>();
		Assert.Equal("加速淨化", speedUp.GetComponentsInChildren<UILabel>(true).Single(x => x.name == "title").text);
		GameSession.Tap(speedUp, "ConfirmButton");
		Assert.True(game.RunUntil(() => tiles[0].GetComponentsInChildren<UIButton>().Any(x => x.name == "cleansingFinishButton")));
		Assert.Equal(tickets - 6, TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.CD_CLEAR_TICKET).amount);
		// The same tile again (which its grid item no longer offers) is busy and costs nothing.
		Run(Service.StartCleansing(0, TeldatiaModuleManager.dataModule.partnerService.partners.Last().id));
		Assert.False(Service.GetResponse());
		Assert.Equal(before - cost, Purify());

		// Another tile's window: its one-touch button sends idle partners to every free tile.
		GameSession.Tap(tiles[1], "gridButton");
		partners = Window<AngelEyeSelectCleansingPartnerWindow>();
		GameSession.Tap(partners, "oneTouchSetButton");
		Assert.True(game.RunUntil(() => Enumerable.Range(0, 3).All(x => Type(x) == (int)AngelEyeService.AngelEyeGridType.Cleansing)));
		Assert.Equal(before - 3 * cost, Purify());

		// Their time up: the first tile by its finish, the others by the map's one-touch receive window.
		int minutes = (int)ParameterData.Find(ParameterEnum.ANGEL_EYE_PURIFY_TIME) + 1;
		game.Later(minutes, () =>
		{
			GameSession.Tap(tiles[0], "cleansingFinishButton");
			// A gift or an empty tile found claims its reward at once (OnGetCleansingResult), and is then no longer due.
			Assert.True(game.RunUntil(() => new[] { AngelEyeService.AngelEyeGridType.Cleansing, AngelEyeService.AngelEyeGridType.Gift, AngelEyeService.AngelEyeGridType.None_Event }.All(x => Type(0) != (int)x)));
			GameSession.Tap(map, "oneTouchReceiveButton");
			AngelEyeConfirmOneTouchReceiveWindow window = Window<AngelEyeConfirmOneTouchReceiveWindow>();
			Assert.Equal("2", window.GetComponentsInChildren<UILabel>(true).Single(x => x.name == "finishCount").text);
			// What a tile hides is drawn at random as the server takes the receive; a seed set right before it makes
			// the draws the same every run (the server loops' timing draws from the same generator between frames).
			// (The tap with no frame before it.)
			UnityEngine.Random.InitState(26);
			window.GetComponentsInChildren<UIButton>(true).Single(x => x.name == "ConfirmButton").SendMessage("OnClick");
			Assert.True(game.RunUntil(() => Enumerable.Range(0, 3).All(x => Type(x) != (int)AngelEyeService.AngelEyeGridType.Cleansing)));
		});
		int monster = Enumerable.Range(0, 3).FirstOrDefault(x => Type(x) == (int)AngelEyeService.AngelEyeGridType.Monster, -1);
		Assert.True(monster >= 0);

		// The diamond mine found, tapped once its dig is done, pays its diamond and clears its tile.
		game.Later(2 * minutes, () =>
		{
			int mine = Enumerable.Range(0, 3).Last(x => Type(x) == (int)AngelEyeService.AngelEyeGridType.Mine_ShopCoin);
			int coins = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN).amount;
			GameSession.Tap(tiles[mine], "gridButton");
			Assert.True(game.RunUntil(() => Type(mine) == (int)AngelEyeService.AngelEyeGridType.Clear));
			GameSession.TapMask(Window<PackageWindow>());
			Assert.Equal(coins + 1, TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN).amount);
		});

		// The monster tile's tap (once the reveal's result on the tiles is gone, 1.5 s) asks for the boss's HP and opens
		// its stage with it; the stage's battle button opens the battle adjust, whose helper rows list the server's
		// players: with the team picked and a helper, its battle button starts the boss battle, where the boss's blows
		// hurt the team; on auto the team kills the boss, the battle reports its HP through BossBattleFinish and the
		// report opens with the pay.
		UnityEngine.EngineLoop.RunFrames(45);
		GameSession.Tap(tiles[monster], "gridButton");
		MissionStage stage = Window<MissionStage>();
		Assert.Equal("100.00%", stage.GetComponentsInChildren<UILabel>(true).Single(x => x.name == "bossHpPercentText").text);
		int money = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.MONEY).amount;
		GameSession.Tap(stage, "BattleButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		View adjust = ViewManager.Inst.CurrentView;
		SingleBattleHelper helper = null;
		Assert.True(game.RunUntil(() => (helper = adjust.GetComponentsInChildren<SingleBattleHelper>().FirstOrDefault(x => x.BATTLE_HELPER != null)) != null));
		GameSession.Tap(adjust, "editTeamButton");
		MissionTests.PickTeam(adjust.GetComponentInChildren<EditTeamUI>());
		GameSession.Tap(helper, "battleHelperButton");
		GameSession.Tap(adjust, "battleButton");
		game.Auto();
		Assert.Equal(helper.BATTLE_HELPER.partnerId, ActorManager.instance.prepHeros[3].GetModel().GetPartner().id);
		Assert.True(game.RunUntil(() => ActorManager.instance.prepHeros.Any(x => x != null && x.model.attributes.hp.value < x.model.attributes.hp.max), 3000));
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AngelEyeBossBattleReportViewTop, 6000));
		Assert.Equal(money + 100, TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.MONEY).amount);
		Assert.Equal((int)AngelEyeService.AngelEyeGridType.Clear, Service.GetAngelEyeGrid(monster).type);

		// The beaten boss's tile has no boss left to fight.
		Run(Service.GetBossHP(monster, x => { }));
		Assert.False(Service.GetResponse());
	}
}
