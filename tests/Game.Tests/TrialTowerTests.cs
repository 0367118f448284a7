using System.Linq;
using Packet;
using Xunit;

// Job 24, Trial tower: TrialTowerView's floor (TrialTowerService.GetTrialTowerInfo), the battle on it
// (SendBattleStartPacket, then SendBattleEndPacket with the HP changes the battle view sets), the floor reward
// (the tower mission's drops and silver) and the climb to the next floor, through NetworkModule to VirtualServer and back.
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
		Assert.Equal(1, floor);

		if (Tower.IsCanFightClick())
		{
			TrialTowerService.FloorEnemyInfo enemy = null;
			Tower.GetLevelEnemyInfo(floor, x => enemy = x);
			Assert.True(game.RunUntil(() => enemy != null));
			// A reward asked for before the floor is passed is refused, and the floor stays as the battle adjust reads it.
			Assert.Equal(-170002, game.Call(cb => Tower.GetBattleReward(cb)));
			Assert.NotNull(Tower.EnemyEquips);
			Tower.SetupAttackTeam(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
			Assert.Equal(0, game.Call(cb => Tower.SendBattleStartPacket(new System.Collections.Generic.List<long>(), cb)));

			// The battle view reports the fight as HP changes: every guard of the floor loses all of its HP.
			Tower.SetupBattleEndAttackHp(new PartnerHP[0]);
			Tower.SetupBattleEndDefendHp(enemy.defenders.Select((x, i) => new PartnerHP { partnerId = x.id, HP = -enemy.hps[i] }).ToArray());
			Tower.SendBattleEndPacket(true);
			Assert.True(game.RunUntil(() => Tower.IsCanGetReward()));
		}

		Assert.Equal(0, game.Call(cb => Tower.GetBattleReward(cb)));
		// The tower mission's drops once for each step of the floor's reward type, and its silver for each floor.
		Assert.Contains(Tower.RewardPackage.acquisition.packs, x => x.itemId == Constants.ItemId.MONEY && x.amount == 100 * floor);
		Assert.Contains(Tower.RewardPackage.acquisition.packs, x => x.itemId == 1700000003 && x.amount == 10);
		Assert.Equal(-170003, game.Call(cb => Tower.GetBattleReward(cb)));
		Assert.Equal(0, game.Call(cb => Tower.SendGetRewardEndPacket(cb)));

		Assert.Equal(floor + 1, Tower.FloorNow);
		Assert.True(Tower.IsCanFightClick());
	}
}
