using System.Linq;
using Packet;
using Xunit;
using static Constants;

/// <summary>
/// The kacha (job 13): KachaSystem fetches the machines and draws through StartKacha, as its machine
/// objects call it, against the in-process server.
/// </summary>
[Collection("Game")]
public class KachaTests
{
	private readonly GameSession game;

	public KachaTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	[Fact]
	public void ASingleDrawTakesItsPriceAndGivesTheResult()
	{
		KachaSystem kacha = OpenKacha();
		KachaDetail machine = TeldatiaModuleManager.dataModule.kachaService.GetKachaList().First(x => x.costItemId == ItemId.SHOP_COIN && x.allPartners != string.Empty);
		int diamonds = Amount(ItemId.SHOP_COIN);
		bool done = false;

		kacha.StartKacha(machine, 0, machine.costItemId, machine.singleCost, () => done = true, null);

		Assert.True(game.RunUntil(() => done));
		Assert.Equal(diamonds - machine.singleCost, Amount(ItemId.SHOP_COIN));
	}

	[Fact]
	public void ADrawWithoutEnoughPointsGivesTheErrorAndTakesNothing()
	{
		KachaSystem kacha = OpenKacha();
		KachaDetail machine = TeldatiaModuleManager.dataModule.kachaService.GetKachaList().First(x => x.costItemId == ItemId.FRIEND_POINT);
		int points = Amount(ItemId.FRIEND_POINT);
		Assert.True(points < machine.tenCost);
		int? errorCode = null;

		kacha.StartKacha(machine, 1, machine.costItemId, machine.tenCost, null, x => errorCode = x);

		Assert.True(game.RunUntil(() => errorCode != null));
		Assert.Equal(-250103, errorCode);
		Assert.Equal(points, Amount(ItemId.FRIEND_POINT));
	}

	[Fact]
	public void TheDrawHistoryListsTheDraws()
	{
		KachaSystem kacha = OpenKacha();
		KachaDetail machine = TeldatiaModuleManager.dataModule.kachaService.GetKachaList().First(x => x.costItemId == ItemId.SHOP_COIN && x.allPartners != string.Empty);
		bool done = false;
		kacha.StartKacha(machine, 0, machine.costItemId, machine.singleCost, () => done = true, null);
		Assert.True(game.RunUntil(() => done));

		kacha.OnClick_KachaCourseButton();

		KachaCourseWindow window = UnityEngine.Object.FindObjectOfType<KachaCourseWindow>();
		Assert.True(game.RunUntil(() => window.GetComponentsInChildren<SingleKachaCourseUI>().Length > 0));
	}

	private KachaSystem OpenKacha()
	{
		if (!(ViewManager.Inst.CurrentView is KachaSystem))
		{
			TeldatiaModuleManager.guiModule.ChangeViewToKachaSystem();
		}
		// The machines are kept once KachaSystem has fetched them.
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is KachaSystem && TeldatiaModuleManager.playerPrefsModule.GetString("KachaDetail", null, true) != null, 1200));
		return (KachaSystem)ViewManager.Inst.CurrentView;
	}

	private static int Amount(long itemId)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
		return pack == null ? 0 : pack.amount;
	}
}
