using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Treasures: TreasureSystem and SelectPartnerForTreasureWindow send ChangeTreasurePacket through
// View.SendPacketToServer and, on OK, set the partner's treasure themselves. The login's account owns no treasure, so
// the test gives it one as an acquisition would (TreasureService.AddNewTreasure).
[Collection("Game")]
public class TreasureTests
{
	private readonly GameSession game;

	public TreasureTests(GameSession game)
	{
		this.game = game;
	}

	private ChangeTreasurePacketRes Change(Partner partner, int treasureSid)
	{
		ChangeTreasurePacketRes res = null;
		View.SendPacketToServer<ChangeTreasurePacketRes>(new ChangeTreasurePacket { partnerId = partner.id, treasureSid = treasureSid }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to ChangeTreasurePacket");
		return res;
	}

	[Fact]
	public void AnOwnedTreasureGoesOnAPartnerAndAnUnownedOneIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		Partner partner = dataModule.partnerService.partners[5];
		dataModule.treasureService.AddNewTreasure(new Treasure { id = 900001, treasureId = 1710001001, starRank = 1 });

		Assert.Equal(ErrorCode.Success, Change(partner, 900001).errorCode);
		Assert.Equal(ErrorCode.Partner_NoHaveTreasureSId, Change(partner, 999999).errorCode);
	}

	private const long TreasureId = 1710001001;
	private const long TreasureSliceId = 1710001001 + 1000000;
	// Partners of the job the treasure is exclusive to (TreasureData.exclusivePartner), with a cell in the partner list
	// (2101000002 has none while the tutorial locks it).
	private static readonly long[] TreasureOwnerIds = { 2101000001, 2101000006 };

	/// <summary>A partner's page, as the partner list opens it.</summary>
	private PartnerInformationUIControl Page(long partnerId)
	{
		if (!(ViewManager.Inst.CurrentView is PartnerSystem)) TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystem();
		PartnerSystem partners = null;
		Assert.True(game.RunUntil(() => (partners = ViewManager.Inst.CurrentView as PartnerSystem) != null && partners.IsCurrentChildView(partners), 1200));
		// Back to the list (from a page's pane, its page), then the partner's cell.
		PartnerListUIControl list = partners.GetComponentInChildren<PartnerListUIControl>(true);
		PartnerInformationUIControl page = partners.GetComponentInChildren<PartnerInformationUIControl>(true);
		for (int i = 0; i < 3 && !list.gameObject.activeInHierarchy; i++) GameSession.Tap(page, "backButton");
		NewSinglePartnerUIControl cell = null;
		Assert.True(game.RunUntil(() => (cell = list.GetComponentsInChildren<NewSinglePartnerUIControl>().FirstOrDefault(x => x.PARTNER_ID == partnerId)) != null, 1200), "no cell of " + partnerId);
		GameSession.Tap(cell, "partnerButton");
		return page;
	}

	// Job 10: the forge workshop's slice tab (SliceCompositeController) lists the treasure slices; a row opens the
	// treasure combine (SmeltTreasureCompositeInfo), whose button makes a treasure of ten slices, twice (a third has none
	// and sends nothing). A partner page's treasure button opens its TreasureSystem, where a listed treasure is worn and
	// shown (TreasureFunctionWindow) with its two abilities, numbered from 1, on two partners; the second's refine window
	// locks the first ability and refines the other for the slices; a refine without them is refused.
	[Fact]
	public void TheWorkshopCombinesTreasuresThatPartnerPagesWearRefineAndLock()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		IBagService bag = dataModule.bagService;
		// Rewards drawn at random from the items may have given slices already.
		int stray = bag.FindByItemId(TreasureSliceId).amount;
		if (stray > 0) bag.RemoveItemByItemId(TreasureSliceId, stray);
		GameSession.Give(TreasureSliceId, 20);
		int treasures = dataModule.treasureService.Treasures.Count;

		TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystem();
		SmeltSystemEntrance smelt = null;
		Assert.True(game.RunUntil(() => (smelt = ViewManager.Inst.CurrentView as SmeltSystemEntrance) != null && smelt.IsCurrentChildView(smelt), 1200));
		GameSession.Tap(smelt, "openSliceCompositeButton");
		GameSession.Tap(smelt.GetComponentInChildren<SliceCompositeController>(), "openTreasureCompositeButton");
		SingleSmeltTreasureSliceUI row = null;
		Assert.True(game.RunUntil(() => (row = smelt.GetComponentsInChildren<SingleSmeltTreasureSliceUI>().FirstOrDefault()) != null));
		GameSession.Tap(row, "button");
		SmeltTreasureCompositeInfo combine = smelt.GetComponentInChildren<SmeltTreasureCompositeInfo>();
		for (int i = 1; i <= 3; i++)
		{
			GameSession.Tap(combine, "compositeButton");
			game.RunUntil(() => dataModule.treasureService.Treasures.Count == treasures + i);
		}
		Assert.Equal(treasures + 2, dataModule.treasureService.Treasures.Count);
		Assert.Equal(0, bag.FindByItemId(TreasureSliceId).amount);

		TreasureFunctionWindow info = null;
		for (int i = 0; i < 2; i++)
		{
			Treasure treasure = dataModule.treasureService.Treasures[treasures + i];
			Partner partner = dataModule.partnerService.GetMyPartnerByID(TreasureOwnerIds[i]);
			PartnerInformationUIControl page = Page(partner.id);
			GameSession.Tap(page.GetComponentInChildren<SinglePartnerTreasureButton>(true), "button");
			SingleTreasure listed = null;
			Assert.True(game.RunUntil(() => (listed = page.GetComponentsInChildren<SingleTreasure>().FirstOrDefault(x => x.TREASURE_SID == treasure.id)) != null));
			Click(listed);
			info = page.GetComponentInChildren<TreasureFunctionWindow>(true);
			Assert.True(game.RunUntil(() => partner.treasureSid == treasure.id && info.gameObject.activeInHierarchy));
			Assert.Equal(new[] { 1, 2 }, treasure.treasureAbilities.Select(x => x.index));
			Assert.Equal(treasure.treasureAbilities[1].abilityValue.ToString(), info.GetComponentsInChildren<UILabel>(true).First(x => x.name == "Value2" && x.transform.parent == info.transform).text);
		}

		Treasure worn = dataModule.treasureService.Treasures[treasures + 1];
		GameSession.Tap(info, "openRefineWindowButton");
		TreasureRefineWindow refine = info.GetComponentInChildren<TreasureRefineWindow>();
		GameSession.Tap(refine.GetComponentsInChildren<TreasureAbilityController>(true).First(), "lockButton");
		Assert.True(game.RunUntil(() => worn.treasureAbilities[0].isLock == 1));
		int lockedType = worn.treasureAbilities[0].abilityType, lockedValue = worn.treasureAbilities[0].abilityValue;
		Assert.Equal(-270503, game.Send<RefineTreasurePacketRes>(new RefineTreasurePacket { treasureSid = worn.id }).errorCode);
		// One lock raises the cost by TEMPER_LOCK_COST_RATE (150%): three slices.
		GameSession.Give(TreasureSliceId, 3);
		GameSession.Tap(refine, "treasureClipRefineButton");
		Assert.True(game.RunUntil(() => bag.FindByItemId(TreasureSliceId).amount == 0));
		Assert.Equal(new[] { lockedType, lockedValue }, new[] { worn.treasureAbilities[0].abilityType, worn.treasureAbilities[0].abilityValue });
	}

	// Job 10: the partner page's holy treasure button opens its HolyTreasureSystem, which lists the free holy treasures
	// by their icons (HallowsData); a row's tap, once confirmed, gives the partner that holy treasure; one the player
	// does not own is refused.
	[Fact]
	public void ThePartnerPagesHolyTreasureListGivesThePartnerOne()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		dataModule.holyTreasureService.AddNewHolyTreasure(new HolyTreasure { id = 900001, holyTreasureId = 1712001001 });
		dataModule.holyTreasureService.AddNewHolyTreasure(new HolyTreasure { id = 900002, holyTreasureId = 1712001001 });
		Partner partner = dataModule.partnerService.GetMyPartnerByID(2101000003);
		PartnerInformationUIControl page = Page(partner.id);
		GameSession.Tap(page.GetComponentInChildren<SinglePartnerHolyTreasureButton>(true), "button");
		SingleHolyTreasure listed = null;
		Assert.True(game.RunUntil(() => (listed = page.GetComponentsInChildren<SingleHolyTreasure>().FirstOrDefault(x => x.HOLY_TREASURE_SID == 900002)) != null));
		foreach (MessageWindow open in Object.FindObjectsOfType<MessageWindow>()) open.OnClose();
		Click(listed);
		MessageWindow confirm = null;
		Assert.True(game.RunUntil(() => (confirm = Object.FindObjectsOfType<MessageWindow>().FirstOrDefault(x => x.gameObject.activeInHierarchy)) != null));
		GameSession.Confirm(confirm);
		Assert.True(game.RunUntil(() => partner.holyTreasureSid == 900002));

		Assert.Equal(-270901, game.Send<ChangeHolyTreasurePacketRes>(new ChangeHolyTreasurePacket { partnerId = partner.id, holyTreasureSid = 999999 }).errorCode);
	}

	// The home page's treasure system lists the owned treasures (HomepageTreasureListController); a row's long press
	// opens that treasure's detail window (TreasureSystemDetailWindow) once released.
	[Fact]
	public void ALongPressOnATreasureListsRowOpensItsDetail()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		int sid = dataModule.treasureService.Treasures.Select(x => x.id).DefaultIfEmpty().Max() + 1;
		dataModule.treasureService.AddNewTreasure(new Treasure { id = sid, treasureId = TreasureId, starRank = 1 });
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageTreasureSystem();
		TreasureSystemEntrance entrance = null;
		Assert.True(game.RunUntil(() => (entrance = ViewManager.Inst.CurrentView as TreasureSystemEntrance) != null && entrance != before && entrance.IsCurrentChildView(entrance), 1200));
		GameSession.Tap(entrance, "treasureButton");
		SingleHomepageTreasureUI row = null;
		Assert.True(game.RunUntil(() => (row = Object.FindObjectsOfType<SingleHomepageTreasureUI>().FirstOrDefault(x => x.TREASURE != null && x.TREASURE.id == sid)) != null, 1200));
		EngineLoop.RunFrame();
		GameObject press = row.GetComponentInChildren<LongPressListener>(true).gameObject;
		press.SendMessage("OnPress", true);
		float pressed = Time.realtimeSinceStartup;
		game.RunUntil(() => Time.realtimeSinceStartup - pressed > 1f);
		press.SendMessage("OnPress", false);
		TreasureSystemDetailWindow detail = null;
		Assert.True(game.RunUntil(() => (detail = Object.FindObjectOfType<TreasureSystemDetailWindow>()) != null && detail.gameObject.activeInHierarchy));
		TreasureSystemDetailWindow.Close();
	}

	private const long HolyTreasureId = 1712001001;

	/// <summary>A tap on a row, once it has started: its long press listener's click.</summary>
	private static void Click(Component row)
	{
		EngineLoop.RunFrame();
		row.GetComponentInChildren<LongPressListener>(true).SendMessage("OnClick");
	}

	// A reward of a treasure and a holy treasure, granted and shown as a reply's handler does (the bag's
	// AddAcquisition, RewardWindow), shows each one's detail on a long press of its row (ItemObjectBase): the item detail
	// window's setter of its kind, whose ItemData.value names its TreasureData or HallowsData, with the count owned and
	// the exclusive buff's text.
	[Fact]
	public void ARewardsTreasureAndHolyTreasureShowTheirCountAndBuffOnALongPress()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		Acquisition reward = new Acquisition();
		reward.treasures.Add(new Treasure { id = dataModule.treasureService.Treasures.Select(x => x.id).DefaultIfEmpty().Max() + 1, treasureId = TreasureId, starRank = 1 });
		reward.holyTreasures.Add(new HolyTreasure { id = dataModule.holyTreasureService.HolyTreasures.Select(x => x.id).DefaultIfEmpty().Max() + 1, holyTreasureId = HolyTreasureId });
		dataModule.bagService.AddAcquisition(reward);
		RewardWindow.OpenByResources(reward);
		RewardItemObject[] rows = null;
		Assert.True(game.RunUntil(() => (rows = Object.FindObjectsOfType<RewardItemObject>().Where(x => x.ItemData != null).ToArray()).Length == 2));

		TreasureAndSliceSetter treasure = AchievementTests.LongPress<TreasureAndSliceSetter>(game, rows.First(x => x.ItemData.id == TreasureId).GetComponentInChildren<LongPressListener>(true), "寶物");
		Assert.Equal(new[] { dataModule.treasureService.Treasures.Count(x => x.treasureId == TreasureId).ToString(), "寶物專屬：專屬效果" },
			new[] { treasure.itemAmount.text, treasure.contentText.text });
		HolySetter holy = AchievementTests.LongPress<HolySetter>(game, rows.First(x => x.ItemData.id == HolyTreasureId).GetComponentInChildren<LongPressListener>(true), "聖物");
		Assert.Equal(new[] { dataModule.holyTreasureService.HolyTreasures.Count(x => x.holyTreasureId == HolyTreasureId).ToString(), "聖物專屬：專屬效果" },
			new[] { holy.itemAmount.text, holy.ItemContent.text });
		TeldatiaModuleManager.guiModule.HideItemTooltipOnTop();
		Object.FindObjectOfType<RewardWindow>().OnClose();
	}
}
