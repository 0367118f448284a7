using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Job 11, Smelt: synthesising a gem in the forge workshop (SmeltGemManager.GemSynthesis, as SmeltGemWindows calls it)
// against VirtualServer.Smelt: the gem's forging recipe (ForgingData) takes the gem and its materials and gives the next gem;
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

	// Only the next gem's stack limit stops a synthesis: a full stack of the gem evolved goes ahead, a full stack of the
	// next gem is refused before the request and keeps everything.
	[Fact]
	public void OnlyAFullStackOfTheNextGemStopsASynthesis()
	{
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		GameSession.Give(GEM, 99);
		int next = Amount(NEXT_GEM);
		bool done = false;
		Manager().GemSynthesis(bag.FindByItemId(GEM), () => done = true);
		Assert.True(game.RunUntil(() => done));
		Assert.Equal(96, Amount(GEM));
		Assert.Equal(next + 1, Amount(NEXT_GEM));

		GameSession.Give(NEXT_GEM, 99);
		done = false;
		Manager().GemSynthesis(bag.FindByItemId(GEM), () => done = true);
		Assert.False(game.RunUntil(() => done, 30));
		Assert.Equal(96, Amount(GEM));
		Assert.Equal(99, Amount(NEXT_GEM));
		bag.RemoveItemByItemId(NEXT_GEM, 99 - next);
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

		// The refusal shows the error window and is not reported as done, which would play the window's success effect.
		bool done = false;
		Manager().GemSynthesis(bag.FindByItemId(GEM), () => done = true);
		MessageWindow refusal = null;
		Assert.True(game.RunUntil(() => (refusal = Object.FindObjectOfType<MessageWindow>()) != null));
		Assert.False(done);
		GameSession.Confirm(refusal);
		Assert.Equal(2, Amount(GEM));
		Assert.Equal(next, Amount(NEXT_GEM));

		if (held > 2) bag.AddItem(GEM, held - 2);
	}

	private const long EXP_BOOK = 1701000010;
	private const long BIG_EXP_BOOK = 1701000011;
	private const long EQUIPMENT_SLICE = 1709001001;

	// Job 11: the item tab's EXP list opens a book's CompositeItemWindow, whose button makes it from its recipe (three books and 100 money) and adds what the answer
	// gives; the equipment view's decompose tab (EquipDecompositeController) breaks an unworn piece (one of its own, given as a drop gives it), its row tapped, into its slices; a piece the player does not have is
	// refused.
	[Fact]
	public void MixingAnExpItemAndDecomposingEquipmentAreAnsweredAndAnUnknownPieceIsRefused()
	{
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		int books = Amount(EXP_BOOK);
		int big = Amount(BIG_EXP_BOOK);
		long money = TeldatiaModuleManager.dataModule.playerService.Money;
		ItemCompositeController items = OpenItems();
		GameSession.Tap(items, "openSmeltExpItemControllerButton");
		SingleSmeltExpItemUI row = null;
		Assert.True(game.RunUntil(() => (row = items.GetComponentsInChildren<SingleSmeltExpItemUI>().FirstOrDefault(x => x.ITEM_DATA.id == BIG_EXP_BOOK)) != null));
		GameSession.Tap(row, "button");
		GameSession.Tap(items.GetComponentInChildren<SmeltExpItemController>(), "compositeButton");

		Assert.True(game.RunUntil(() => Amount(BIG_EXP_BOOK) == big + 1));
		Assert.Equal(books - 3, Amount(EXP_BOOK));
		Assert.Equal(big + 1, Amount(BIG_EXP_BOOK));
		Assert.Equal(money - 100, TeldatiaModuleManager.dataModule.playerService.Money);

		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
		int slices = Amount(EQUIPMENT_SLICE);
		Equipment own = new Equipment { sid = equipService.Equipments.Max(x => x.sid) + 1, equipId = 1720001626, starRank = 1 };
		equipService.AddNewEquipment(own);
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageEquipSystem();
		HomepageEquipSystemVer5 system = null;
		Assert.True(game.RunUntil(() => (system = ViewManager.Inst.CurrentView as HomepageEquipSystemVer5) != null && system != before && system.GetDBTexture() != null, 1200));
		GameSession.Tap(system, "decompositeButton");
		SingleCanDecompositeEquipUI piece = null;
		Assert.True(game.RunUntil(() => (piece = system.GetComponentsInChildren<SingleCanDecompositeEquipUI>().FirstOrDefault(x => x.EQUIPMENT.sid == own.sid)) != null));
		piece.GetComponentInChildren<LongPressListener>(true).SendMessage("OnClick");
		GameSession.Tap(system, "sendDecompositePacketButton");
		Assert.True(game.RunUntil(() => equipService.GetMyEquipment(own.sid) == null));
		Assert.Equal(slices + 5, Amount(EQUIPMENT_SLICE));

		DecomposeEquipmentPacket unknown = new DecomposeEquipmentPacket();
		unknown.equipmentSid.Add(999);
		DecomposeEquipmentPacketRes refused = null;
		View.SendPacketToServer<DecomposeEquipmentPacketRes>(unknown, r => refused = r, false);
		Assert.True(game.RunUntil(() => refused != null));
		Assert.Equal(-201501, refused.errorCode);
		Assert.Equal(slices + 5, Amount(EQUIPMENT_SLICE));
	}

	// Job 11: the forge workshop's decompose tab (SmeltEquipDecompositeController) breaks down the piece it sent, though its
	// reset button clears the selection before the answer comes.
	[Fact]
	public void TheWorkshopsDecomposeTabRemovesThePieceSentThoughResetBeforeTheAnswer()
	{
		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
		int slices = Amount(EQUIPMENT_SLICE);
		Equipment own = new Equipment { sid = equipService.Equipments.Max(x => x.sid) + 1, equipId = 1720001626, starRank = 1 };
		equipService.AddNewEquipment(own);
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystem();
		SmeltSystemEntrance smelt = null;
		Assert.True(game.RunUntil(() => (smelt = ViewManager.Inst.CurrentView as SmeltSystemEntrance) != null && smelt != before && smelt.IsCurrentChildView(smelt), 1200));
		GameSession.Tap(smelt, "openDecompositeButtom");
		SmeltEquipDecompositeController tab = smelt.GetComponentInChildren<SmeltEquipDecompositeController>();
		SingleSmeltDecompositeEquipUI piece = null;
		Assert.True(game.RunUntil(() => (piece = tab.GetComponentsInChildren<SingleSmeltDecompositeEquipUI>().FirstOrDefault(x => x.EQUIPMENT.sid == own.sid)) != null));
		piece.GetComponentInChildren<LongPressListener>(true).SendMessage("OnClick");
		GameSession.Tap(tab, "sendDecompositePacketButton");
		GameSession.Tap(tab, "resetDecompositeButton");
		Assert.True(game.RunUntil(() => Amount(EQUIPMENT_SLICE) == slices + 5));
		Assert.Null(equipService.GetMyEquipment(own.sid));
	}

	private ItemCompositeController OpenItems()
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystem();
		ItemCompositeController items = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is SmeltSystemEntrance && ViewManager.Inst.CurrentView != before && (items = ViewManager.Inst.CurrentView.GetComponentInChildren<ItemCompositeController>(true)) != null, 1200));
		return items;
	}

	// Job 11: the forge workshop's item tab (ItemCompositeController) opens its gem list (SmeltGemController); a gem's
	// row opens its composite window (CompositeItemWindow), whose count buttons count up to what the bag makes and down, and whose
	// button makes the gem from its recipe: three of the gem below, as the gem's forging recipe takes them.
	[Fact]
	public void TheItemTabsGemListMakesAGemFromItsRecipe()
	{
		GameSession.Give(GEM, 6);
		int gems = Amount(GEM);
		int next = Amount(NEXT_GEM);
		ItemCompositeController items = OpenItems();
		GameSession.Tap(items, "openSmeltGemControllerButton");
		SmeltGemController gemList = items.GetComponentInChildren<SmeltGemController>();
		GemListItem row = null;
		Assert.True(game.RunUntil(() => (row = gemList.grid.GetComponentsInChildren<GemListItem>().FirstOrDefault()) != null));
		row.SendMessage("OnClick");
		UILabel count = gemList.compositeItemWindow.GetComponentsInChildren<UILabel>(true).Single(x => x.name == "countText");
		GameSession.Tap(gemList.compositeItemWindow, "AddCountButton");
		Assert.Equal("2", count.text);
		GameSession.Tap(gemList.compositeItemWindow, "ReduceCountButton");
		Assert.Equal("1", count.text);
		GameSession.Tap(gemList.compositeItemWindow, "compositeButton");
		Assert.True(game.RunUntil(() => Amount(NEXT_GEM) == next + 1));
		Assert.Equal(gems - 3, Amount(GEM));
	}
}
