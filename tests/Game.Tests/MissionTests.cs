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
			BattlePacketRes res = null;
			TeldatiaModuleManager.networkModule.AddPacketHandler<BattlePacketRes>(r => res = r);
			missions.BattleMissionType = MissionType.Normal;
			missions.BattleType = BattleType.None;
			missions.ChangeViewToBattle(Mission, new List<long>(), 0);
			Assert.True(game.RunUntil(() => res != null));
			Assert.Equal(-130002, res.battleId);
			Assert.Equal(-1, battles.battleId);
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
}
