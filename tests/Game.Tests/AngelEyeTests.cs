using System.Collections;
using System.Linq;
using Packet;
using Xunit;

// Job 26, Angel Eye: choosing a country (AngelEyeSelectCountryWindow through AngelEyeService.SelectCountry) and
// sending a partner to cleanse a tile (AngelEyeService.StartCleansing, as the grid item does) against
// VirtualServer.AngelEye: the tile is cleansed on a timer and the purify items are paid; a busy tile is refused.
[Collection("Game")]
public class AngelEyeTests
{
	private readonly GameSession game;

	public AngelEyeTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static AngelEyeService Service
	{
		get { return (AngelEyeService)TeldatiaModuleManager.dataModule.angelEyeService; }
	}

	private static int Purify()
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.PURIFY);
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
	public void ChoosingACountryAndCleansingATilePaysThePurifyItems()
	{
		CountryData[] open = Service.GetOpenCountryrList().ToArray();
		Assert.True(open.Length >= 2);
		// The server keeps its map between runs; choosing another country first gives a map all under fog.
		Run(Service.SelectCountry(open[0].id));
		Run(Service.SelectCountry(open[1].id));
		Assert.True(Service.GetResponse());
		Assert.Equal(open[1].id, Service.GetSelectCountry());

		Partner partner = TeldatiaModuleManager.dataModule.partnerService.partners.First();
		int before = Purify();
		Run(Service.StartCleansing(0, partner.id));
		Assert.True(Service.GetResponse());
		Assert.Equal(before - Constants.AngelEyeConst.START_CLEANSING_COST_AMOUNT, Purify());
		Assert.Equal((int)AngelEyeService.AngelEyeGridType.Cleansing, Service.GetAngelEyeGrid(0).type);
		Assert.True(Service.GetCleansingPartnerStatus(partner.id));

		// The same tile again is busy and costs nothing.
		Run(Service.StartCleansing(0, TeldatiaModuleManager.dataModule.partnerService.partners.Last().id));
		Assert.False(Service.GetResponse());
		Assert.Equal(before - Constants.AngelEyeConst.START_CLEANSING_COST_AMOUNT, Purify());
	}
}
