using Packet;
using UnityEngine;
using Xunit;

// Job 11, Smelt: synthesising a gem in the forge workshop (SmeltGemManager.GemSynthesis, as SmeltGemWindows calls it)
// against VirtualServer.Smelt: the gem recipe (CompositeData) takes the gem and its materials and gives the next gem;
// a bag short of the gem itself is refused and changes nothing.
[Collection("Game")]
public class SmeltTests
{
	private const long GEM = 1704000001;
	private const long NEXT_GEM = 1704000002;

	private readonly GameSession game;

	public SmeltTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static int Amount(long itemId)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
		return pack == null ? 0 : pack.amount;
	}

	private static SmeltGemManager Manager()
	{
		return new GameObject("SmeltGemManager").AddComponent<SmeltGemManager>();
	}

	[Fact]
	public void SynthesisingAGemTakesItsRecipeAndGivesTheNextGem()
	{
		int gems = Amount(GEM);
		int next = Amount(NEXT_GEM);
		// The recipe's first material is the gem itself, twice, besides the one evolved.
		Assert.True(gems >= 3);

		bool done = false;
		Manager().GemSynthesis(TeldatiaModuleManager.dataModule.bagService.FindByItemId(GEM), () => done = true);
		Assert.True(game.RunUntil(() => done));
		Assert.Equal(gems - 3, Amount(GEM));
		Assert.Equal(next + 1, Amount(NEXT_GEM));
	}

	[Fact]
	public void ABagShortOfTheGemItselfIsRefusedAndKeepsEverything()
	{
		// Two gems are the recipe's materials, which the client checks; the server wants the evolved gem besides them.
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		int held = Amount(GEM);
		if (held > 2) bag.RemoveItemByItemId(GEM, held - 2);
		else bag.AddItem(GEM, 2 - held);
		int next = Amount(NEXT_GEM);

		bool done = false;
		Manager().GemSynthesis(bag.FindByItemId(GEM), () => done = true);
		Assert.True(game.RunUntil(() => done));
		Assert.Equal(2, Amount(GEM));
		Assert.Equal(next, Amount(NEXT_GEM));

		if (held > 2) bag.AddItem(GEM, held - 2);
	}
}
