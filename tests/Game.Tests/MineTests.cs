using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;

// Job 27, Mine: the guard pane's mines (MineService.GetAllMineData), starting a dig (StartMining, as MineGuardObject
// does) and taking its reward once its time is up (GetMineReward); a friend set to guard a mine (MineGuarderInfoWindow's
// list, SelectGuarder); exploring a rival's mine, beating its guarder in a robbing battle and robbing it freely
// (MineExplorePane's StartExplore, StartRobBattle, RobBattleFinish, FreeRobBattle) against VirtualServer.Mine.
[Collection("Game")]
public class MineTests
{
	private readonly GameSession game;

	public MineTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static MineService Service
	{
		get { return (MineService)TeldatiaModuleManager.dataModule.mineService; }
	}

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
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
	public void DiggingAMinePaysItsOutputOnceItsTimeIsUp()
	{
		Run(Service.GetAllMineData());
		Mine mine = Service.GetMineListData().First(x => x.type == 0);
		Run(Service.StartMining(mine.mineId));
		Assert.True(Service.GetResponse());
		Mine digging = Service.GetMine(mine.mineId);
		Assert.True(digging.output > 0);

		// A digging mine can't be started again, nor its reward taken before its time.
		Run(Service.StartMining(mine.mineId));
		Assert.False(Service.GetResponse());
		int before = Amount(Constants.ItemId.MONEY);
		Run(Service.GetMineReward(mine.mineId, null));
		Assert.False(Service.GetResponse());

		int minutes = (int)ParameterData.Find(ParameterEnum.ANGEL_EYE_TREASURE_SPEND_TIME) + 1;
		game.Later(minutes, () => Run(Service.GetMineReward(mine.mineId, null)));
		Assert.True(Service.GetResponse());
		Assert.Equal(before + digging.output, Amount(Constants.ItemId.MONEY));

		// Taken once: a second claim pays nothing, nor does an unknown mine.
		game.Later(minutes, () => Run(Service.GetMineReward(mine.mineId, null)));
		Assert.False(Service.GetResponse());
		Run(Service.StartMining(999));
		Assert.False(Service.GetResponse());
		Assert.Equal(before + digging.output, Amount(Constants.ItemId.MONEY));

		// The diary button's window gets its list.
		Run(Service.GetDiaryData());
		Assert.NotNull(Service.GetDiaryList());
	}

	[Fact]
	public void AFriendGuardsAMineAndARivalsMineIsRobbedOnceItsGuarderIsBeaten()
	{
		// A player who invited this one becomes a friend, who may then guard a mine.
		var server = (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network;
		server.friendInvitations.Add(new Friend { id = 7301, name = "Guard", partnerId = TeldatiaModuleManager.dataModule.partnerService.partners.First().id });
		ConfirmInvitePacketRes confirmed = null;
		View.SendPacketToServer(new ConfirmInvitePacket { id = 7301, type = 1 }, (ConfirmInvitePacketRes res) => confirmed = res);
		Assert.True(game.RunUntil(() => confirmed != null));

		Run(Service.GetAllMineData());
		int mineId = Service.GetMineListData().First().mineId;
		List<GuarderInfo> guarders = null;
		Run(Service.GetGuarderInfoList(0, x => guarders = x));
		Assert.Contains(guarders, x => x.id == 7301);
		Run(Service.SelectGuarder(mineId, 0, 7301));
		Assert.True(Service.GetResponse());
		Assert.Equal("Guard", Service.GetMine(mineId).guarders.Single(x => x.locate == 0).name);
		// Only a friend guards.
		Run(Service.SelectGuarder(mineId, 1, 9999));
		Assert.False(Service.GetResponse());

		// The explore finds a rival's mine, guarded: no free robbery, and no battle result before a battle.
		Run(Service.GetRobMineData());
		Run(Service.StartExplore());
		Assert.True(Service.GetResponse());
		Mine rival = Service.GetRobMine();
		Assert.False(Service.IsRobFree());
		Run(Service.RobBattleFinish(new List<PartnerHP>(), new List<PartnerHP>()));
		Assert.False(Service.GetResponse());

		List<PartnerHP> guard = Service.GetRobGuarderHpList(0);
		Run(Service.StartRobBattle(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToList(), new List<long>()));
		Assert.True(Service.GetResponse());
		Run(Service.RobBattleFinish(new List<PartnerHP>(), guard.Select(x => new PartnerHP { partnerId = x.partnerId, HP = -x.HP }).ToList()));
		Assert.True(Service.GetResponse());

		// The guarder beaten, the mine is robbed freely, once.
		Run(Service.GetRobMineData());
		Assert.True(Service.IsRobFree());
		long loot = rival.type == 0 ? Constants.ItemId.MONEY : Constants.ItemId.SHOP_COIN;
		int before = Amount(loot);
		Run(Service.FreeRobBattle());
		Assert.True(Service.GetResponse());
		Assert.True(Amount(loot) > before);
		Run(Service.GetRobMineData());
		Assert.Null(Service.GetRobMine());
	}
}
