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
		long ap = TeldatiaModuleManager.dataModule.playerService.AP;
		long money = bag.FindByItemId(Constants.ItemId.MONEY).amount;

		BattlePacketRes start = StartBattle();
		Assert.True(start.battleId > 0);
		Assert.Equal(start.battleId, battles.battleId);

		// The battle won, StageManager reports it; the battle report merges the reward.
		battles.mBattleResultType = 1;
		new GameObject("StageManager").AddComponent<StageManager>().SendResultPacket();
		Assert.True(game.RunUntil(() => battles.mBattleResultPacketRes != null));
		Assert.Equal(0, battles.mBattleResultPacketRes.errorCode);
		missions.MergeBattleResultPacketResReward(battles.mBattleResultPacketRes);

		Assert.Equal(ap - 5, TeldatiaModuleManager.dataModule.playerService.AP);
		Assert.Equal(money + 100, bag.FindByItemId(Constants.ItemId.MONEY).amount);
		Assert.Equal(played + 1, Progress());
	}

	[Fact]
	public void WithoutTheApNoBattleStartsAndAResultForNoBattlePaysNothing()
	{
		IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
		int ap = player.AP;
		long money = bag.FindByItemId(Constants.ItemId.MONEY).amount;
		player.AP = 4;
		try
		{
			Assert.Equal(-130002, Send<BattlePacketRes>(new BattlePacket { missionId = MissionId }).battleId);
			Assert.Equal(4, player.AP);

			battles.mBattleResultType = 1;
			new GameObject("StageManager").AddComponent<StageManager>().SendResultPacket();
			Assert.True(game.RunUntil(() => battles.mBattleResultPacketRes != null));
			Assert.Equal(-130006, battles.mBattleResultPacketRes.errorCode);
			missions.MergeBattleResultPacketResReward(battles.mBattleResultPacketRes);
			Assert.Equal(4, player.AP);
			Assert.Equal(money, bag.FindByItemId(Constants.ItemId.MONEY).amount);
		}
		finally
		{
			player.AP = ap;
		}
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
		var missions = TeldatiaModuleManager.dataModule.missionService;
		var battles = TeldatiaModuleManager.dataModule.battleService;
		missions.ChangeViewToBattle(mission, new List<long>(), 0);
		Assert.True(game.RunUntil(() => battles.mBattlePacketRes != null && battles.battleId > 0));
		// StageManager reports the stars the battle's rules gave, here the test's.
		BattleResultPacketRes res = Send<BattleResultPacketRes>(game, new BattleResultPacket { battleId = battles.battleId, rank = rank, result = 1 });
		missions.MergeBattleResultPacketResReward(res);
		return res;
	}

	// A mission is swept (MissionStage's raid buttons) only once won with three stars, for a raid ticket and its AP
	// each time; the country's stars (StarGatherButton, StarGatherWindow) pay each star reward once; a battle left
	// (StageManager.SendLosePacket) has no result.
	[Fact]
	public void ASweepNeedsThreeStarsAndTheStarsPayTheirRewardOnce()
	{
		IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
		player.AP = 100;
		GameSession.Give(Constants.ItemId.RAID_TICKET, 2);
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		Win(Mission, 1);
		Assert.Equal(-130008, Send<RaidPacketRes>(new RaidPacket { missionId = MissionId, count = 1 }).errorCode);

		Win(Mission, 7);
		int played = Progress();
		long money = bag.FindByItemId(Constants.ItemId.MONEY).amount;
		int ap = player.AP;
		RaidPacketRes raid = Send<RaidPacketRes>(new RaidPacket { missionId = MissionId, count = 2 });
		Assert.Equal(0, raid.errorCode);
		Assert.Equal(2, raid.rewards.Count);
		bag.AddPackages(raid.rewards);
		Assert.Equal(money + 200, bag.FindByItemId(Constants.ItemId.MONEY).amount);
		Assert.Equal(ap - 10, player.AP);
		Assert.Equal(played + 2, Progress());

		long country = Mission.belong.belong.belong.id;
		List<StarGather> list = null;
		missions.GetStarGatherList(country, l => list = l);
		Assert.True(game.RunUntil(() => list != null));
		Assert.Equal(new[] { 0, 0 }, list.Select(x => x.state));
		int diamonds = player.ECoin;
		List<StarGather> after = null;
		missions.GetStartGatherReward(country, 3, (reward, l) => after = l);
		Assert.True(game.RunUntil(() => after != null));
		Assert.Equal(diamonds + 50, player.ECoin);
		Assert.Equal(1, after.First(x => x.startCount == 3).state);
		Assert.Equal(-130009, Send<GetStarGatherRewardPacketRes>(new GetStarGatherRewardPacket { countryId = country, startCount = 3 }).errorCode);
		Assert.Equal(-130008, Send<GetStarGatherRewardPacketRes>(new GetStarGatherRewardPacket { countryId = country, startCount = 99 }).errorCode);
		Assert.Equal(diamonds + 50, player.ECoin);

		missions.ChangeViewToBattle(Mission, new List<long>(), 0);
		Assert.True(game.RunUntil(() => battles.mBattlePacketRes != null && battles.battleId > 0));
		new GameObject("StageManager").AddComponent<StageManager>().SendLosePacket();
		battles.mBattleResultType = 1;
		new GameObject("StageManager").AddComponent<StageManager>().SendResultPacket();
		Assert.True(game.RunUntil(() => battles.mBattleResultPacketRes != null));
		Assert.Equal(-130006, battles.mBattleResultPacketRes.errorCode);
	}

	/// <summary>
	/// Opens a mission view by the game's own call and shows a mission's stage as MissionStageView does (the view's
	/// placeholder has no Stage child to open): the MissionStage prefab's placeholder, shown for the mission.
	/// </summary>
	private MissionStage OpenStage<T>(System.Action open, MissionData mission) where T : View
	{
		open();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is T));
		EngineLoop.RunFrames(30);
		MissionStage stage = GameSession.Placeholder<MissionStage>();
		stage.Show(mission, -1);
		return stage;
	}

	/// <summary>
	/// The stage's battle button, then BattleAdjustSystem's battle button with the team the team edit keeps; the
	/// battle, won with three stars.
	/// </summary>
	private void WinFromStage(MissionStage stage, MissionData mission)
	{
		stage.OnNextButtonClick();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		EngineLoop.RunFrames(60);
		TeldatiaModuleManager.playerPrefsModule.SetLongArray("MissionTeam", true, TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
		GameSession.Tap(ViewManager.Inst.CurrentView, "battleButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleView && battles.battleId > 0, 1200));
		Assert.Equal(mission.id, battles.mMissionData.id);
		BattleResultPacketRes res = Send<BattleResultPacketRes>(new BattleResultPacket { battleId = battles.battleId, rank = 7, result = 1 });
		Assert.Equal(0, res.errorCode);
		// As the battle report does: the reward merged, then the list's progress asked again.
		missions.MergeBattleResultPacketResReward(res);
		bool updated = false;
		ViewManager.Inst.StartCoroutine(missions.UpdateProgress(mission.belong, false, () => updated = true));
		Assert.True(game.RunUntil(() => updated));
	}

	/// <summary>The stage's sweep-once button: true once the reward came into the bag (a raid ticket spent).</summary>
	private bool SweepOnce(MissionStage stage)
	{
		int tickets = bag.FindByItemId(Constants.ItemId.RAID_TICKET).amount;
		stage.OnClick_Raid_Once();
		bool swept = game.RunUntil(() => bag.FindByItemId(Constants.ItemId.RAID_TICKET).amount == tickets - 1, 120);
		// The stage shows the list's progress again once it came.
		EngineLoop.RunFrames(30);
		return swept;
	}

	// Job 5: the daily mission view lists the open daily missions; a row's tap sets the daily battle, whose stage
	// (MissionStage) starts it through the team adjustment (DailyBattlePacket) and, once won with three stars, sweeps
	// it (DailyRaidPacket); the activity view's missions likewise (ActivityBattlePacket, ActivityRaidPacket).
	[Fact]
	public void DailyAndActivityMissionsArePlayedAndSweptFromTheirViews()
	{
		DailyData daily = missions.GetDailyDataList().Single();
		ActivityData activity = missions.GetActivityDataList().Single();
		MissionData dailyMission = missions.GetShowDailyMissionDatas().Single();
		MissionData activityMission = ExtActivityData.GetMissionDatas(activity, true).First();
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		GameSession.Give(Constants.ItemId.RAID_TICKET, 2);

		MissionStage stage = OpenStage<MissionDailyView>(() => TeldatiaModuleManager.guiModule.ChangeViewToDailyMission(), dailyMission);
		MainMissionObject row = ViewManager.Inst.CurrentView.GetComponentsInChildren<MainMissionObject>().Single();
		Assert.Equal(dailyMission.name, row.missionName.text);
		row.SendMessage("OnClick");
		Assert.Equal(MissionType.Daily, missions.BattleMissionType);
		WinFromStage(stage, dailyMission);
		long money = bag.FindByItemId(Constants.ItemId.MONEY).amount;
		stage = OpenStage<MissionDailyView>(() => TeldatiaModuleManager.guiModule.ChangeViewToDailyMission(), dailyMission);
		Assert.True(SweepOnce(stage));
		Assert.Equal(money + dailyMission.battle.dropSliverCoin, bag.FindByItemId(Constants.ItemId.MONEY).amount);

		stage = OpenStage<MissionActivityView>(() => TeldatiaModuleManager.guiModule.ChangeViewToActivityMission(), activityMission);
		ViewManager.Inst.CurrentView.GetComponentsInChildren<ActivityObject>().Single().SendMessage("OnClick");
		Assert.Equal(activity, MissionActivityView.LastActivityData);
		// The activity's mission list (MissionActivityListView) shows its missions in rows like the daily view's.
		row = GameSession.Placeholder<MainMissionObject>();
		row.ShowMission(activityMission);
		row.SendMessage("OnClick");
		Assert.Equal(MissionType.Activity, missions.BattleMissionType);
		WinFromStage(stage, activityMission);
		stage = OpenStage<MissionActivityView>(() => TeldatiaModuleManager.guiModule.ChangeViewToActivityMission(), activityMission);
		Assert.True(SweepOnce(stage));
	}
}
