using Packet;
using Xunit;

// Value packages: when the money-god package's time is over and its goods are still on offer, PresentView asks for a
// new time window through PackageSystemService.SendPackageOpenTimePacket, which takes the finish time from the answer.
[Collection("Game")]
public class PackageTests
{
	private readonly GameSession game;

	public PackageTests(GameSession game)
	{
		this.game = game;
	}

	private int OpenTime(long packageId)
	{
		int? errorCode = null;
		ValuePackage package = new ValuePackage { type = ValuePackage.ValuePackageType.GodofWealth, finishTime = -1, id = packageId };
		TeldatiaModuleManager.dataModule.packageSystemService.SendPackageOpenTimePacket(package, code => errorCode = code);
		Assert.True(game.RunUntil(() => errorCode.HasValue), "no answer to PackageOpenTimePacket");
		return errorCode.Value;
	}

	[Fact]
	public void TheOfferedMoneyGodPackageOpensAgainAndAnotherDoesNot()
	{
		Assert.True(game.LoggedIn);
		IPackageSystemService packageService = TeldatiaModuleManager.dataModule.packageSystemService;
		long offered = packageService.getSmallMoneyGodGoodsPackageList();
		Assert.True(packageService.getSmallMoneyGodPackageIsOver());

		Assert.NotEqual(0, OpenTime(offered + 1));
		Assert.True(packageService.getSmallMoneyGodPackageIsOver());

		Assert.Equal(0, OpenTime(offered));
		Assert.False(packageService.getSmallMoneyGodPackageIsOver());
	}
}
