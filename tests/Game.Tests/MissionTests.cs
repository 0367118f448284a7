using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Job 4, story missions: MissionService reads the progress, starts a mission's battle and, once the battle (as
// StageManager reports it) is won, the battle report merges the reward: the battle's AP cost is taken, its silver
// paid and the list's progress moves on, through VirtualServer.Mission.
[Collection("Game")]
public class MissionTests
{
	private const long MissionId = 9401;
	private const long MissionListId = 9301;
	private const long ExploreMissionId = 9487;
	private readonly GameSession game;
	private readonly MissionService missions = (MissionService)TeldatiaModuleManager.dataModule.missionService;
	private readonly IBattleService battles = TeldatiaModuleManager.dataModule.battleService;
	private readonly IBagService bag = TeldatiaModuleManager.dataModule.bagService;

	public MissionTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static MissionData Mission
	{
		get { return TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == MissionId); }
	}

	private int Progress()
	{
		missions.MissionProgressInit();
		Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		MissionList record = missions.GetMissionListProgress(MissionListId);
		return record == null ? 0 : record.completeTimes;
	}

	// Asks for the battle as the team-adjust view does; the reply is stored in the battle service.
	private BattlePacketRes StartBattle()
	{
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		missions.ChangeViewToBattle(Mission, new List<long>(), 0);
		Assert.True(game.RunUntil(() => battles.mBattlePacketRes != null));
		return battles.mBattlePacketRes;
	}

	[Fact]
	public void AWonBattleTakesItsApAndPaysItsRewardAndProgress()
	{
		int played = Progress();
		IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
		// The win's exp takes the player up a level, which gives its AP (AP_LEVEL_UP, as the level-up window shows it).
		int level = player.Level, exp = player.Exp;
		player.Exp = player.GetPlayerExpMax(level) - 1;
		long ap = player.AP;
		long money = bag.FindByItemId(Constants.ItemId.MONEY).amount;

		BattlePacketRes start = StartBattle();
		Assert.True(start.battleId > 0);
		Assert.Equal(start.battleId, battles.battleId);

		// The battle won, StageManager reports it; the battle report merges the reward and the exp.
		battles.mBattleResultType = 1;
		new GameObject("StageManager").AddComponent<StageManager>().SendResultPacket();
		Assert.True(game.RunUntil(() => battles.mBattleResultPacketRes != null));
		Assert.Equal(0, battles.mBattleResultPacketRes.errorCode);
		missions.MergeBattleResultPacketResReward(battles.mBattleResultPacketRes);
		missions.MergeBattleResultPacketResExp(battles.mBattleResultPacketRes);
		int reached = player.Level;
		// The other jobs' tests start from the login's level.
		player.Level = level;
		player.Exp = exp;

		Assert.Equal(level + 1, reached);
		Assert.Equal(ap - 5 + ParameterData.Find(ParameterEnum.AP_LEVEL_UP), player.AP);
		Assert.Equal(money + 100, bag.FindByItemId(Constants.ItemId.MONEY).amount);
		Assert.Equal(played + 1, Progress());
	}

	// Refusals: the stage's battle button (MissionStage) without the AP opens no team adjustment, nor does the server
	// start the battle; a battle left (StageManager.SendLosePacket, BattleExitPacket) has no result to pay.
	[Fact]
	public void WithoutTheApNoBattleStartsAndALeftBattlePaysNothing()
	{
		IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
		long money = bag.FindByItemId(Constants.ItemId.MONEY).amount;
		player.AP = 4;
		MissionStage stage = OpenStage<HomepageView>(game, () => TeldatiaModuleManager.guiModule.ChangeViewToHomepage(), Mission);
		View view = ViewManager.Inst.CurrentView;
		GameSession.Tap(stage, "BattleButton");
		EngineLoop.RunFrames(30);
		Assert.Same(view, ViewManager.Inst.CurrentView);
		Assert.Equal(-130002, Send<BattlePacketRes>(new BattlePacket { missionId = MissionId }).battleId);
		Assert.Equal(4, player.AP);

		player.AP = 100;
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		missions.ChangeViewToBattle(Mission, new List<long>(), 0);
		Assert.True(game.RunUntil(() => battles.mBattlePacketRes != null && battles.battleId > 0));
		new GameObject("StageManager").AddComponent<StageManager>().SendLosePacket();
		battles.mBattleResultType = 1;
		new GameObject("StageManager").AddComponent<StageManager>().SendResultPacket();
		Assert.True(game.RunUntil(() => battles.mBattleResultPacketRes != null));
		Assert.Equal(-130006, battles.mBattleResultPacketRes.errorCode);
		missions.MergeBattleResultPacketResReward(battles.mBattleResultPacketRes);
		Assert.Equal(money, bag.FindByItemId(Constants.ItemId.MONEY).amount);
	}

	private T Send<T>(object packet) where T : class
	{
		return Send<T>(game, packet);
	}

	public static T Send<T>(GameSession game, object packet) where T : class
	{
		T res = null;
		View.SendPacketToServer<T>(packet, r => res = r, (PacketType)System.Enum.Parse(typeof(PacketType), typeof(T).Name), false);
		Assert.True(game.RunUntil(() => res != null), "no answer to " + packet.GetType().Name);
		return res;
	}

	private BattleResultPacketRes Win(MissionData mission, int rank)
	{
		return Win(game, mission, rank);
	}

	/// <summary>Wins a mission's battle as the team-adjust view and StageManager do, with the stars given.</summary>
	public static BattleResultPacketRes Win(GameSession game, MissionData mission, int rank)
	{
		var battles = TeldatiaModuleManager.dataModule.battleService;
		TeldatiaModuleManager.dataModule.missionService.ChangeViewToBattle(mission, new List<long>(), 0);
		Assert.True(game.RunUntil(() => battles.mBattlePacketRes != null && battles.battleId > 0));
		return Report(game, mission, rank);
	}

	/// <summary>
	/// Ends the running battle as won with the stars given, as StageManager reports it (here the test's stars), then
	/// as the battle report does: the reward merged, and the list's progress asked again.
	/// </summary>
	private static BattleResultPacketRes Report(GameSession game, MissionData mission, int rank)
	{
		var missions = TeldatiaModuleManager.dataModule.missionService;
		BattleResultPacketRes res = Send<BattleResultPacketRes>(game, new BattleResultPacket { battleId = TeldatiaModuleManager.dataModule.battleService.battleId, rank = rank, result = 1 });
		missions.MergeBattleResultPacketResReward(res);
		bool updated = false;
		ViewManager.Inst.StartCoroutine(missions.UpdateProgress(mission.belong, false, () => updated = true));
		Assert.True(game.RunUntil(() => updated));
		// The battle's loading overlay keeps the player's next taps till the battle view has loaded (its load ends with
		// OpenHome), unless its load stopped on the way.
		game.RunUntil(() => ViewManager.Inst.CurrentView is View view && view.IsCurrentChildView(view));
		return res;
	}

	// The explore stage (9487), reached by a new player's taps (TapExplore), is won from its battle button.
	// An explore mission is swept from its stage (MissionStage's raid buttons, shown for an explore list; RaidPacket) only once won with three stars, for a
	// raid ticket and its AP each time; the country's star button (StarGatherButton, on the country view) counts the
	// explore missions' stars, and its window (StarGatherWindow) claims each reward reached once. (An explore stage
	// shows its 3 stars in the prefab's 3 star slots, which its placeholder's 5 blank slots outnumber.)
	[Fact]
	public void ASweepNeedsThreeStarsAndTheStarsPayTheirRewardOnce()
	{
		MissionData explore = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == ExploreMissionId);
		IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
		player.AP = 100;
		GameSession.Give(Constants.ItemId.RAID_TICKET, 2);
		int tickets = bag.FindByItemId(Constants.ItemId.RAID_TICKET).amount;
		WinFromStage(TapExplore(explore), explore, 1);
		MissionStage stage = OpenStage<HomepageView>(game, () => TeldatiaModuleManager.guiModule.ChangeViewToHomepage(), explore);
		GameSession.Tap(stage, "RaidOnceButton");
		EngineLoop.RunFrames(30);
		Assert.Equal(tickets, bag.FindByItemId(Constants.ItemId.RAID_TICKET).amount);
		Assert.Equal(-130008, Send<RaidPacketRes>(new RaidPacket { missionId = ExploreMissionId, count = 1 }).errorCode);

		WinFromStage(TapExplore(explore), explore);
		long money = bag.FindByItemId(Constants.ItemId.MONEY).amount;
		int ap = player.AP, level = player.Level, exp = player.Exp;
		stage = OpenStage<HomepageView>(game, () => TeldatiaModuleManager.guiModule.ChangeViewToHomepage(), explore);
		GameSession.Tap(stage, "raidMultipleButton");
		Assert.True(game.RunUntil(() => bag.FindByItemId(Constants.ItemId.RAID_TICKET).amount == tickets - 2));
		EngineLoop.RunFrames(30);
		Assert.Equal(money + 200, bag.FindByItemId(Constants.ItemId.MONEY).amount);
		// The rewards' window closed, the raids' exp comes, with the AP of each level it reached.
		GameSession.Tap(Object.FindObjectOfType<ExploreWindow>(), "confirmButton");
		int reached = player.Level;
		player.Level = level;
		player.Exp = exp;
		Assert.Equal(ap - 10 + (reached - level) * ParameterData.Find(ParameterEnum.AP_LEVEL_UP), player.AP);

		// A player past the tutorial's activity step sees the star button.
		ITutorialService tutorial = TeldatiaModuleManager.dataModule.tutorialService;
		tutorial.progress = System.Math.Max(tutorial.progress, TutorialManager.Inst.activityProgress + 1);
		missions.LastCountryID = explore.belong.belong.belong.id;
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		StarGatherButton button = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView map && (button = map.GetComponentsInChildren<StarGatherButton>().SingleOrDefault()) != null
			&& button.transform.Find("progressText").GetComponent<UILabel>().text == "3/3"));
		int diamonds = player.ECoin;
		GameSession.Tap(button, "Button");
		Assert.True(game.RunUntil(() => Object.FindObjectsOfType<StarGatherListItem>().Length == 2));
		StarGatherListItem row = Object.FindObjectsOfType<StarGatherListItem>().Single(x => x.thisIndex == 3);
		GameSession.Tap(row, "receiveButton");
		Assert.True(game.RunUntil(() => row.transform.Find("haveReceivedSeal").gameObject.activeSelf));
		Assert.Equal(diamonds + 50, player.ECoin);
		Assert.Equal(-130009, Send<GetStarGatherRewardPacketRes>(new GetStarGatherRewardPacket { countryId = missions.LastCountryID, startCount = 3 }).errorCode);
		Assert.Equal(-130008, Send<GetStarGatherRewardPacketRes>(new GetStarGatherRewardPacket { countryId = missions.LastCountryID, startCount = 99 }).errorCode);
		Assert.Equal(diamonds + 50, player.ECoin);
	}

	/// <summary>
	/// Opens a view by the game's own call and shows a mission's stage on it as MissionStageView does (the story's
	/// stage goes on the home page): the MissionStage prefab as the asset
	/// module gives it, shown for the mission.
	/// </summary>
	internal static MissionStage OpenStage<T>(GameSession game, System.Action open, MissionData mission) where T : View
	{
		open();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is T));
		EngineLoop.RunFrames(30);
		MissionStage stage = null;
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(MissionStage).Name, prefab => stage = CreateUtils.CreateByPrefab<MissionStage>(prefab, ViewManager.Inst.CurrentView.transform, true)));
		Assert.True(game.RunUntil(() => stage != null));
		stage.Show(mission, -1);
		return stage;
	}

	/// <summary>
	/// The stage's battle button, then BattleAdjustSystem's team edit (its button): the stage's recommendations shown,
	/// the partners of its list picked till the team is full, and its confirm button; the battle button starts the
	/// battle with that team, won with three stars.
	/// </summary>
	/// <summary>The team edit's partner rows tapped till the team is full, then its confirm button; the team picked.</summary>
	public static long[] PickTeam(EditTeamUI edit)
	{
		foreach (SingleJoinPartner row in edit.GetComponentsInChildren<SingleJoinPartner>().Take(3))
		{
			GameSession.Tap(row, "partnerButton");
		}
		long[] team = edit.GetComponentsInChildren<SingleTeamMember>().Select(x => x.PARTNER_ID).ToArray();
		Assert.DoesNotContain(-1L, team);
		GameSession.Tap(edit, "confirmEditButton");
		return team;
	}

	private void WinFromStage(MissionStage stage, MissionData mission, int rank = 7)
	{
		GameSession.Tap(stage, "BattleButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		EngineLoop.RunFrames(60);
		View adjust = ViewManager.Inst.CurrentView;
		GameSession.Tap(adjust, "editTeamButton");
		EditTeamUI edit = adjust.GetComponentInChildren<EditTeamUI>();
		// Its recommendations: the race of the stage's enemies (monsters) and the element they are weak to (wood).
		RecommendKillerUI recommend = edit.GetComponentInChildren<RecommendKillerUI>();
		Assert.Equal("魔物", recommend.transform.Find("KillName1/Name").GetComponent<UILabel>().text);
		Assert.True(game.RunUntil(() => recommend.transform.Find("Element1").GetComponent<UISprite>().spriteName == "element_03"));
		long[] team = PickTeam(edit);
		GameSession.Tap(adjust, "battleButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleView && battles.battleId > 0, 1200));
		Assert.Equal(team, TeldatiaModuleManager.dataModule.teamService.team.Take(3).Select(x => x.id));
		Assert.Equal(mission.id, battles.mMissionData.id);
		Assert.Equal(0, Report(game, mission, rank).errorCode);
	}

	/// <summary>The country map's node tapped once the map shows it (MissionMapItem): a large node zooms in to its list.</summary>
	private void TapNode(long nodeId)
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		MissionMapItem node = null;
		// The new map (a map shown before is destroyed as the new one opens).
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView map && map != before && map.IsCurrentChildView(map) && Object.FindObjectOfType<LoadingAnimation>() == null
			&& (node = map.GetComponentsInChildren<MissionMapItem>().FirstOrDefault(x => x.nodeData != null && x.nodeData.id == nodeId)) != null));
		EngineLoop.RunFrames(30);
		node.SendMessage("OnClick");
	}

	/// <summary>
	/// The explore stage reached as a new player reaches it: the master story's last list (3000011650) played on node
	/// 9250 by taps (its story row, the story read to its end by the skip button) leads to the explore list
	/// (nextMissionList), so the server opens its node 9287; the node's and the explore row's taps show the stage.
	/// </summary>
	private MissionStage TapExplore(MissionData explore)
	{
		MissionData story = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 1300001650);
		missions.MissionProgressInit();
		Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		if (!story.belong.IsMissionComplete())
		{
			TapNode(9250);
			MainMissionObject row = null;
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<LoadingAnimation>() == null && (row = ViewManager.Inst.CurrentView.GetComponentsInChildren<MainMissionObject>().FirstOrDefault(x => x.missionName.text == story.name)) != null));
			EngineLoop.RunFrames(60);
			row.SendMessage("OnClick");
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is StorySystem s && s.IsCurrentChildView(s)));
			GameSession.Tap(ViewManager.Inst.CurrentView, "skipButton");
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView map && map.IsCurrentChildView(map), 3000));
		}
		// The server keeps the node open: the progress asked again (as a login does) lists it.
		missions.MissionProgressInit();
		Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		Assert.False(explore.belong.belong.IsLock());
		TapNode(9287);
		return TapRow<MissionCountryView>(explore);
	}

	/// <summary>The country map's button of that name, tapped once the map shows it; the map.</summary>
	private MissionCountryView TapOnMap(string button)
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		MissionCountryView map = null;
		Assert.True(game.RunUntil(() => (map = ViewManager.Inst.CurrentView as MissionCountryView) != null && map != before && map.IsCurrentChildView(map) && Object.FindObjectOfType<LoadingAnimation>() == null
			&& map.GetComponentsInChildren<UIButton>().Any(x => x.name == button)));
		GameSession.Tap(map, button);
		return map;
	}

	// The country map's list (MissionCountryView's mainMissionListGroup) opens by its arrow's tap (its sprite turns); its
	// tabs list the country's lists of their kind: the branch's four, the explore list (normal), no hard one (the data
	// has none), and the main story's two, whose battle row's tap opens its stage. A second arrow tap closes the list.
	[Fact]
	public void TheListTabsListTheCountrysListsOfTheirKind()
	{
		missions.LastCountryID = 9101;
		MissionData explore = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == ExploreMissionId);
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		Win(explore, 1);
		MissionCountryView map = TapOnMap("ArrowButton");
		UISprite arrow = map.GetComponentsInChildren<UISprite>(true).First(x => x.name == "mainMissionListArrow");
		Assert.True(game.RunUntil(() => map.isShowMainList && arrow.spriteName == Constants.MissionPlayerPrefs.IMG_ARROW_DOWN));
		foreach ((string tab, int rows) in new[] { ("Branch", 4), ("Difficult", 0), ("MainStory", 2), ("Normal", 1) })
		{
			GameSession.Tap(map, tab + "Button");
			Assert.True(game.RunUntil(() => map.thisMainMissionType.ToString() == tab && map.mainMissionListGrid.GetComponentsInChildren<MainMissionObject>().Length == rows), tab);
		}
		TapRow<MissionCountryView>(explore);
		GameSession.Tap(map, "ArrowButton");
		Assert.True(game.RunUntil(() => !map.isShowMainList && !map.mainMissionListGrid.gameObject.activeSelf && arrow.spriteName == Constants.MissionPlayerPrefs.IMG_ARROW_UP));
	}

	/// <summary>The shown list's row of the mission, tapped; the stage its Stage child shows.</summary>
	private MissionStage TapRow<T>(MissionData mission) where T : View
	{
		MainMissionObject row = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is T && Object.FindObjectOfType<LoadingAnimation>() == null && (row = ViewManager.Inst.CurrentView.GetComponentsInChildren<MainMissionObject>().FirstOrDefault(x => x.missionName.text == mission.name)) != null));
		// A mission just won slides its row to the next one first (MainMissionObject.LastMissionMoveOut, 1.5 s), which holds taps.
		EngineLoop.RunFrames(60);
		row.SendMessage("OnClick");
		MissionStage stage = null;
		Assert.True(game.RunUntil(() => (stage = ViewManager.Inst.CurrentView.GetComponentsInChildren<MissionStage>().FirstOrDefault()) != null));
		EngineLoop.RunFrames(30);
		return stage;
	}

	/// <summary>The stage's sweep-once button: true once the reward came into the bag (a raid ticket spent).</summary>
	private bool SweepOnce(MissionStage stage)
	{
		int tickets = bag.FindByItemId(Constants.ItemId.RAID_TICKET).amount;
		GameSession.Tap(stage, "RaidOnceButton");
		bool swept = game.RunUntil(() => bag.FindByItemId(Constants.ItemId.RAID_TICKET).amount == tickets - 1, 120);
		// The stage shows the list's progress again once it came.
		EngineLoop.RunFrames(30);
		return swept;
	}

	// The country map's kingdom button (shown on the country page) opens its Kingdom child (MissionKingdomView): a page
	// a kingdom showing its map, whose countries are buttons; a country's tap opens that country's map, and so does
	// the back button (BackController's tap: View.Prev).
	[Fact]
	public void TheKingdomButtonOpensTheKingdomMapWhoseCountryAndBackReturnToTheCountryMap()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		MissionCountryView map = null;
		MissionKindomButton button = null;
		Assert.True(game.RunUntil(() => (map = ViewManager.Inst.CurrentView as MissionCountryView) != null && map.IsCurrentChildView(map) && Object.FindObjectOfType<LoadingAnimation>() == null
			&& (button = map.GetComponentsInChildren<MissionKindomButton>().SingleOrDefault()) != null));
		foreach (bool back in new[] { false, true })
		{
			button.SendMessage("OnClick");
			KindomObject kingdom = null;
			Assert.True(game.RunUntil(() => map.Kingdom.IsCurrentChildView(map.Kingdom) && !button.gameObject.activeSelf
				&& (kingdom = map.Kingdom.GetComponentsInChildren<KindomObject>().FirstOrDefault(x => x.KingdomData != null)) != null));
			Assert.Equal(9001, kingdom.KingdomData.id);
			MissionCountry country = kingdom.GetComponentsInChildren<MissionCountry>().Single();
			Assert.Equal(9101, country.CountryID);
			if (back)
			{
				View.Prev();
			}
			else
			{
				country.SendMessage("OnClick");
			}
			Assert.True(game.RunUntil(() => map.IsCurrentChildView(map) && !map.Kingdom.gameObject.activeSelf && button.gameObject.activeSelf));
			Assert.Equal(MissionCountryView.MissionPage.Country, MissionCountryView.Page);
		}
	}

	// Job 5: the daily mission view lists the open daily missions; a row's tap sets the daily battle, whose stage
	// (MissionStage) starts it through the team adjustment (DailyBattlePacket); the activity view's missions likewise
	// (ActivityBattlePacket). A daily explore list's stage (MissionListData 9388, type 101) and the activity's explore
	// list's (9389, type 203), once won with three stars, show their sweep buttons, whose tap sweeps (DailyRaidPacket,
	// ActivityRaidPacket) for a raid ticket; without one the tap sends nothing and the server refuses.
	[Fact]
	public void DailyAndActivityMissionsArePlayedAndSweptFromTheirViews()
	{
		ActivityData activity = missions.GetActivityDataList().Single();
		MissionData dailyMission = missions.GetShowDailyMissionDatas().Single(x => x.belong.IsType_DailyExploreNormal());
		MissionData activityMission = ExtActivityData.GetMissionDatas(activity, true).Single(x => x.belong.IsOpenRaid());
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		GameSession.Give(Constants.ItemId.RAID_TICKET, 3);

		// The country map's daily button opens the daily view, its activity button the activity view; a mission row's tap
		// opens its Stage child (MissionStageView), which shows the stage.
		TapOnMap("dailyButton");
		MissionStage stage = TapRow<MissionDailyView>(dailyMission);
		Assert.Equal(MissionType.Daily, missions.BattleMissionType);
		WinFromStage(stage, dailyMission);
		long money = bag.FindByItemId(Constants.ItemId.MONEY).amount;
		TapOnMap("dailyButton");
		stage = TapRow<MissionDailyView>(dailyMission);
		Assert.True(Shown(stage, "RaidOnceButton") && Shown(stage, "raidMultipleButton"));
		Assert.True(SweepOnce(stage));
		Assert.Equal(money + dailyMission.battle.dropSliverCoin, bag.FindByItemId(Constants.ItemId.MONEY).amount);

		stage = TapActivityRow(activity, activityMission);
		Assert.Equal(MissionType.Activity, missions.BattleMissionType);
		WinFromStage(stage, activityMission);
		money = bag.FindByItemId(Constants.ItemId.MONEY).amount;
		stage = TapActivityRow(activity, activityMission);
		Assert.True(Shown(stage, "RaidOnceButton") && Shown(stage, "raidMultipleButton"));
		Assert.True(SweepOnce(stage));
		Assert.Equal(money + activityMission.battle.dropSliverCoin, bag.FindByItemId(Constants.ItemId.MONEY).amount);

		bag.RemoveItemByItemId(Constants.ItemId.RAID_TICKET, bag.FindByItemId(Constants.ItemId.RAID_TICKET).amount);
		Assert.False(SweepOnce(stage));
		Assert.Equal(money + activityMission.battle.dropSliverCoin, bag.FindByItemId(Constants.ItemId.MONEY).amount);
		Assert.Equal(-130002, Send<RaidPacketRes>(new ActivityRaidPacket { activityDataId = activity.id, raidPacket = new RaidPacket { missionId = activityMission.id, count = 1 } }).errorCode);
		// The rewards' window closed, the player's level is kept as the other classes find it.
		IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
		int level = player.Level, exp = player.Exp;
		GameSession.Tap(Object.FindObjectOfType<ExploreWindow>(), "confirmButton");
		player.Level = level;
		player.Exp = exp;
	}

	/// <summary>The country map's activity button, the activity's row (ActivityObject) and the mission's row tapped; the stage shown.</summary>
	private MissionStage TapActivityRow(ActivityData activity, MissionData mission)
	{
		TapOnMap("activityButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionActivityView && ViewManager.Inst.CurrentView.GetComponentsInChildren<ActivityObject>().Length == 1));
		ViewManager.Inst.CurrentView.GetComponentsInChildren<ActivityObject>().Single().SendMessage("OnClick");
		Assert.Equal(activity, MissionActivityView.LastActivityData);
		// The activity's mission list (MissionActivityListView) shows its missions in rows like the daily view's.
		return TapRow<MissionActivityView>(mission);
	}

	private static bool Shown(MissionStage stage, string button)
	{
		return stage.GetComponentsInChildren<UIButton>(true).First(x => x.name == button).gameObject.activeInHierarchy;
	}

	// The activity view's character (StoryCharLive2D, its touch mode): a tap plays its expression (Live2dActData 1100001;
	// its motion is blank art, so it settles on the default one) and its silence, and throws nothing.
	[Fact]
	public void TappingTheActivityViewsCharacterChangesItsExpression()
	{
		List<string> thrown = new List<string>();
		Application.LogCallback onLog = (condition, stackTrace, type) => { if (type == LogType.Exception) thrown.Add(condition); };
		TeldatiaModuleManager.guiModule.ChangeViewToActivityMission();
		MissionActivityView view = null;
		Assert.True(game.RunUntil(() => (view = ViewManager.Inst.CurrentView as MissionActivityView) != null && view.IsCurrentChildView(view)));
		StoryCharLive2D character = view.GetComponentInChildren<StoryCharLive2D>();
		System.Reflection.FieldInfo expression = typeof(StoryCharLive2D).GetField("currentExpression", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Assert.Null(expression.GetValue(character));
		Application.logMessageReceived += onLog;
		try
		{
			character.SendMessage("OnClick");
		}
		finally
		{
			Application.logMessageReceived -= onLog;
		}
		EngineLoop.RunFrames(30);
		Assert.Empty(thrown);
		Assert.Equal(StoryEnum.Expression.Default, expression.GetValue(character));
	}
}

// Job 4's battle helpers: a story stage's battle adjust lists the other players the server keeps (the operators' file
// lists a stranger) with their partners; the one picked fights as the team's fourth (the battle view's friend icon
// shows it, and its button, once the helper's cooldown is over, plays the helper's skill), and the won battle's report
// adds the stranger's friendship points and offers to befriend him, whose invite reaches the friend service; its next
// button asks for a fresh helper list. The battle leaves the game scene.
[Collection("Battle")]
public class MissionHelperTests
{
	private readonly GameSession game;

	public MissionHelperTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	[Fact]
	public void APickedHelperFightsFourthAndTheReportPaysItsFriendshipPoints()
	{
		IBattleService battles = TeldatiaModuleManager.dataModule.battleService;
		IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
		MissionData mission = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9701);
		player.AP = 100;
		MissionStage stage = MissionTests.OpenStage<MissionCountryView>(game, () => TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem(), mission);
		GameSession.Tap(stage, "BattleButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		View adjust = ViewManager.Inst.CurrentView;
		SingleBattleHelper row = null;
		Assert.True(game.RunUntil(() => (row = adjust.GetComponentsInChildren<SingleBattleHelper>().FirstOrDefault(x => x.BATTLE_HELPER != null && x.BATTLE_HELPER.playerId == 7401)) != null));
		BattleHelper helper = row.BATTLE_HELPER;
		Assert.Equal(new object[] { "星見", 12, 2102000001L, 10, 2, -1 }, new object[] { helper.name, helper.playerLv, helper.partnerId, helper.partnerLv, helper.partnerRank, helper.state });
		Assert.True(helper.partnerPower > 0);

		GameSession.Tap(adjust, "editTeamButton");
		MissionTests.PickTeam(adjust.GetComponentInChildren<EditTeamUI>());
		GameSession.Tap(row, "battleHelperButton");
		GameSession.Tap(adjust, "battleButton");
		game.Auto();
		Assets.Scripts.Battle.Controller.ActorPackage.Hero friend = ActorManager.instance.prepHeros[3];
		Assert.Equal(helper.partnerId, friend.GetModel().GetPartner().id);
		Assert.Same(friend, BattleView.instance.actorUI.friendIcon.hero);
		// Its ultimate: once its cooldown is over the friend icon shows its button, whose tap plays the helper's skill.
		HeroIcon icon = BattleView.instance.actorUI.friendIcon;
		Assert.True(game.RunUntil(() => icon.friendUlt.activeInHierarchy, 1200));
		GameSession.Tap(icon, "friendUlt");
		Assert.Equal((int)Assets.Scripts.Battle.Controller.ActorPackage.FSM.StateID.UltFriendState, friend.GetCurrentStateId());
		Assert.True(friend.GetActorView().IsAnimatorName("SpecialSkill_01"));
		Assert.False(icon.friendUlt.activeSelf);

		int points = player.FriendPoint;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleReportView, 6000));
		BattleReportView report = (BattleReportView)ViewManager.Inst.CurrentView;
		// Past its reward window (when the drops gave any), the report offers to befriend the stranger.
		PackageWindow rewards = null;
		BattleReportInviteFriendWindow invite = null;
		Assert.True(game.RunUntil(() => (invite = Object.FindObjectOfType<BattleReportInviteFriendWindow>()) != null
			|| ((rewards = Object.FindObjectOfType<PackageWindow>()) != null && rewards.gameObject.activeInHierarchy), 1200));
		if (invite == null)
		{
			GameSession.TapMask(rewards);
			Assert.True(game.RunUntil(() => (invite = Object.FindObjectOfType<BattleReportInviteFriendWindow>()) != null));
		}
		Assert.Equal(points + ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_STRANGER), player.FriendPoint);
		GameSession.Tap(invite, "inviteButton");
		Assert.True(game.RunUntil(() => TeldatiaModuleManager.dataModule.friendService.CheckIsThisFriendInviting(helper.playerId)));

		// The level the win reached shows its window first, whose tap shows the report's buttons.
		LevelUpEffectWindow levelUp = null;
		Assert.True(game.RunUntil(() => report.NextButton.gameObject.activeInHierarchy || (levelUp = Object.FindObjectOfType<LevelUpEffectWindow>()) != null));
		if (levelUp != null)
		{
			GameSession.Tap(levelUp, "TouchAnywhere");
		}
		GameSession.Tap(report, "NextButton");
		Assert.True(game.RunUntil(() => battles.UsedBattleHelper == null && battles.BattleHelpers.Any(x => x.playerId == helper.playerId && x != helper)));
	}

	// The report of a stage fought from its battle button names it by its title and name (MissionData 9487: 第1章, 探索).
	[Fact]
	public void TheReportNamesTheStageByItsTitleAndName()
	{
		MissionData explore = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9487);
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		MissionStage stage = MissionTests.OpenStage<MissionCountryView>(game, () => TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem(), explore);
		GameSession.Tap(stage, "BattleButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		View adjust = ViewManager.Inst.CurrentView;
		GameSession.Tap(adjust, "editTeamButton");
		MissionTests.PickTeam(adjust.GetComponentInChildren<EditTeamUI>());
		GameSession.Tap(adjust, "battleButton");
		game.Auto();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleReportView report && report.NodeNameText.text != "", 6000));
		Assert.Equal("第1章探索", ((BattleReportView)ViewManager.Inst.CurrentView).NodeNameText.text);
	}
}
