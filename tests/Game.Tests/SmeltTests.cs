using Packet;
using UnityEngine;
using Xunit;

// Job 11, Smelt: synthesising a gem in the forge workshop (SmeltGemManager.GemSynthesis, as SmeltGemWindows calls it)
// against VirtualServer.Smelt: the gem recipe (CompositeData) takes the gem and its materials and gives the next gem;
// a gem with no recipe of its own sends nothing and changes nothing.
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
	public void AGemWithNoRecipeIsNotSynthesised()
	{
		int next = Amount(NEXT_GEM);
		bool done = false;
		Pack pack = new Pack { id = -1, itemId = NEXT_GEM, amount = 1 };
		Manager().GemSynthesis(pack, () => done = true);
		game.RunUntil(() => done, 30);
		Assert.False(done);
		Assert.Equal(next, Amount(NEXT_GEM));
	}
}
