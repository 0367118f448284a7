using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Equipment: the equipment windows send ChangeEquipmentPacket through View.SendPacketToServer and, on OK, move the
// piece into the partner's slots and drop the piece the answer names as used up (SelectEquipForPartnerWindow).
// The login's six pieces are one of each part, so none replaces another.
[Collection("Game")]
public class EquipTests
{
	private const long AdvancedTicketItemId = 1703000013;

	private readonly GameSession game;

	public EquipTests(GameSession game)
	{
		this.game = game;
	}

	private ChangeEquipmentPacketRes Change(Partner partner, int equipmentSid)
	{
		ChangeEquipmentPacketRes res = null;
		View.SendPacketToServer<ChangeEquipmentPacketRes>(new ChangeEquipmentPacket { partnerId = partner.id, equipmentSid = equipmentSid }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to ChangeEquipmentPacket");
		return res;
	}

	// What the window does with an OK answer.
	private static void Wear(Partner partner, ChangeEquipmentPacketRes res)
	{
		partner.equipmentSids.Remove(res.deleteEquipmentSid);
		partner.equipmentSids.Add(res.equipment.sid);
	}

	[Fact]
	public void AnUnwornPieceGoesOnAPartnerAndUsesNothingUp()
	{
		Assert.True(game.LoggedIn);
		Partner partner = TeldatiaModuleManager.dataModule.partnerService.partners[2];

		ChangeEquipmentPacketRes res = Change(partner, 1);

		Assert.Equal(0, res.errorCode);
		Assert.Equal(1, res.equipment.sid);
		Assert.Equal(0, res.deleteEquipmentSid);
	}

	[Fact]
	public void APieceAnotherPartnerWearsOrTakingOffWithoutTicketsOrAnUnknownPieceIsRefused()
	{
		Assert.True(game.LoggedIn);
		Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		ChangeEquipmentPacketRes worn = Change(partners[3], 3);
		Assert.Equal(0, worn.errorCode);
		Wear(partners[3], worn);

		Assert.Equal(-200503, Change(partners[4], 3).errorCode);
		Assert.Equal(-200504, Change(partners[3], 3).errorCode);
		Assert.Equal(-200502, Change(partners[4], 999).errorCode);
	}

	// Job 8: the forge (1: it took, at the row's full rate) and the evolve with the evolve crystals and money held are
	// answered, and the windows take their costs once the answer is OK; without a general ticket the identify is
	// refused and nothing is taken.
	[Fact]
	public void ForgingEvolvingAndIdentifyingAreAnsweredAndIdentifyingWithoutATicketIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		long money = dataModule.playerService.Money;
		int crystals = dataModule.bagService.FindByItemId(1702001001).amount;

		Assert.Equal(1, game.Send<ForgeEquipmentPacketRes>(new ForgeEquipmentPacket { equipmentSid = 2 }).errorCode);
		Assert.Equal(0, game.Send<EquipmentEvolvePacketRes>(new EquipmentEvolvePacket { equipmentSid = 2 }).errorCode);
		// Rewards drawn at random from the items may have given general tickets.
		int stray = dataModule.bagService.FindByItemId(1703000012).amount;
		if (stray > 0) dataModule.bagService.RemoveItemByItemId(1703000012, stray);
		IdentifyEquipmentPacketRes identify = game.Send<IdentifyEquipmentPacketRes>(new IdentifyEquipmentPacket { equipmentSid = 2 });

		Assert.Equal(-201303, identify.errorCode);
		Assert.Null(identify.equipment);
		Assert.Equal(0, dataModule.equipService.GetMyEquipment(2).isIdentify);
		Assert.Equal(money, dataModule.playerService.Money);
		Assert.Equal(crystals, dataModule.bagService.FindByItemId(1702001001).amount);
	}

	private const long SliceItemId = 1709001001;
	private const long HammerItemId = 1703000011;
	private const long GemItemId = 1704000001;

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}

	private static T Shown<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
	}

	// Job 8: the equipment system's slice list (CompositeEquipInfo) makes a piece from the five slices a star 1 piece
	// costs and takes them (four are refused by the server and by the window, which sends nothing); the partner page's equipment list
	// (SelectEquipForPartnerWindow) puts it on a partner once its row's tap is confirmed; the piece's page
	// (PartnerSingleEquipInfo) identifies it (PartnerEquipIdentifyWindow) and opens InlaidGemWindow, whose hole 0
	// (SingleEquipHoleController) gives up its gem and takes one from the gem list (SelectInlaidGemWindow).
	[Fact]
	public void APieceMadeFromSlicesIsWornIdentifiedAndInlaidThroughItsWindows()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		IEquipService equipService = dataModule.equipService;
		int stray = Amount(SliceItemId);
		if (stray > 0) dataModule.bagService.RemoveItemByItemId(SliceItemId, stray);
		GameSession.Give(SliceItemId, 4);
		int pieces = equipService.Equipments.Count();
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageEquipSystem();
		HomepageEquipSystemVer5 system = null;
		Assert.True(game.RunUntil(() => (system = ViewManager.Inst.CurrentView as HomepageEquipSystemVer5) != null && system.GetDBTexture() != null, 1200));
		GameSession.Tap(system, "equipSlicesButton");
		SingleEquipSliceUI sliceRow = null;
		Assert.True(game.RunUntil(() => (sliceRow = system.GetComponentsInChildren<SingleEquipSliceUI>().FirstOrDefault(x => Label(x, "equipSliceName").text == dataModule.bagService.GetItemDataById(SliceItemId).name)) != null));
		GameSession.Tap(sliceRow, "button");
		CompositeEquipInfo composite = system.GetComponentInChildren<CompositeEquipInfo>(true);
		Assert.Equal(-200702, game.Send<MixEquipmentPacketRes>(new MixEquipmentPacket { equipmentId = 1720001621 }).errorCode);
		GameSession.Tap(composite, "compositeButton");
		game.RunUntil(() => false, 20);
		Assert.Equal(4, Amount(SliceItemId));
		GameSession.Give(SliceItemId, 1);
		GameSession.Tap(composite, "compositeButton");
		Assert.True(game.RunUntil(() => equipService.Equipments.Count() == pieces + 1));
		Assert.Equal(0, Amount(SliceItemId));
		Equipment piece = equipService.Equipments.OrderBy(x => x.sid).Last();

		Partner partner = dataModule.partnerService.GetMyPartnerByID(2102000030);
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystemWithParam(partner.id, PartnerSystem.PageTag.PartnerInformation, 0);
		PartnerInformationUIControl page = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView != before && (page = ViewManager.Inst.CurrentView.GetComponentInChildren<PartnerInformationUIControl>()) != null, 1200));
		GameSession.Tap(page.GetComponentsInChildren<SinglePartnerEquip>().Single(x => x.PART_INDEX == piece.detail.equipPart), "equipButton");
		SelectEquipForPartnerWindow select = null;
		Assert.True(game.RunUntil(() => (select = Object.FindObjectsOfType<SelectEquipForPartnerWindow>().FirstOrDefault(x => x.GetComponentsInChildren<SinglePartnerCanWearEquip>().Any())) != null, 1200));
		Confirm("確定要穿上這件裝備嗎？", () => Click(select.GetComponentsInChildren<SinglePartnerCanWearEquip>().Single(x => x.EQUIPMENT_SID == piece.sid)));
		Assert.True(game.RunUntil(() => partner.equipmentSids.Contains(piece.sid)));

		// The worn piece's page identifies it for an advanced ticket, which finds a gem in each hole; its inlay window
		// takes hole 0's gem out and inlays one from the bag there.
		PartnerSingleEquipInfo info = page.GetComponentsInChildren<PartnerSingleEquipInfo>().Single();
		GameSession.Give(AdvancedTicketItemId, 1);
		GameSession.Tap(info, "identifyButton");
		GameSession.Tap(Shown<PartnerEquipIdentifyWindow>(), "advancedIdentifyButton");
		Assert.True(game.RunUntil(() => piece.isIdentify == 1));
		Assert.Equal(new[] { 0, 1 }, piece.holes.Select(x => x.holeIndex));
		GameSession.Give(GemItemId, 1);
		int gems = Amount(GemItemId);
		GameSession.Tap(info, "inlaidButton");
		InlaidGemWindow inlaid = Shown<InlaidGemWindow>();
		SingleEquipHoleController hole = inlaid.GetComponentsInChildren<SingleEquipHoleController>(true).Single(x => x.HOLE_INDEX == 0);
		Confirm("確定要卸下" + equipService.GetGemItemDataByAbilityDataId(piece.holes[0].gemAbilityId).name + "嗎？", () => GameSession.Tap(hole, "removeGemButton"));
		Assert.True(game.RunUntil(() => piece.holes[0].gemAbilityId == 0));
		GameSession.Tap(hole, "inlaidGemButton");
		SelectInlaidGemWindow gemList = inlaid.GetComponentInChildren<SelectInlaidGemWindow>();
		SingleSelectedGemUI gemRow = null;
		Assert.True(game.RunUntil(() => gemList.gameObject.activeInHierarchy && (gemRow = gemList.GetComponentsInChildren<SingleSelectedGemUI>().FirstOrDefault(x => x.GEM_ITEM_ID == GemItemId)) != null));
		Confirm("確定要將" + dataModule.bagService.GetItemDataById(GemItemId).name + "鑲嵌到" + dataModule.bagService.GetItemDataById(piece.equipId).name + "上嗎？", () => GameSession.Tap(gemRow, "button"));
		Assert.True(game.RunUntil(() => piece.holes[0].gemAbilityId == 1));
		Assert.Equal(gems - 1, Amount(GemItemId));

		// A hole punched already is refused, and no hammer is taken.
		GameSession.Give(HammerItemId, 1);
		int hammers = Amount(HammerItemId);
		Assert.Equal(-200902, game.Send<PunchEquipmentPacketRes>(new PunchEquipmentPacket { equipmentSid = piece.sid, holeIndex = 1 }).errorCode);
		Assert.Equal(hammers, Amount(HammerItemId));
	}

	// Past the equipment tutorial (progress above 649), the equipment system's piece page identifies a piece (sid 5) for
	// an advanced ticket, which finds a gem in its holes: the teacher gives the gem hint (Live2dActData group 3001), whose
	// tap closes her.
	[Fact]
	public void IdentifyingAPieceThatFindsAGemGivesTheTeachersGemHint()
	{
		ITutorialService tutorial = TeldatiaModuleManager.dataModule.tutorialService;
		int progress = tutorial.progress;
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageEquipSystem();
		HomepageEquipSystemVer5 system = null;
		Assert.True(game.RunUntil(() => (system = ViewManager.Inst.CurrentView as HomepageEquipSystemVer5) != null && system != before && system.GetDBTexture() != null, 1200));
		GameSession.Tap(system, "myEquipsButton");
		HomepageEquipListController list = system.GetComponentInChildren<HomepageEquipListController>(true);
		Pick(list, TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(5));
		GameSession.Give(AdvancedTicketItemId, 1);
		tutorial.progress = 650;
		try
		{
			GameSession.Tap(list.homepageEquipInfo, "identifyButton");
			GameSession.Tap(Shown<PartnerEquipIdentifyWindow>(), "advancedIdentifyButton");
			TutorialTeacher teacher = null;
			Assert.True(game.RunUntil(() => (teacher = Shown<TutorialTeacher>()) != null));
			Assert.Equal("鑑定完成！裝備的孔裡找到了寶石，到鑲嵌介面看看它的能力吧。", teacher.GetComponentInChildren<UILabel>().text);
			GameSession.Tap(teacher, "NextButton");
			Assert.Null(Shown<TutorialTeacher>());
		}
		finally
		{
			tutorial.progress = progress;
		}
	}

	private const long ForgeMaterialItemId = 1703001001;
	private const long EvolveCrystalItemId = 1702001001;

	// Job 8: the equipment system's piece page (HomepageSingleEquipInfo, a row's tap in its list) forges two pieces
	// (EquipForgeWindow: the forge row's material and money are taken, the forge level rises to its top, 1, where the window closes) and evolves them
	// (EquipEvolveWindow: the evolve crystals and money of the star are taken, the star rises); a forge without the
	// material opens the hint to it and changes nothing. Each shows its two abilities, the growth curve's at its power
	// level (1, 11 after the forge, 21 and 31 for the stars) times its percents, rising on its page and in the window:
	// the part 6 piece (sid 6) its magic attack (50%) and HP (10%), the weapon (sid 1, last) its physical and magic
	// attack (100%). The part 6 piece's change button (SelectPartnerForEquipWindow) puts it on a partner, whose totals
	// rise by its abilities.
	[Fact]
	public void APiecesPageForgesAndEvolvesItForItsCostsAndAForgeWithoutTheMaterialOpensTheHint()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		int stray = Amount(ForgeMaterialItemId);
		if (stray > 0) dataModule.bagService.RemoveItemByItemId(ForgeMaterialItemId, stray);
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageEquipSystem();
		HomepageEquipSystemVer5 system = null;
		Assert.True(game.RunUntil(() => (system = ViewManager.Inst.CurrentView as HomepageEquipSystemVer5) != null && system.GetDBTexture() != null, 1200));
		GameSession.Tap(system, "myEquipsButton");
		HomepageEquipListController list = system.GetComponentInChildren<HomepageEquipListController>(true);
		Dictionary<int, List<string>> shown = new Dictionary<int, List<string>>();
		foreach (int sid in new[] { 6, 1 })
		{
			List<string> values = shown[sid] = new List<string>();
			Equipment piece = dataModule.equipService.GetMyEquipment(sid);
			Pick(list, piece);
			Assert.True(game.RunUntil(() => Label(list.homepageEquipInfo, "powerLevel").text == piece.detail.powerLevel.ToString()));
			values.Add(Values(list.homepageEquipInfo, "Value"));
			GameSession.Tap(list.homepageEquipInfo, "forgeButton");
			EquipForgeWindow forge = Shown<EquipForgeWindow>();
			long money = dataModule.playerService.Money;
			GameSession.Tap(forge, "forgeButton");
			Assert.True(game.RunUntil(() => Shown<GetEquipMaterialHintWindow>() != null));
			GameSession.Tap(Shown<GetEquipMaterialHintWindow>(), "closeButton");
			Assert.Equal(0, piece.forgeLv);
			GameSession.Give(ForgeMaterialItemId, 2);
			GameSession.Tap(forge, "forgeButton");
			Assert.True(game.RunUntil(() => piece.forgeLv == 1));
			Assert.Equal(0, Amount(ForgeMaterialItemId));
			Assert.Equal(money - 1000, dataModule.playerService.Money);
			Assert.True(game.RunUntil(() => !forge.gameObject.activeInHierarchy));
			values.Add(Values(list.homepageEquipInfo, "Value"));

			int cost = dataModule.equipService.GetEquipEvolveMaterialCost(1);
			GameSession.Give(EvolveCrystalItemId, cost);
			int crystals = Amount(EvolveCrystalItemId);
			money = dataModule.playerService.Money;
			GameSession.Tap(list.homepageEquipInfo, "evolveButton");
			EquipEvolveWindow evolve = Shown<EquipEvolveWindow>();
			values.AddRange(new[] { Values(evolve, "Value"), Values(evolve, "NextValue") });
			GameSession.Tap(evolve, "evolveButton");
			Assert.True(game.RunUntil(() => piece.starRank == 2));
			Animator star = evolve.GetComponentsInChildren<Animator>(true).First(x => x.name == "evolveAnimator");
			Assert.True(game.RunUntil(() => !star.gameObject.activeSelf));
			values.AddRange(new[] { Values(evolve, "Value"), Values(evolve, "NextValue") });
			Assert.Equal(crystals - cost, Amount(EvolveCrystalItemId));
			Assert.Equal(money - dataModule.equipService.GetEquipEvolveMoneyCost(1), dataModule.playerService.Money);
			GameSession.Tap(evolve, "closeButton");
			values.Add(Values(list.homepageEquipInfo, "Value"));
		}
		Assert.Equal(new[] { "50 100", "113 226", "113 226", "192 384", "192 384", "271 542", "192 384" }, shown[6]);
		Assert.Equal(new[] { "100 100", "226 226", "226 226", "384 384", "384 384", "542 542", "384 384" }, shown[1]);
		GameSession.Give(ForgeMaterialItemId, stray);

		Equipment worn = dataModule.equipService.GetMyEquipment(6);
		Pick(list, worn);
		GameSession.Tap(list.homepageEquipInfo, "changeEquipButton");
		SingleCanWearEquipPartner row = null;
		Assert.True(game.RunUntil(() => (row = Object.FindObjectsOfType<SingleCanWearEquipPartner>().FirstOrDefault(x => x.gameObject.activeInHierarchy)) != null, 1200));
		Partner wearer = row.PARTNER;
		PartnerTotalAbility before = dataModule.partnerService.GetMyPartnerTotalAbility(wearer);
		Confirm("確定要穿上這件裝備嗎？", () => GameSession.Tap(row, "partnerButton"));
		Assert.True(game.RunUntil(() => wearer.equipmentSids.Contains(worn.sid)));
		PartnerTotalAbility after = dataModule.partnerService.GetMyPartnerTotalAbility(wearer);
		Assert.Equal(new[] { before.magicAtk + 192, before.hp + 384 }, new[] { after.magicAtk, after.hp });
	}

	// The forge and compare windows opened by their own loaders (OpenByResource) load their prefabs and show their
	// pieces: the forge window the piece's name, the compare window the replacement's forge level.
	[Fact]
	public void TheForgeAndCompareWindowsOpenedByTheirLoadersShowTheirPieces()
	{
		Assert.True(game.LoggedIn);
		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageEquipSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageEquipSystemVer5 system && system != before && system.GetDBTexture() != null, 1200));
		Equipment piece = equipService.GetMyEquipment(4), other = equipService.GetMyEquipment(5);

		EquipForgeWindow.OpenByResource(null, Vector3.zero, piece);
		Assert.True(game.RunUntil(() => EquipForgeWindow.inst != null && EquipForgeWindow.inst.gameObject.activeInHierarchy));
		Assert.Equal(piece.detail.name, Label(EquipForgeWindow.inst, "equipName").text);
		EquipForgeWindow.inst.OnClose();

		CompareChangedEquipWindow.OpenByResource(null, Vector3.zero, piece, other);
		Assert.True(game.RunUntil(() => CompareChangedEquipWindow.inst != null && CompareChangedEquipWindow.inst.gameObject.activeInHierarchy));
		Assert.Equal("+" + other.forgeLv, Label(CompareChangedEquipWindow.inst, "inheritedForgeLvText").text);
		CompareChangedEquipWindow.inst.CloseCompareChangedEquipWindow();
	}

	// The equipment system opened on a piece's details, left and come back to, is on that piece's details again, with
	// no evolve window.
	[Fact]
	public void TheEquipmentSystemLeftOnAPiecesDetailsComesBackToThem()
	{
		Assert.True(game.LoggedIn);
		Equipment piece = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(4);
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageEquipSystemWithParam(HomepageEquipSystemVer5.EquipTagEnum.equipInfo, piece.sid);
		HomepageEquipSystemVer5 system = null;
		Assert.True(game.RunUntil(() => (system = ViewManager.Inst.CurrentView as HomepageEquipSystemVer5) != null && system != before && system.CURRENT_LAYER == HomepageEquipSystemVer5.EquipLayerEnum.equipInfo, 1200));
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageTreasureSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is TreasureSystemEntrance, 1200));

		ViewManager.ChangeViewToPrevView();
		Assert.True(game.RunUntil(() => (system = ViewManager.Inst.CurrentView as HomepageEquipSystemVer5) != null && system.CURRENT_LAYER == HomepageEquipSystemVer5.EquipLayerEnum.equipInfo, 1200));
		HomepageEquipListController list = system.GetComponentInChildren<HomepageEquipListController>(true);
		Assert.True(game.RunUntil(() => Label(list.homepageEquipInfo, "equipName").text == piece.detail.name));
		Assert.Null(Shown<EquipEvolveWindow>());
	}

	// Job 8: the partner page (PartnerInformationUIControl) has a slot a part (SinglePartnerEquip); an empty slot's tap
	// lists the held unworn pieces of its part for the partner's job (SelectEquipForPartnerWindow), a row's tap, once
	// confirmed, puts that piece on, and back on the page its slot shows it (its stars, no hint of pieces to wear) and
	// the page's battle power has risen; for parts 4 and 5.
	[Fact]
	public void APartnerPagesSlotListsItsPartsPiecesAndShowsThePieceWornFromThere()
	{
		Assert.True(game.LoggedIn);
		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
		Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(2102000040);
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystemWithParam(partner.id, PartnerSystem.PageTag.PartnerInformation, 0);
		PartnerInformationUIControl page = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView != before && (page = ViewManager.Inst.CurrentView.GetComponentsInChildren<PartnerInformationUIControl>().FirstOrDefault()) != null
			&& Label(page, "partnerBattlePower").text != "", 1200));
		foreach (int part in new[] { 4, 5 })
		{
			SinglePartnerEquip slot = page.GetComponentsInChildren<SinglePartnerEquip>().Single(x => x.PART_INDEX == part);
			GameObject hint = slot.GetComponentsInChildren<Transform>(true).First(x => x.name == "haveEquipToWearHint").gameObject;
			TeldatiaUIStars stars = slot.GetComponentsInChildren<TeldatiaUIStars>(true).First();
			Assert.True(hint.activeSelf);
			Assert.Equal(0, stars.value);
			int power = int.Parse(Label(page, "partnerBattlePower").text);
			GameSession.Tap(slot, "equipButton");
			SinglePartnerCanWearEquip[] rows = null;
			Assert.True(game.RunUntil(() => (rows = Object.FindObjectsOfType<SinglePartnerCanWearEquip>().Where(x => x.gameObject.activeInHierarchy).ToArray()).Any(), 1200));
			Assert.Equal(equipService.Equipments.Where(x => x.detail.equipPart == part && x.detail.lockType == partner.detail.jobType.id && equipService.GetEquipmentUser(x.sid) == null).Select(x => x.sid).OrderBy(x => x),
				rows.Select(x => x.EQUIPMENT_SID).OrderBy(x => x));
			Equipment piece = equipService.GetMyEquipment(rows[0].EQUIPMENT_SID);
			EngineLoop.RunFrame();
			Confirm("確定要穿上這件裝備嗎？", () => rows[0].GetComponentsInChildren<LongPressListener>(true).First().SendMessage("OnClick"));
			Assert.True(game.RunUntil(() => partner.equipmentSids.Contains(piece.sid)));
			GameSession.Tap(page, "backButton");
			Assert.True(game.RunUntil(() => stars.value == piece.starRank && !hint.activeSelf));
			Assert.True(int.Parse(Label(page, "partnerBattlePower").text) > power, Label(page, "partnerBattlePower").text + " with part " + part + ", " + power + " before");
		}
	}

	// With every part 2 piece worn, the partner page's empty part 2 slot opens the guide (GuideWindow), which
	// shows its systems' buttons only (GuideObject: mission, arena, kacha), the arena's disabled while the server has
	// closed it; the mission's button opens the country map.
	[Fact]
	public void AnEmptySlotWithNoPieceToWearOpensTheGuideWhoseButtonOpensItsSystem()
	{
		Assert.True(game.LoggedIn);
		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
		Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		System.Func<Partner, bool> bare = p => !p.equipmentSids.Any(x => equipService.GetMyEquipment(x)?.detail.equipPart == 2);
		Partner partner = partners.Last(bare);
		foreach (Equipment piece in equipService.Equipments.Where(x => x.detail.equipPart == 2 && equipService.GetEquipmentUser(x.sid) == null).ToList())
		{
			Partner wearer = partners.First(x => x != partner && bare(x));
			Wear(wearer, Change(wearer, piece.sid));
		}
		VirtualServer server = (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network;
		ISystemIdService systems = TeldatiaModuleManager.dataModule.systemIdService;
		server.closedSystemIds.Add((int)SystemIdEnum.PVP);
		server.AddPacket(new RefreshSystemSwitchPacketBc());
		GuideWindow guide = null;
		try
		{
			Assert.True(game.RunUntil(() => systems.IsServerClosed(SystemIdEnum.PVP)));
			View before = ViewManager.Inst.CurrentView;
			TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystemWithParam(partner.id, PartnerSystem.PageTag.PartnerInformation, 0);
			PartnerInformationUIControl page = null;
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView != before && (page = ViewManager.Inst.CurrentView.GetComponentsInChildren<PartnerInformationUIControl>().FirstOrDefault()) != null, 1200));
			GameSession.Tap(page.GetComponentsInChildren<SinglePartnerEquip>().Single(x => x.PART_INDEX == 2), "equipButton");
			Assert.True(game.RunUntil(() => (guide = Shown<GuideWindow>()) != null && guide.GetComponentsInChildren<GuideObject>().Length > 0));
			GuideObject[] buttons = guide.GetComponentsInChildren<GuideObject>().OrderBy(x => x.systemIdEnum).ToArray();
			Assert.Equal(new[] { SystemIdEnum.MISSION, SystemIdEnum.KACHA, SystemIdEnum.PVP }, buttons.Select(x => x.systemIdEnum));
			Assert.Equal(new[] { true, true, false }, buttons.Select(x => x.GetComponentInChildren<UIButton>().isEnabled));

			GameSession.Tap(buttons[0], "Button");
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView, 1200));
		}
		finally
		{
			if (guide != null) guide.OnClose();
			server.closedSystemIds.Remove((int)SystemIdEnum.PVP);
			server.AddPacket(new RefreshSystemSwitchPacketBc());
			game.RunUntil(() => !systems.IsServerClosed(SystemIdEnum.PVP));
		}
	}

	/// <summary>A tap on the equipment list's row of the piece.</summary>
	private void Pick(HomepageEquipListController list, Equipment piece)
	{
		SingleHomepageEquipUI row = null;
		Assert.True(game.RunUntil(() => (row = list.GetComponentsInChildren<SingleHomepageEquipUI>().FirstOrDefault(x => x.EQUIPMENT_SID == piece.sid)) != null));
		GameSession.Tap(row, "equipButton");
	}

	/// <summary>A tap on a row, once it has started: its long press listener's click.</summary>
	private static void Click(Component row)
	{
		EngineLoop.RunFrame();
		row.GetComponentInChildren<LongPressListener>(true).SendMessage("OnClick");
	}

	/// <summary>The two ability values a window shows, its labels prefix1 and prefix2.</summary>
	private static string Values(Component view, string prefix)
	{
		return Label(view, prefix + "1").text + " " + Label(view, prefix + "2").text;
	}

	/// <summary>The window's own label of that name, not a nested window's.</summary>
	private static UILabel Label(Component view, string field)
	{
		return view.GetComponentsInChildren<UILabel>(true).Where(x => x.name == field).OrderBy(x => x.GetComponentsInParent<Transform>(true).Length).First();
	}

	/// <summary>Taps what opens a confirmation (MessageWindow), reads its message and taps its confirm button.</summary>
	private void Confirm(string message, System.Action tap)
	{
		foreach (MessageWindow open in Object.FindObjectsOfType<MessageWindow>()) open.OnClose();
		tap();
		MessageWindow window = null;
		Assert.True(game.RunUntil(() => (window = Shown<MessageWindow>()) != null));
		Assert.Contains(window.GetComponentsInChildren<UILabel>(), x => x.text == message);
		GameSession.Confirm(window);
	}
}
