using Packet;
using UnityEngine;
using Xunit;

// Job 12, bag: using an AP potion through the bag window's BagManager takes the potion and gives its AP, as
// VirtualServer answers a type-15 item.
[Collection("Game")]
public class BagTests
{
	private const long PotionItemId = 910004;
	private readonly GameSession game;
	private readonly IBagService bag = TeldatiaModuleManager.dataModule.bagService;

	public BagTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private UseItemPacketRes Use(Pack pack)
	{
		BagManager manager = BagManager.Instance ?? new GameObject("BagWindow").AddComponent<BagManager>();
		UseItemPacketRes res = null;
		manager.UseItem(pack, r => res = r, 1);
		Assert.True(game.RunUntil(() => res != null));
		return res;
	}

	[Fact]
	public void UsingAnApPotionTakesItAndGivesItsAp()
	{
		bag.AddItem(PotionItemId, 2);
		Pack potion = bag.FindByItemId(PotionItemId);
		int potions = potion.amount;
		int ap = TeldatiaModuleManager.dataModule.playerService.AP;

		Assert.Equal(0, Use(potion).errorCode);
		Assert.Equal(potions - 1, bag.FindByItemId(PotionItemId).amount);
		Assert.Equal(ap + 10, TeldatiaModuleManager.dataModule.playerService.AP);
	}

	[Fact]
	public void AnItemNoLongerInTheBagIsRefusedAndChangesNothing()
	{
		bag.AddItem(PotionItemId, 1);
		Pack stale = bag.FindByItemId(PotionItemId).CopyNewPack();
		bag.RemoveItemByItemId(PotionItemId, bag.FindByItemId(PotionItemId).amount);
		int ap = TeldatiaModuleManager.dataModule.playerService.AP;

		Assert.Equal(-2, Use(stale).errorCode);
		Assert.Equal(0, bag.FindByItemId(PotionItemId).amount);
		Assert.Equal(ap, TeldatiaModuleManager.dataModule.playerService.AP);
	}
}
