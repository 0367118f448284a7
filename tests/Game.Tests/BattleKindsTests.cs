using System.Linq;
using Assets.Scripts.LeagueBattle.Model;
using Packet;
using Xunit;

// Job 21, the battles of other kinds, each opened by the game's own call with its battle info and run by its FSM to
// its end. A battle leaves the game scene for its map, so these share the battle tests' game.
[Collection("Battle")]
public class BattleKindsTests
{
	private readonly GameSession game;

	public BattleKindsTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	// A league PVE battle, as the league map's monster grid starts it (its boss's fight button, the team's auto and OK:
	// the grid is locked, then LeagueBattleModel.FightMonster): on auto the team beats the mission's monsters, the win
	// (monsterWin) is reported to the battle server when the map is back, and the map shows the grid taken; the WP
	// the attack cost is bought back, and the map's return leads back to the main server.
	[Fact]
	public void ALeaguePveBattleRunsToItsEnd()
	{
		var time = TeldatiaModuleManager.timeModule;
		long before = time.ConvertToServerTime(time.Now);
		NetworkModule network = (NetworkModule)TeldatiaModuleManager.networkModule;
		INetwork main = network.network;
		try
		{
			LeagueBattleTests.AttackMonsterGrid(LeagueBattleTests.ToTheFight(game), 1);

			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LeaguePVEBattleViewTop, 1200));
			game.Auto();
			Assert.True(game.RunUntil(() => LeagueBattleModel.monsterWin, 6000));
			var map = LeagueBattleTests.Map(game, Assets.Scripts.LeagueBattle.Controller.FSM.StateID.FightNormalState);
			Assert.True(game.RunUntil(() => !LeagueBattleModel.monsterWin && map.GetModel().CreateLeagueBattleGetGridStatePacketRes(1).gridData.state == (int)InitPlayerData.STATE.JY));

			// The WP the attack took is bought back on the WP pane (the top bar's WP button, the pane's buy button).
			var player = TeldatiaModuleManager.dataModule.playerService;
			int coins = player.ECoin;
			GameSession.Tap(map.fightUIView, "buttonWp");
			var buy = map.transform.Find("2D/BuyWPUI").GetComponent<Assets.Scripts.LeagueBattle.View.FightBuyWpView>();
			var wp = map.GetModel().GetWpModel();
			int points = wp.actionPoint;
			GameSession.Tap(buy, "buttonBuy");
			Assert.True(game.RunUntil(() => player.ECoin < coins && wp.actionPoint > points));
			// A WP recovery ticket, its row's use button, gives the war its WP (the row holds the ticket on its use button's object).
			ItemData small = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ParameterData.Find(ParameterEnum.TICKET_ID_WP_RECOVER_SMALL));
			GameSession.Give(small.id, 1);
			points = wp.actionPoint;
			GameSession.Tap(buy.listUseItemUIs[0], "buttonUse");
			Assert.True(game.RunUntil(() => wp.actionPoint == points + small.value));

			// The pane's close button, then the map's return button: back on the main server, and, the battle having
			// cleared the view history, on the home page.
			GameSession.Tap(buy, "buttonClose");
			map.GetComponent<Assets.Scripts.LeagueBattle.View.LeagueBattleView>().ButtonReturn_OnClick();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));
			Assert.Same(main, network.network);
		}
		finally
		{
			time.SetServerTime(before);
		}
	}

	// The trial tower's battle, as its battle adjust starts it (SendBattleStartPacket opens TrialTowerBattleViewTopNew):
	// the player's team and the floor's guards (TrialTowerActorManager) face each other; on auto the team beats the
	// guards, the battle's end sends every fighter's HP change (SendBattleEndPacket) and the tower view shows the floor
	// passed.
	[Fact]
	public void ATrialTowerBattleRunsToItsEnd()
	{
		var tower = (TrialTowerService)TeldatiaModuleManager.dataModule.trialService;
		bool loaded = false;
		tower.GetTrialTowerInfo(() => loaded = true);
		Assert.True(game.RunUntil(() => loaded));
		TrialTowerService.FloorEnemyInfo enemy = null;
		tower.GetLevelEnemyInfo(tower.FloorNow, x => enemy = x);
		Assert.True(game.RunUntil(() => enemy != null));
		// The team as the tower's auto team picks it on its second floor.
		tower.SetupAttackTeam(new long[] { 2101000004, 2101000005, 2102000001 });
		Assert.Equal(0, game.Call(cb => tower.SendBattleStartPacket(new System.Collections.Generic.List<long>(), cb)));

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is TrialTowerBattleViewTop, 1200));
		game.Auto();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is TrialTowerView, 7200));
		Assert.Equal(enemy.defenders.Count(), tower.EndDefendTeamHpList.Length);
		// Blows landed: the guards' HP changes hold a loss.
		Assert.Contains(tower.EndDefendTeamHpList, x => x.HP < 0);
		Assert.True(tower.IsCanGetReward());
	}

	// An infinite battle run, from InfiniteView's fight button (its child BattleInfo, whose button opens the battle adjust,
	// whose battle button starts the run: InfiniteBattlePacket, then the battle view): on auto the partner wins the first
	// stage, its points are reported (InfiniteHalfBattleResultPacket) and the next stage's info offers the next fight;
	// its button fights the second stage, the Slime King's, where the partner alone falls. The run's end sends its
	// result (InfiniteBattleResultPacket), VirtualServer keeps it as the week's record, and the clearing deals its cards;
	// a card is picked, and the finish button goes back to InfiniteView, which shows the record's rank.
	[Fact]
	public void AnInfiniteRunGoesStageAfterStageToItsEnd()
	{
		var infinite = (InfiniteBattleService)TeldatiaModuleManager.dataModule.infiniteService;
		InfiniteView.infiniteView = null;
		TeldatiaModuleManager.guiModule.ChangeViewToInfiniteView();
		Assert.True(game.RunUntil(() => InfiniteView.infiniteView != null && infinite.IsOpening() && UnityEngine.Object.FindObjectOfType<LoadingAnimation>() == null));
		GameSession.Tap(InfiniteView.infiniteView, "FightButton");
		InfiniteBattleInfoView stageInfo = null;
		Assert.True(game.RunUntil(() => (stageInfo = UnityEngine.Object.FindObjectOfType<InfiniteBattleInfoView>()) != null && stageInfo.gameObject.activeInHierarchy));
		InfiniteBattleInfo next = InfiniteTests.WinFirstStage(game, stageInfo, new[] { TeldatiaModuleManager.dataModule.partnerService.partners[0].id });
		int firstStagePoints = infinite.battleRankPoint;
		View firstStage = ViewManager.Inst.CurrentView;
		GameSession.Tap(next, "GoFightButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView != firstStage && ViewManager.Inst.CurrentView is InfiniteBattleViewTop, 1200));
		Assert.Equal(2, infinite.infiniteStageData.stage);
		game.Auto();

		// The partner falls: the run's end is settled and the clearing opens with the server's cards.
		InfiniteBattleClearing clearing = null;
		Assert.True(game.RunUntil(() => (clearing = UnityEngine.Object.FindObjectOfType<InfiniteBattleClearing>()) != null, 6000));
		Assert.False(infinite.battleResult);
		Assert.Equal(0, infinite.infiniteBattleResultPacketRes.errorCode);
		Assert.Equal(4, infinite.infiniteBattleResultPacketRes.cards.Count);
		Assert.Equal(infinite.currentMaxRound, infinite.WeekRound);
		// The player picks the third card: it turns to the server's reward, and the others take no more taps.
		clearing.cards[2].SendMessage("OnClick");
		Assert.Equal(infinite.infiniteBattleResultPacketRes.reward.detail.name, clearing.cards[2].itemNameText.text);
		Assert.False(clearing.cards[0].GetComponent<UnityEngine.BoxCollider>().enabled);
		Assert.True(infinite.battleRankPoint >= firstStagePoints);
		Assert.True(game.RunUntil(() => clearing.finishBtn.activeSelf, 600));
		EventDelegate.Execute(clearing.finishBtn.GetComponent<UIButton>().onClick);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is InfiniteView && infinite.WeekRank > 0, 1200));
	}

	// A cobattle, as the host's battle button starts it in a room of his own that the server's two players joined and
	// got ready in (CobattleSystem.SendBattlePacket, then the battle view CoBattleView): the server's players answer
	// the player's ready signal through the room's action broadcast, so the battle starts; on auto the mission's
	// monsters hurt the player's hero, the team of the three beats the mission's boss, and the report of the win
	// (CobattleBattleReportView) opens.
	[Fact]
	public void ACobattleRunsToItsReport()
	{
		CobattleSystem system = CobattleTests.Open(game, out CobattleMissionData mission);
		system.SendCreateRoomPacket(mission);
		Assert.True(game.RunUntil(() => system.MEMBERS != null && system.MEMBERS.Count(x => x.isReady) == 2, 3000));
		system.SendBattlePacket();

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is CoBattleView, 1200));
		game.Auto();
		var hero = ActorManager.instance.GetUseHero();
		Assert.True(game.RunUntil(() => hero.GetHP() < hero.GetMaxHP(), 3000));
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is CobattleBattleReportView, 6000));
		Assert.Equal(3, TeldatiaModuleManager.dataModule.cobattleService.battleMembers.Count);
		// The report of a win (its bool false): the success banner shows.
		Assert.True(ViewManager.Inst.CurrentView.transform.Find("successObject").gameObject.activeSelf);
	}

	// A cobattle in the public room of one of the server's players, who starts it once the player is ready (the room's
	// start broadcast); the player's hero, fallen, stands again by the revive pane; left alone (no auto), it lasts till
	// its alarm runs out (180 s): it ends lost, its result goes to the server and the player is back at the cobattle
	// rooms, where that player has opened a new room.
	[Fact]
	public void ACobattleInAnotherPlayersRoomLeftAloneEndsLostWhenItsTimeRunsOut()
	{
		CobattleSystem system = CobattleTests.Open(game, out CobattleMissionData mission);
		system.SendJoinRoomPacket(mission);
		Assert.True(game.RunUntil(() => system.MEMBERS != null));
		int room = system.ROOM_ID;
		system.SendChangeReadyStatePacket();

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is CoBattleView, 1200));
		// The player's taps on the battle view's mode button take the heroes to his hand, off the auto or support that another battle left on.
		Assert.True(game.RunUntil(() =>
		{
			if (Assets.Scripts.Battle.Model.OutSideData.ControlType != 0 && BattleView.instance != null && ActorManager.instance != null && ActorManager.instance.GetUseHero() != null)
			{
				EventDelegate.Execute(BattleView.instance.modeUI.buttons[Assets.Scripts.Battle.Model.OutSideData.ControlType].onClick);
			}
			return Assets.Scripts.Battle.Model.OutSideData.ControlType == 0;
		}, 1200));
		// The player's hero falls: the revive pane's button and its OK (AliveUIView's ConfirmAlive) reach the battle's
		// controller (CoBattleController.ReLive), and the hero stands again at full HP.
		Assets.Scripts.Battle.Controller.ActorPackage.Hero hero = null;
		Assert.True(game.RunUntil(() => ActorManager.instance != null && (hero = ActorManager.instance.GetUseHero()) != null, 1200));
		hero.Kill();
		Assert.True(hero.IsDie());
		var alive = CoBattleView.instance.aliveView;
		EventDelegate.Execute(alive.buttonAlive.onClick);
		EventDelegate.Execute(alive.buttonOk.onClick);
		Assert.False(hero.IsDie());
		Assert.Equal(hero.GetMaxHP(), hero.GetHP());
		Assert.True(game.RunUntil(() => (system = ViewManager.Inst.CurrentView as CobattleSystem) != null, 9000));
		system.SendQuickJoinPacket();
		Assert.True(game.RunUntil(() => system.MEMBERS != null && system.ROOM_ID != room));
	}
}

// The arena's battle, as the arena scene's door (ArenaTop.OnFight: ArenaView's System page on its rival list), a
// rival's fight button (RivalItem.OnFightClick: the rival, then the battle adjust) and the battle adjust's battle
// button start it: the fight's answer opens ArenaView's battle child (ArenaBattleResult), whose
// ArenaBattleView fights the rival's team under the heroes' AI: the player's team, one of whom wears a weapon that the
// server's rivals don't have, wins; its end sends the result (ArenaEndFightPacket), VirtualServer scores the win in the
// player's record with rank points and the class's reward, and the arena's result (ArenaBattleEndController) shows it;
// its taps go back to the arena.
[Collection("Battle")]
public class ArenaBattleTests(GameSession game)
{
	[Fact]
	public void AnArenaBattleRunsToItsResult()
	{
		Assert.True(game.LoggedIn);
		var arena = TeldatiaModuleManager.dataModule.arenaService;
		var record = new ArenaGetPlayerInfoPacket { playerId = TeldatiaModuleManager.dataModule.playerService.playerId };
		// The day's no-fight minutes (ArenaData 150000) refuse a fight: then the battle is fought a while before.
		bool closed = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaData>().First(x => x.id == 150000).time.IsOpening();
		game.Later(closed ? -10 : 0, () =>
		{
			TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is ArenaView, 1200));
			UnityEngine.EngineLoop.RunFrames(60);
			ArenaGetPlayerInfoPacketRes before = game.Send<ArenaGetPlayerInfoPacketRes>(record);
			// A member of the team wears the weapon (sid 1), as the equipment window does on the answer.
			Partner member = TeldatiaModuleManager.dataModule.partnerService.partners[2];
			if (!member.equipmentSids.Contains(1))
			{
				Assert.Equal(0, game.Send<ChangeEquipmentPacketRes>(new ChangeEquipmentPacket { partnerId = member.id, equipmentSid = 1 }).errorCode);
				member.equipmentSids.Add(1);
			}
			// The tap on the arena scene's door (its EnterCollider, the arena top's fight) opens its System page on the rival list, which asks for the rivals as it shows.
			TeldatiaModuleManager.fingerGesturesModule.tapRecognizer1.Raise(new TapGesture { Selection = ArenaTopSceneRoot.Inst.EnterCollider });
			ArenaRivalList list = null;
			Assert.True(game.RunUntil(() => (list = UnityEngine.Object.FindObjectOfType<ArenaRivalList>()) != null && arena.GetRivalInfo(0) != null));
			UnityEngine.EngineLoop.RunFrames(30);
			GameSession.Tap(list.RivalItems[0], "FightButton");
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
			UnityEngine.EngineLoop.RunFrames(60);
			// The team as the team edit keeps it.
			arena.SetupAttackTeam(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
			GameSession.Tap(ViewManager.Inst.CurrentView, "battleButton");

			// The arena's heroes fight under their AI: its battle view hides the mode button.
			Assert.True(game.RunUntil(() => BattleView.instance is ArenaBattleView, 1200));
			var battle = (ArenaBattleView)BattleView.instance;
			// The speed-up button's tap runs the fight at 1.5 times; its taps come round to the plain speed again.
			Assert.True(game.RunUntil(() => battle.stageManager != null && battle.stageManager.canAutoPause, 1200));
			GameSession.Tap(ArenaView.Inst.ArenaBattlePage, "SpeedUpButton");
			Assert.Equal(1.5f, UnityEngine.Time.timeScale);
			while (UnityEngine.Time.timeScale != 1f)
			{
				GameSession.Tap(ArenaView.Inst.ArenaBattlePage, "SpeedUpButton");
			}
			// The pause button's tap stops the fight under its pause window, whose back button goes on with it.
			GameSession.Tap(ArenaView.Inst.ArenaBattlePage, "PauseBtn");
			Assert.True(TeldatiaModuleManager.timeModule.IsGlobalPaused && ArenaView.Inst.ArenaBattlePage.PauseWindow.activeInHierarchy);
			GameSession.Tap(ArenaView.Inst.ArenaBattlePage, "BtnBack");
			Assert.False(TeldatiaModuleManager.timeModule.IsGlobalPaused || ArenaView.Inst.ArenaBattlePage.PauseWindow.activeSelf);
			Assert.True(game.RunUntil(() => battle.stageManager != null && battle.stageManager.isEndGame, 7200));
			// The result's taps (the next step, then home) once it shows them.
			ArenaBattleEndController end = ArenaView.Inst.ArenaBattlePage.BattleEndController;
			Assert.True(game.RunUntil(() =>
			{
				if (BattleView.instance != null && end.TouchCollider.gameObject.activeSelf)
				{
					EventDelegate.Execute(end.TouchCollider.onClick);
				}
				return BattleView.instance == null && ViewManager.Inst.CurrentView is ArenaView;
			}, 2400));
			ArenaGetPlayerInfoPacketRes after = game.Send<ArenaGetPlayerInfoPacketRes>(record);
			Assert.True(arena.IsPlayerWin);
			Assert.Equal(before.winCount + 1, after.winCount);
			Assert.True(after.playerBasicInfo.rankPoint > before.playerBasicInfo.rankPoint);
			Assert.Equal(arena.PvpPoint, after.playerBasicInfo.rankPoint);
			Assert.NotNull(arena.RewardPackItem);
		});
	}
}
