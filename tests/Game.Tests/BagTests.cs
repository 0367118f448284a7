using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Job 12, bag: an AP potion picked in the bag's props tab and used through its use window gives its value of AP for
// each potion used, as VirtualServer answers an AP potion (effect ApRecover), and the potions are taken.
[Collection("Game")]
public class BagTests
{
	private const long PotionItemId = 1703000006;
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

	/// <summary>The bag window, opened by the game's call; its start hides the list's templates once the first tab is listed.</summary>
	private BagWindow OpenBag()
	{
		BagWindow.OpenByResources();
		Assert.True(game.RunUntil(() => BagWindow.Inst != null && BagWindow.Inst.gameObject.activeInHierarchy && !BagWindow.Inst.ListGrid.activeSelf));
		return BagWindow.Inst;
	}

	/// <summary>The row the shown tab lists for the item.</summary>
	private UISaveData Row(long itemId)
	{
		UISaveData row = null;
		Assert.True(game.RunUntil(() => (row = BagWindow.Inst.GetComponentsInChildren<UISaveData>().FirstOrDefault(x => x.gameObject != BagWindow.Inst.ItemContent.gameObject && x.GetData() is Pack pack && pack.itemId == itemId)) != null), "no row of " + itemId);
		return row;
	}

	[Fact]
	public void ApPotionsPickedInThePropsTabGiveTheirValueForEachUsed()
	{
		var player = TeldatiaModuleManager.dataModule.playerService;
		GameSession.Give(PotionItemId, 3);
		int potions = bag.FindByItemId(PotionItemId).amount;
		player.AP = 100;

		GameSession.Tap(OpenBag(), "PropsButton");
		EventDelegate.Execute(Row(PotionItemId).GetComponent<UIButton>().onClick);
		GameSession.Tap(BagWindow.Inst.ItemContent, "UseButton");
		UseItemWindow window = null;
		Assert.True(game.RunUntil(() => (window = Object.FindObjectOfType<UseItemWindow>()) != null && window.gameObject.activeInHierarchy));
		// The player drags the slider to three of the potions.
		window.SliderBar.value = 2.5f / potions;
		Assert.Equal("3", window.ThurmText.text);
		GameSession.Tap(window, "UseButton");

		Assert.True(game.RunUntil(() => bag.FindByItemId(PotionItemId).amount == potions - 3));
		Assert.Equal(130, player.AP);
	}

	// Job 12: the bag's partner, material and props tabs list the held items of their kinds (ItemData packType): a
	// partner slice and the login's slices of 2101000001 and 2101000002, an exp book, a ticket and a chest.
	[Fact]
	public void TheBagsTabsListTheHeldItemsOfTheirKinds()
	{
		foreach (long itemId in new[] { 1708001001L, 1701000011L, 1703000009L, ChestItemId })
		{
			GameSession.Give(itemId, 1);
		}
		GameSession.Tap(OpenBag(), "PartnerButton");
		Row(1708001001);
		Row(1708000001);
		Row(1708000073);
		GameSession.Tap(BagWindow.Inst, "MaterialButton");
		Row(1701000011);
		GameSession.Tap(BagWindow.Inst, "PropsButton");
		Row(1703000009);
		Row(ChestItemId);
	}

	[Fact]
	public void AnItemNoLongerInTheBagIsRefusedAndChangesNothing()
	{
		GameSession.Give(PotionItemId, 1);
		Pack stale = bag.FindByItemId(PotionItemId).CopyNewPack();
		bag.RemoveItemByItemId(PotionItemId, bag.FindByItemId(PotionItemId).amount);
		int ap = TeldatiaModuleManager.dataModule.playerService.AP;

		Assert.Equal(-2, Use(stale).errorCode);
		Assert.Equal(0, bag.FindByItemId(PotionItemId).amount);
		Assert.Equal(ap, TeldatiaModuleManager.dataModule.playerService.AP);
	}

	private const long ChestItemId = 1701001010;
	private const long DemandBoxItemId = 1701001013;

	// Job 12: a chest (effect 18) gives its contents (money, a holy treasure, treasure slices) and is used up, a demand
	// box (effect 23) gives the reward picked from it (DemandBoxData); using more chests than held is refused.
	// (Rewards drawn at random from the items may have put some in the bag already.)
	[Fact]
	public void AChestGivesItsContentsAndADemandBoxThePickAndMoreChestsThanHeldAreRefused()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		GameSession.Give(ChestItemId, 1);
		GameSession.Give(DemandBoxItemId, 1);
		long money = dataModule.playerService.Money;
		int diamonds = bag.FindByItemId(Constants.ItemId.SHOP_COIN).amount;
		int holyTreasures = dataModule.holyTreasureService.HolyTreasures.Count;
		int slices = bag.FindByItemId(1711001001).amount;
		int chests = bag.FindByItemId(ChestItemId).amount;
		int boxes = bag.FindByItemId(DemandBoxItemId).amount;

		BagManager manager = BagManager.Instance ?? new GameObject("BagWindow").AddComponent<BagManager>();
		UseItemPacketRes refused = null;
		manager.UseItem(bag.FindByItemId(ChestItemId), r => refused = r, chests + 1);
		Assert.True(game.RunUntil(() => refused != null));
		Assert.Equal(-2, refused.errorCode);
		Assert.Equal(chests, bag.FindByItemId(ChestItemId).amount);

		Assert.Equal(0, Use(bag.FindByItemId(ChestItemId)).errorCode);
		Assert.Equal(chests - 1, bag.FindByItemId(ChestItemId).amount);
		Assert.Equal(money + 1000, dataModule.playerService.Money);
		Assert.Equal(holyTreasures + 1, dataModule.holyTreasureService.HolyTreasures.Count);
		Assert.Equal(slices + 10, bag.FindByItemId(1711001001).amount);

		DemandBoxData pick = dataModule.LoadSourceData<DemandBoxData>().First(x => x.itemId.id == Constants.ItemId.SHOP_COIN);
		// The box picked in the props tab opens its choice window (DemandBoxFrontView), whose row's tap opens the use window for that pick.
		GameSession.Tap(OpenBag(), "PropsButton");
		EventDelegate.Execute(Row(DemandBoxItemId).GetComponent<UIButton>().onClick);
		GameSession.Tap(BagWindow.Inst.ItemContent, "UseButton");
		DemandBoxRewardItem choice = null;
		Assert.True(game.RunUntil(() => (choice = Object.FindObjectsOfType<DemandBoxRewardItem>().FirstOrDefault(x => x.demandData == pick)) != null));
		EventDelegate.Execute(choice.GetComponent<UIButton>().onClick);
		UseItemWindow window = null;
		Assert.True(game.RunUntil(() => (window = Object.FindObjectOfType<UseItemWindow>()) != null && window.gameObject.activeInHierarchy));
		GameSession.Tap(window, "UseButton");
		Assert.True(game.RunUntil(() => bag.FindByItemId(DemandBoxItemId).amount == boxes - 1));
		// Its home button leaves the bag, which the next open lists afresh.
		GameSession.Tap(BagWindow.Inst, "HomeButton");
		Assert.True(game.RunUntil(() => BagWindow.Inst == null, 1200));
		Assert.Equal(diamonds + pick.amount, bag.FindByItemId(Constants.ItemId.SHOP_COIN).amount);
	}

	private const long GemItemId = 1704000001;
	private const long NextGemItemId = 1704000002;

	// Job 12: the bag's gem tab lists a held gem; with it picked, its gem button (PackItemContent.ShowWindows) opens the
	// gem window (GemUpWindow: the gem, its next gem and its forging recipe, ForgingData), whose use button
	// (BagWindow.OnUseGemClick) makes the next gem of it and two more, twice, and shows the result; with the gems spent
	// the window hides its use button.
	[Fact]
	public void TheBagsGemWindowMakesTheNextGem()
	{
		int stray = bag.FindByItemId(GemItemId).amount;
		if (stray > 0) bag.RemoveItemByItemId(GemItemId, stray);
		GameSession.Give(GemItemId, 6);
		int next = bag.FindByItemId(NextGemItemId).amount;
		GameSession.Tap(OpenBag(), "GemButton");
		EventDelegate.Execute(Row(GemItemId).GetComponent<UIButton>().onClick);
		GameSession.Tap(BagWindow.Inst.ItemContent, "UseButton");
		GemUpWindow window = BagWindow.Inst.ItemContent.UsedWindow[3].GetComponent<GemUpWindow>();
		Assert.True(window.gameObject.activeInHierarchy);
		for (int i = 1; i <= 2; i++)
		{
			Assert.True(window.useButton.gameObject.activeSelf);
			GameSession.Tap(window, "useButton");
			Assert.True(game.RunUntil(() => window.AfterAmount.text == (next + i).ToString()));
		}
		Assert.Equal(0, bag.FindByItemId(GemItemId).amount);
		Assert.Equal(next + 2, bag.FindByItemId(NextGemItemId).amount);
		Assert.False(window.useButton.gameObject.activeSelf);
	}

	// Two gems fill the gem window's two gem slots, but the server wants the gem itself besides them: its refusal closes the
	// loading animation and shows the failure, and the gems stay.
	[Fact]
	public void TheGemWindowsRefusedSynthesisClosesTheLoading()
	{
		int stray = bag.FindByItemId(GemItemId).amount;
		if (stray > 0) bag.RemoveItemByItemId(GemItemId, stray);
		GameSession.Give(GemItemId, 2);
		GameSession.Tap(OpenBag(), "GemButton");
		EventDelegate.Execute(Row(GemItemId).GetComponent<UIButton>().onClick);
		GameSession.Tap(BagWindow.Inst.ItemContent, "UseButton");
		GemUpWindow window = BagWindow.Inst.ItemContent.UsedWindow[3].GetComponent<GemUpWindow>();
		GameSession.Tap(window, "useButton");
		Assert.True(game.RunUntil(() => !window.useButton.gameObject.activeSelf && Object.FindObjectOfType<LoadingAnimation>() == null));
		Assert.Equal(2, bag.FindByItemId(GemItemId).amount);
	}

	private const long EvolveCrystalItemId = 1702001001;

	// A material's button in the bag (PackItemContent.ShowWindows) opens its "where to get" window
	// (GetEquipMaterialHintWindow), whose row lists its source (ItemSourceData): the evolve crystal's item composite,
	// whose tap opens the smelt system.
	[Fact]
	public void AMaterialsWhereToGetWindowListsItsSources()
	{
		GameSession.Give(EvolveCrystalItemId, 1);
		GameSession.Tap(OpenBag(), "MaterialButton");
		EventDelegate.Execute(Row(EvolveCrystalItemId).GetComponent<UIButton>().onClick);
		GameSession.Tap(BagWindow.Inst.ItemContent, "UseButton");
		SingleItemSource[] sources = null;
		Assert.True(game.RunUntil(() => (sources = Object.FindObjectsOfType<SingleItemSource>()).Length > 0));
		Assert.Equal(new[] { "道具合成", "前往道具合成" }, sources.Single().GetComponentsInChildren<UILabel>().Select(x => x.text));
		View before = ViewManager.Inst.CurrentView;
		GameSession.Tap(sources[0], "button");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is SmeltSystemEntrance smelt && smelt != before, 1200));
	}
}
