using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;

// Job 25, Infinite battle, through InfiniteView as the home page's infinite building opens it: its season info, its name panes (the boss and partners of the stage reached, the partners' models), its stage infos' monster and partner lists, a
// run ended by its pause window's quit (a run to its fall: BattleKindsTests), its buttons (tapped) for the honour list and the
// player's own record (child views opened on the server's answers), the raid on the week's record, the bingo board's
// purify and line rewards (its child view ClearSystemNew), and the tickets that BuyCoinWindow's rows buy for diamonds, as many times a
// day as the VIP level allows, through NetworkModule to VirtualServer.
[Collection("Game")]
public class InfiniteTests
{
	private const int BuyId = 1;
	private const int CountMax = -300203;

	private readonly GameSession game;

	public InfiniteTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}

	private int Buy()
	{
		InfiniteBuyTiekctPacketRes res = null;
		TeldatiaModuleManager.dataModule.buyItemService.BuyInfiniteTicketByIndex(BuyId, r => res = r);
		Assert.True(game.RunUntil(() => res != null));
		return res.errorCode;
	}

	/// <summary>The player's tap, once the view's click throttle lets it through, till its child view T is the current one.</summary>
	private T Child<T>(System.Action tap) where T : View
	{
		T child = null;
		UnityEngine.EngineLoop.RunFrames(30);
		tap();
		Assert.True(game.RunUntil(() => (child = ViewManager.Inst.CurrentView.GetComponentsInChildren<T>(true).FirstOrDefault(x => x.GetType() == typeof(T) && x.gameObject.activeSelf && x.IsCurrentChildView(x))) != null));
		return child;
	}

	/// <summary>A purify button's tap on the board, once its draw before has played, till its draw came.</summary>
	private void Purify(InfiniteBingoView board, string button)
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		Acquisition before = infinite.newPurifyReward;
		Assert.True(game.RunUntil(() => !board.Mask.activeSelf, 1200));
		GameSession.Tap(board, button);
		Assert.True(game.RunUntil(() => infinite.newPurifyReward != before));
	}

	/// <summary>The raid button's tap and its cost window's confirm.</summary>
	private void Raid(InfiniteView view)
	{
		GameSession.Tap(view, "RaidsButton");
		CostWindow cost = null;
		Assert.True(game.RunUntil(() => (cost = UnityEngine.Object.FindObjectOfType<CostWindow>()) != null));
		GameSession.Tap(cost, "ConfirmButton");
	}

	/// <summary>
	/// A run from the stage info's fight button through the battle adjust's battle button, with that team: on auto the
	/// stage's monsters hurt it and it wins the first stage, whose points are reported; the next stage's info.
	/// </summary>
	public static InfiniteBattleInfo WinFirstStage(GameSession game, InfiniteBattleInfoView stageInfo, long[] team)
	{
		TeldatiaModuleManager.dataModule.infiniteService.SetupAttackTeam(team);
		GameSession.Tap(stageInfo, "GoFightButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		UnityEngine.EngineLoop.RunFrames(60);
		GameSession.Tap(ViewManager.Inst.CurrentView, "battleButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is InfiniteBattleViewTop, 1200));
		game.Auto();
		var hero = ActorManager.instance.GetUseHero();
		Assert.True(game.RunUntil(() => hero.GetHP() < hero.GetMaxHP(), 3000));
		InfiniteBattleInfo next = null;
		Assert.True(game.RunUntil(() => (next = UnityEngine.Object.FindObjectOfType<InfiniteBattleInfo>()) != null, 6000));
		Assert.True(TeldatiaModuleManager.dataModule.infiniteService.battleRankPoint > 0);
		return next;
	}

	/// <summary>
	/// The lobby's name panes once its models are made: the boss of that stage, the one after the week's record (LV,
	/// name, lit stars), and the names of the stage's recommended partners over their places.
	/// </summary>
	private void LobbyShowsStage(InfiniteView view, int stage)
	{
		InfiniteStageData data = TeldatiaModuleManager.dataModule.infiniteService.lastInfiniteStageData;
		Assert.Equal(stage, data.stage);
		InfiniteMonsterNameUI boss = view.MonsterNameUI.GetComponents<InfiniteMonsterNameUI>().Single();
		// Its stars' sprites are set as their atlas loads.
		Assert.True(game.RunUntil(() => view.MonsterNameUI.activeInHierarchy && boss.MosterName.text == data.bossInfo.name
			&& boss.Star.Count(x => x.spriteName == "ImgClearingStarActive") == data.bossInfo.rank));
		Assert.Equal("LV:" + data.bossInfo.level, boss.LV.text);
		Assert.Equal(data.recommendChar.Select(x => TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(long.Parse(x)).name),
			view.CharNameUI.Where(x => x.activeInHierarchy).Select(x => x.GetComponentsInChildren<UILabel>().Single().text));
		// Under the names the partners' models stand, running.
		Assert.True(game.RunUntil(() => view.CharactorPosition.Take(data.recommendChar.Length).All(x => x.transform.childCount > 0)));
		Assert.Equal(data.recommendChar.Select(x => TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(long.Parse(x)).model + "(Clone)"),
			view.CharactorPosition.Take(data.recommendChar.Length).Select(x => x.transform.GetChild(0).name));
		Assert.All(view.CharactorPosition.Take(data.recommendChar.Length), x => Assert.True(x.GetComponentInChildren<UnityEngine.Animator>().GetCurrentAnimatorStateInfo(0).IsName("Run")));
	}

	/// <summary>
	/// A stage info's lists: the stage's monsters (name, LV, race) and, shown by its recommend button, its recommended
	/// partners (name, stars).
	/// </summary>
	private void StageInfoLists(InfiniteBattleInfoView info, int stage)
	{
		Assert.True(game.RunUntil(() => info.monsterList.GetItemList() != null && info.heroList.GetItemList() != null));
		var dataModule = TeldatiaModuleManager.dataModule;
		InfiniteStageData data = dataModule.LoadSourceData<InfiniteStageData>().Single(x => x.stage == stage);
		var monsters = data.monsterInfo.Select(x => dataModule.LoadSourceData<MonsterData>().Single(m => m.id == long.Parse(x))).ToList();
		Assert.NotEmpty(monsters);
		Assert.Equal(monsters.Select(x => x.name + " LV." + x.level + " " + x.race.raceName + " " + x.rank),
			info.monsterList.GetItemList().Where(x => x.gameObject.activeSelf).Cast<InfiniteMonsterInfo>()
				.Select(x => x.MonsterName.text + " " + x.MonsterLevel.text + " " + x.MonsterType.text + " " + x.MonsterStars.Count(star => star.activeSelf)));
		bool shown = info.recommendPane.activeSelf;
		GameSession.Tap(info, "recommendButton");
		Assert.NotEqual(shown, info.recommendPane.activeSelf);
		var partners = info.heroList.GetItemList().Where(x => x.gameObject.activeSelf).Cast<InfiniteHeroInfo>().ToList();
		Assert.Equal(data.recommendChar.Select(x => dataModule.partnerService.GetPartnerDataByID(long.Parse(x))).Select(x => x.name + " " + x.initialRank),
			partners.Select(x => x.HeroName.text + " " + x.HeroStars.Count(star => star.activeSelf)));
	}

	/// <summary>
	/// The player's taps on the close buttons of the windows that the home page shows one by one as it opens (the bulletin,
	/// the daily reward, the packs on offer: the close of the pack shown, not its buy window's), till it takes taps.
	/// </summary>
	private void CloseHomeWindows()
	{
		int frame = 0;
		Assert.True(game.RunUntil(() =>
		{
			UIButton close = UnityEngine.Object.FindObjectsOfType<FrontView>().SelectMany(x => x.GetComponentsInChildren<UIButton>())
				.FirstOrDefault(x => x.name == "CloseButton" || x.name.EndsWith("_BtnClose") && x.name != "Windows_BtnClose" && x.onClick.Count > 0);
			if (!HomepageManager.manager.CanClick() && close != null && ++frame % 30 == 0)
			{
				EventDelegate.Execute(close.onClick);
			}
			return HomepageManager.manager.CanClick();
		}, 1200));
	}

	private static string ShownErrorCode()
	{
		MessageWindow window = UnityEngine.Object.FindObjectOfType<MessageWindow>();
		return window == null || window.longErroeCodeText == null ? null : window.longErroeCodeText.text;
	}

	[Fact]
	public void TicketsAreBoughtForDiamondsUpToTheVipLimitOfTheDay()
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		var buyItem = TeldatiaModuleManager.dataModule.buyItemService;
		Assert.Equal(0, game.Call(cb => infinite.GetInitInfo(InfiniteBattleService.InfoState.Empty, cb)));

		// The ticket window, as the raid's message offers it when tickets are short: a row a ticket offer.
		BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.InfiniteTicket);
		BuyCoinItem offer = null;
		Assert.True(game.RunUntil(() => (offer = UnityEngine.Object.FindObjectsOfType<BuyCoin>().Where(x => x.buyType == BuyCoinWindow.BuyType.InfiniteTicket)
			.SelectMany(x => x.GetComponentsInChildren<BuyCoinItem>()).FirstOrDefault(x => x.name == BuyId.ToString("D3"))) != null));
		InfiniteBuyData row = buyItem.GetBuyInfiniteTicketDataById(BuyId);
		long ticket = Constants.ItemId.INFINITE_TICKET;
		long diamond = Constants.ItemId.SHOP_COIN;
		GameSession.Give(diamond, TeldatiaModuleManager.dataModule.playerService.vipData.buyInfiniteTicketCount * row.costShopCoin);
		// The server counts the day's purchases between runs, and the season info tells the client.
		while (buyItem.CheckBuyInfiniteTicketRule(BuyId) == 0)
		{
			int tickets = Amount(ticket), diamonds = Amount(diamond);
			UnityEngine.EngineLoop.RunFrames(30);
			offer.SendMessage("OnClick");
			Assert.True(game.RunUntil(() => Amount(ticket) != tickets));
			Assert.Equal(tickets + row.ticket + row.plusTicket, Amount(ticket));
			Assert.Equal(diamonds - row.costShopCoin, Amount(diamond));
		}

		// Past the limit the server refuses too.
		Assert.Equal(CountMax, buyItem.CheckBuyInfiniteTicketRule(BuyId));
		int ticketsBefore = Amount(ticket), diamondsBefore = Amount(diamond);
		Assert.Equal(CountMax, Buy());
		Assert.Equal(ticketsBefore, Amount(ticket));
		Assert.Equal(diamondsBefore, Amount(diamond));
		BuyCoinWindow.Close();
	}

	[Fact]
	public void TheViewsButtonsShowTheRecordRaidItAndPurifyTheBoard()
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		var network = (NetworkModule)TeldatiaModuleManager.networkModule;
		// The home page's infinite building opens the view, which asks for the season's info as it opens.
		InfiniteView.infiniteView = null;
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView home && home != before));
		CloseHomeWindows();
		Assert.True(game.RunUntil(() => HomepageManager.manager.homepageScene != null
			&& HomepageManager.manager.homepageScene.InfiniteBattleCollider.GetComponents<HomepageBuildingTapEvent>().Any(x => x.onClick != null), 1200));
		TeldatiaModuleManager.fingerGesturesModule.tapRecognizer1.Raise(new TapGesture { Selection = HomepageManager.manager.homepageScene.InfiniteBattleCollider });
		Assert.True(game.RunUntil(() => InfiniteView.infiniteView != null && infinite.IsOpening()));
		InfiniteView view = InfiniteView.infiniteView;
		// With no week's record, its name panes show the first stage's boss and partners.
		LobbyShowsStage(view, 1);
		// Its tutorial button shows the tutorial, whose close button hides it.
		GameSession.Tap(view, "TutorialCloseButton");
		Assert.False(view.TutorialWindow.activeSelf);
		GameSession.Tap(view, "TutorialButton");
		Assert.True(view.TutorialWindow.activeSelf);
		GameSession.Tap(view, "TutorialCloseButton");

		// With no week's record yet the raid is refused: the refusal's text shows and no clearing opens.
		Raid(view);
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-180006"));
		Assert.Equal("沒有本週的紀錄。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
		UnityEngine.EngineLoop.RunFrames(30);
		Assert.Null(UnityEngine.Object.FindObjectOfType<InfiniteBattleClearing>());
		GameSession.Confirm(UnityEngine.Object.FindObjectOfType<MessageWindow>());

		// A run, from the fight button's stage info through the battle adjust: on auto the team wins the first stage,
		// whose points are reported; the next stage's button waits for no reply, so no timeout is left to disconnect.
		// Each stage info lists its stage's monsters and recommended partners.
		InfiniteBattleInfoView first = Child<InfiniteBattleInfoView>(() => GameSession.Tap(view, "FightButton"));
		StageInfoLists(first, 1);
		InfiniteBattleInfo next = WinFirstStage(game, first, TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
		StageInfoLists(next, 2);
		View firstStage = ViewManager.Inst.CurrentView;
		int checkers = network.timeoutCheckerList.Count;
		GameSession.Tap(next, "GoFightButton");
		Assert.Equal(checkers, network.timeoutCheckerList.Count);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView != firstStage && BattleView.instance != null && BattleView.instance.pauseUI.panel.activeSelf, 1200));

		// The pause button pauses the battle, its window's back resumes it, and its quit ends the run as a fall does:
		// the run's result is sent, the clearing deals its cards, and its finish goes back to the view with the run as
		// the week's record; a result for a battle that isn't running is then refused.
		Assert.Equal(0, infinite.WeekPoint);
		var time = TeldatiaModuleManager.timeModule;
		var pause = BattleView.instance.pauseUI;
		EventDelegate.Execute(pause.pauseButton.GetComponent<UIButton>().onClick);
		Assert.True(time.IsGlobalPaused && pause.pauseWindow.activeSelf);
		EventDelegate.Execute(pause.pauseWindowBackBtn.onClick);
		Assert.False(time.IsGlobalPaused || pause.pauseWindow.activeSelf);
		EventDelegate.Execute(pause.pauseButton.GetComponent<UIButton>().onClick);
		EventDelegate.Execute(pause.pauseWindowQuitBtn.onClick);
		Assert.False(time.IsGlobalPaused);
		InfiniteBattleClearing clearing = null;
		Assert.True(game.RunUntil(() => (clearing = UnityEngine.Object.FindObjectOfType<InfiniteBattleClearing>()) != null));
		Assert.Equal(0, infinite.infiniteBattleResultPacketRes.errorCode);
		Assert.Equal(4, infinite.infiniteBattleResultPacketRes.cards.Count);
		int round = Constants.InfiniteBattle.BattleRound;
		Assert.Equal(round, infinite.WeekRound);
		Assert.Equal(infinite.battleRankPoint, infinite.WeekPoint);
		Assert.True(game.RunUntil(() => clearing.cardTop.activeSelf));
		// Its cards show rewards of the season's battle reward row of the stage reached (2, where the run fell) and ratios
		// of its point ratio table.
		var data = TeldatiaModuleManager.dataModule;
		InfiniteInfoData season = data.LoadSourceData<InfiniteInfoData>()[0];
		var rewards = season.battleRewardGroup.Single(x => x.stage == 2).reward.dropGroup.Select(x => x.normalDropID.name + " x" + x.normalDropAmount);
		var ratios = season.rankPointRatio.dropGroup.Select(x => data.GetGameText("INFINITE_CLEAR_CARD_RANKPOINT", x.normalDropAmount - 100));
		Assert.All(clearing.cards, x => Assert.Contains(x.itemNameText.text + " x" + x.itemNumberText.text, rewards));
		Assert.All(clearing.cards, x => Assert.Contains(x.rankPointText.text, ratios));
		// A card's tap shows the card the server drew, whose ratio scales the run's points, as the server records them.
		int points = infinite.battleRankPoint;
		InfiniteBattleResultPacketRes drawn = infinite.infiniteBattleResultPacketRes;
		clearing.cards[0].SendMessage("OnClick");
		Assert.Equal(data.GetGameText("INFINITE_CLEAR_CARD_RANKPOINT", drawn.ratio - 100), clearing.cards[0].rankPointText.text);
		Assert.Equal((int)(points * drawn.ratio / 100f), infinite.battleRankPoint);
		Assert.True(game.RunUntil(() => clearing.finishBtn.activeSelf, 600));
		EventDelegate.Execute(clearing.finishBtn.GetComponent<UIButton>().onClick);
		Assert.True(game.RunUntil(() => InfiniteView.infiniteView != null && ViewManager.Inst.CurrentView == InfiniteView.infiniteView && infinite.WeekRank > 0, 1200));
		Assert.Equal((int)(points * drawn.ratio / 100f), game.Send<InfiniteInitPacketRes>(new InfiniteInitPacket()).playerInfo.rankPoint);
		view = InfiniteView.infiniteView;
		// The first stage won, its name panes show the second stage's boss (the Slime King) and partners.
		LobbyShowsStage(view, 2);
		Assert.Equal(-180005, game.Call(cb => infinite.SendBattleEndPacket(() => cb(infinite.infiniteBattleResultPacketRes.errorCode))));

		// The honour list shows the ranking with the player in it, his own record the run's round.
		InfiniteRankList ranks = Child<InfiniteRankList>(() => GameSession.Tap(view, "RankButton"));
		Assert.True(ranks.rankScroll.gameObject.activeSelf);
		InfiniteRecordView record = Child<InfiniteRecordView>(() => GameSession.Tap(view, "SelfRecordButton"));
		Assert.Equal(round.ToString(), record.roundText.text);
		Assert.Contains(infinite.SelfRankList, x => x.id == TeldatiaModuleManager.dataModule.playerService.playerId);

		// The fight button shows the stage a run starts from (its button to the battle adjust: BattleKindsTests).
		InfiniteBattleInfoView stage = Child<InfiniteBattleInfoView>(() => GameSession.Tap(view, "FightButton"));
		Assert.Equal(infinite.GetJumpStageData().stageName, stage.StageName.text);
		// Its jump button, open to the week's record, starts the run from the jump's round; tapped again, from the first.
		Assert.True(stage.jumpSelects[0].SelectButton.gameObject.activeSelf);
		EventDelegate.Execute(stage.jumpSelects[0].SelectButton.onClick);
		Assert.True(infinite.UseJump);
		Assert.Equal(infinite.JumpDataList[0].id, infinite.JumpSelectId);
		EventDelegate.Execute(stage.jumpSelects[0].SelectButton.onClick);
		Assert.False(infinite.UseJump);

		// The raid button replays the week's record for a ticket, once its cost window is confirmed: the cards of its round.
		long ticket = Constants.ItemId.INFINITE_TICKET;
		int tickets = Amount(ticket);
		InfiniteBattleResultPacketRes run = infinite.infiniteBattleResultPacketRes;
		Raid(view);
		Assert.True(game.RunUntil(() => infinite.infiniteBattleResultPacketRes != run && infinite.infiniteBattleResultPacketRes != null));
		Assert.Equal(0, infinite.infiniteBattleResultPacketRes.errorCode);
		Assert.Equal(4, infinite.infiniteBattleResultPacketRes.cards.Count);
		Assert.Equal(round, infinite.currentMaxRound);
		Assert.Equal(tickets - 1, Amount(ticket));
		// With no ticket the server refuses a raid.
		TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ticket, Amount(ticket));
		infinite.StartInfiniteRaids(null);
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-180004"));
		GameSession.Confirm(UnityEngine.Object.FindObjectOfType<MessageWindow>());
		Assert.Equal(0, Amount(ticket));

		// The board's purify button clears a cell for a purify item and gives the board's drops; a board that isn't
		// there is refused.
		InfiniteBingoView board = Child<InfiniteBingoView>(() => GameSession.Tap(view, "ClearButton"));
		int purify = Amount(Constants.ItemId.PURIFY);
		Purify(board, "PurifyOnceButton");
		// A second tap while its draw plays draws nothing more.
		GameSession.Tap(board, "PurifyOnceButton");
		Assert.True(game.RunUntil(() => !board.Mask.activeSelf, 1200));
		Assert.Single(infinite.newPurifyIndex);
		Assert.Equal(purify - 1, Amount(Constants.ItemId.PURIFY));
		Assert.NotEmpty(infinite.newPurifyReward.packs);

		// The board shown is board 1, with its line rewards in the order of the lines they need. Its draws go on till
		// lines are complete: each line reward reached is paid once, the draws' drops beside them.
		Assert.True(board.BingoBoard[0].gameObject.activeSelf);
		var lines = board.LinkRewardData.Where(x => x.group == 1).OrderBy(x => x.link).ToList();
		BingoLinkBonusGroup row = board.BingoLinkBonus.rewardGroups[0];
		Assert.Equal("完成" + lines[0].link + "條連線", row.titleCount.text);
		Assert.Equal(lines[0].rewardGroup[0].amount.ToString(), row.itemCount[0].text);
		GameSession.Give(Constants.ItemId.PURIFY, 30);
		int money = Amount(Constants.ItemId.MONEY), diamonds = Amount(Constants.ItemId.SHOP_COIN);
		System.Func<long, int> paid = item => lines.Where(x => x.link <= infinite.GetBingoData(0).linkCount).SelectMany(x => x.rewardGroup).Where(x => x.item.id == item).Sum(x => x.amount);
		do
		{
			Purify(board, "PurifyTenButton");
		}
		while (infinite.GetBingoData(0).linkCount == 0);
		// The line's reward window confirmed, the board shows the lines reached (LinkWindow), whose tap closes it.
		Assert.True(game.RunUntil(() => !board.Mask.activeSelf, 1200));
		Assert.False(board.LinkWindow.activeSelf);
		GameSession.TapMask(UnityEngine.Object.FindObjectOfType<RewardWindow>());
		Assert.True(board.LinkWindow.activeSelf);
		GameSession.Tap(board, "LinkWindow");
		Assert.False(board.LinkWindow.activeSelf);
		// The draws played, its 25 cells show clear marks on the cells the server keeps cleared.
		InfinitePurifyInitPacketRes kept = null;
		View.SendPacketToServer<InfinitePurifyInitPacketRes>(new InfinitePurifyInitPacket(), x => kept = x);
		Assert.True(game.RunUntil(() => kept != null));
		Assert.Equal(Enumerable.Range(0, 25).Select(i => (kept.bingos[0].detail & (1 << i)) != 0), board.BingoBoard[0].clearMarks.Select(x => x.activeSelf));
		// A draw after them pays no line again.
		if (infinite.GetBingoData(0).detail != (1 << 25) - 1)
		{
			Purify(board, "PurifyOnceButton");
		}
		Assert.Equal(money + paid(Constants.ItemId.MONEY), Amount(Constants.ItemId.MONEY));
		Assert.Equal(diamonds + paid(Constants.ItemId.SHOP_COIN), Amount(Constants.ItemId.SHOP_COIN));
		Assert.Equal(-180007, game.Call(cb => infinite.GetBingoReward(5, 1, (code, x) => cb(code))));
	}
}
