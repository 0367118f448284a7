using System.Collections;
using System.Linq;
using Packet;
using Xunit;

// Job 27, Mine: the guard pane's mines (MineService.GetAllMineData), starting a dig (StartMining, as MineGuardObject
// does) and taking its reward (GetMineReward) against VirtualServer.Mine: the dig's output lands in the bag once, a
// digging mine can't be started again, and an unknown mine gives nothing.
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

	private static int Money()
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.MONEY);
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
	public void DiggingAMinePaysItsOutputOnce()
	{
		Run(Service.GetAllMineData());
		Mine mine = Service.GetMineListData().First(x => x.type == 0);
		if (mine.finishTime > 0)
		{
			// Left digging by an earlier run: the dig has no length, so its reward is ready.
			Run(Service.GetMineReward(mine.mineId, null));
			Run(Service.GetAllMineData());
		}

		Run(Service.StartMining(mine.mineId));
		Assert.True(Service.GetResponse());
		Mine digging = Service.GetMine(mine.mineId);
		Assert.True(digging.finishTime > 0);
		Assert.True(digging.output > 0);

		// A digging mine can't be started again.
		Run(Service.StartMining(mine.mineId));
		Assert.False(Service.GetResponse());

		int before = Money();
		Run(Service.GetMineReward(mine.mineId, null));
		Assert.True(Service.GetResponse());
		Assert.Equal(before + digging.output, Money());

		// Taken once: the mine is idle again and a second claim pays nothing.
		Run(Service.GetMineReward(mine.mineId, null));
		Assert.False(Service.GetResponse());
		Assert.Equal(before + digging.output, Money());

		// The diary button's window gets its list.
		Run(Service.GetDiaryData());
		Assert.NotNull(Service.GetDiaryList());
	}

	[Fact]
	public void AnUnknownMineGivesNothing()
	{
		Run(Service.GetAllMineData());
		int before = Money();
		Run(Service.StartMining(999));
		Assert.False(Service.GetResponse());
		Run(Service.GetMineReward(999, null));
		Assert.False(Service.GetResponse());
		Assert.Equal(before, Money());
	}
}
