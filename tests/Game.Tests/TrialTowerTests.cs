using System.Linq;
using Packet;
using Xunit;

// Job 24, Trial tower: TrialTowerView's floor (TrialTowerService.GetTrialTowerInfo), the battle on it
// (SendBattleStartPacket, then SendBattleEndPacket with the HP changes the battle view sets), the floor reward
// and the climb to the next floor, through NetworkModule to VirtualServer and back.
[Collection("Battle")]
public class TrialTowerTests
{
	private readonly GameSession game;

	public TrialTowerTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static TrialTowerService Tower
	{
		get { return (TrialTowerService)TeldatiaModuleManager.dataModule.trialService; }
	}

	private int Call(System.Action<System.Action<int>> send)
	{
		int? code = null;
		send(c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		return code.Value;
	}

	[Fact]
	public void AFloorWonGivesItsRewardOnceAndOpensTheNextFloor()
	{
		// VirtualServer keeps the tower in PlayerPrefs between runs and reads it on the first tower request;
		// without its floor it starts a new tower, so that every run climbs from the same floor.
		UnityEngine.PlayerPrefs.DeleteKey("virtual_server_trial_tower_floor");
		bool loaded = false;
		Tower.GetTrialTowerInfo(() => loaded = true);
		Assert.True(game.RunUntil(() => loaded));
		int floor = Tower.FloorNow;
		Assert.True(floor < 10);

		if (Tower.IsCanFightClick())
		{
			TrialTowerService.FloorEnemyInfo enemy = null;
			Tower.GetLevelEnemyInfo(floor, x => enemy = x);
			Assert.True(game.RunUntil(() => enemy != null));
			Tower.SetupAttackTeam(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
			Assert.Equal(0, Call(cb => Tower.SendBattleStartPacket(new System.Collections.Generic.List<long>(), cb)));

			// The battle view reports the fight as HP changes: every guard of the floor loses all of its HP.
			Tower.SetupBattleEndAttackHp(new PartnerHP[0]);
			Tower.SetupBattleEndDefendHp(enemy.defenders.Select((x, i) => new PartnerHP { partnerId = x.id, HP = -enemy.hps[i] }).ToArray());
			Tower.SendBattleEndPacket(true);
			Assert.True(game.RunUntil(() => Tower.IsCanGetReward()));
		}

		Assert.Equal(0, Call(cb => Tower.GetBattleReward(cb)));
		Assert.Equal(-170003, Call(cb => Tower.GetBattleReward(cb)));
		Assert.Equal(0, Call(cb => Tower.SendGetRewardEndPacket(cb)));

		Assert.Equal(floor + 1, Tower.FloorNow);
		Assert.True(Tower.IsCanFightClick());
	}
}
